/// <summary>
/// Encodes save values as text, using the characters of `code` as digits. A character's position is
/// its digit value, and the base is CodeLen, one less than the string's length. Integers go through
/// DataSaveInt and DataLoadInt in that base, and each boolean becomes one character. Character
/// flags, powers and times are stored as runs of one character per bool or four per int, and loaded
/// back by slicing at the same widths, with the array sizes taken from GameDataManager. The
/// constructor replaces the field's first string, so saved text reads back only under that
/// ordering.
/// </summary>
public class DataManager
{
	private	int	CodeLen;
	private string code = "!R[SypI#W69qJ(rPQ|OCZwczLHtl)E03hGXKaTMi]jNVevBDo78bgxkfA24smFn15YUud^*";

	public DataManager()
	{
		code = "!OevBDo78bgCZwaTMi]jNVxkfA24R[SyczLHtl)E03hGXKpI#W69qJ(rPQ|smFn15YUud^*";
		CodeLen = code.Length-1;
	}

	/// <summary>
	/// Appends each character's index as decimal text and parses the whole. Example: indexes 12
	/// then 3 give 123.
	/// </summary>
	public	int	DataLoad(string data)
	{
		string	tmp = string.Empty;

		for(int i=0; i<data.Length; i++)
		{
			int index = DataCode(data[i]);
			tmp += index.ToString();
		}

		return int.Parse(tmp);
	}

	public	bool	DataLoadBool(string data)
	{
		// True when the first character's index is above 0. DataSave(bool) writes code[0] for
		// false and code[5] for true.
		int index = DataCode(data[0]);

		if(index > 0)
			return true;
		else
			return false;
	}

	/// <summary>
	/// Returns the position of ch among the first CodeLen characters. Any character not found there
	/// yields 0, the same as code[0].
	/// </summary>
	public	int		DataCode(char ch)
	{
		int index = 0;

		for(int i=0; i<CodeLen; i++)
		{
			if(ch == code[i])
			{
				return i;
			}
		}

		return index;
	}

	public	string	DataSave(int data)
	{
		string	tmp = string.Empty;
		string szData = data.ToString();
		
		for(int i=0; i<szData.Length; i++)
		{
            // Each decimal digit d is written as code[d].
            int index = int.Parse(szData[i] + string.Empty);
            tmp += code[index];
		}
		
		return tmp;
	}

	public	string	DataSave(bool data)
	{
		string tmp = string.Empty;

		if(data == false)
			tmp += code[0];
		else
			tmp += code[5];

		return tmp;
	}

	public	string	SaveCharacters(bool[] src)
	{
		string tmp = string.Empty;

		for(int i=0; i<src.Length; i++)
		{
			tmp += DataSave(src[i]);
		}
		return tmp;
	}

	public	bool[]	LoadCharacters(string src)
	{
		bool[] tmp = new bool[GameDataManager.Characters.Length];

		for(int i=0; i<GameDataManager.Characters.Length; i++)
		{
			// Reads one character per entry, so src must be at least Characters.Length long.
			tmp[i] = DataLoadBool(src[i] + string.Empty);
		}

		return tmp;
	}

	public	string	SavePowers(int[] src)
	{
		string tmp = string.Empty;
		
		for(int i=0; i<src.Length; i++)
		{
			tmp += DataSaveInt(src[i], 4);
		}
		return tmp;
	}
	
	public	int[]	LoadPowers(string src)
	{
		int[] tmp = new int[GameDataManager.Powers.Length];
		
		for(int i=0; i<GameDataManager.Powers.Length; i++)
		{
			string str = string.Empty;
			// Entry i occupies characters 4i to 4i+3. Example: entry 2 reads characters 8 to 11.
			str += src[i*4];
			str += src[i*4 + 1];
			str += src[i*4 + 2];
			str += src[i*4 + 3];

			tmp[i] = DataLoadInt(str);
		}
		
		return tmp;
	}

	public	string	SaveTimes(int[] src)
	{
		string tmp = string.Empty;
		
		for(int i=0; i<src.Length; i++)
		{
			tmp += DataSaveInt(src[i], 4);
		}
		return tmp;
	}
	
	public	int[]	LoadTimes(string src)
	{
		int[] tmp = new int[GameDataManager.Times.Length];
		
		for(int i=0; i<GameDataManager.Times.Length; i++)
		{
			string str = string.Empty;
			str += src[i*4];
			str += src[i*4 + 1];
			str += src[i*4 + 2];
			str += src[i*4 + 3];
			
			tmp[i] = DataLoadInt(str);
		}
		
		return tmp;
	}

	public	string	SaveLevel(int src)
	{
		return DataSaveInt(src);
	}

	public	int		LoadLevel(string src)
	{
		int level = DataLoadInt(src);

		// Values of 0 or below load as level 1.
		if(level <= 0) 
		{
			level = 1;
		}

		return level;
	}

	public	string	SaveCoin(int src)
	{
		return DataSaveInt(src);
	}
	
	public	int		LoadCoin(string src)
	{
		return DataLoadInt(src);
	}

	public	int	DataLoadInt(string data)
	{
		int	tmp = 0;
		int count = 0;
		
		// Reads right to left, weighting the k-th character from the right by CodeLen to the power
		// k. Example: indexes [2, 5] give 2 × CodeLen + 5.
		for(int i=data.Length-1; i>=0; i--)
		{
			int index = DataCode(data[i]);
			
			if(count == 0)
				tmp += index;
			else
				tmp += (index * ConvertFormat(count));
			
			count++;
		}
		
		return tmp;
	}

	/*
	 * int 형태의 세이브
	 * size 변수는 수의 길이를 말한다. 
	 * */
	public	string	DataSaveInt(int data, int size = 0)
	{
		string	tmp = string.Empty;
		
		tmp = DataFormat(data, tmp);

		// Left-pads to size characters. DataLoadInt reads each pad character by its index, like
		// any other digit.
		while(tmp.Length < size)
		{
			tmp = tmp.Insert (0, "!");
		}

		return tmp;
	}

	private	string	DataFormat(int number, string data)
	{
		// Prepends the low digit, then recurses while the quotient is at least CodeLen, otherwise
		// prepends the quotient. Output therefore has at least two characters: 5 becomes
		// code[0]code[5], and CodeLen + 3 becomes code[1]code[3].
		int mod = number % CodeLen;

		data = ConvertData(mod) + data;
		number = number / CodeLen;

		if(number >= CodeLen)
		{
			data = DataFormat(number, data);
		}
		else
		{
			data = ConvertData(number) + data;
		}

		return data;
	}

	private	int		ConvertFormat(int c)
	{
		// Returns CodeLen to the power c for c of 1 or more. Example: c = 2 gives CodeLen squared.
		int tmp = CodeLen;

		for(int i=0; i<c-1; i++)
		{
			tmp *= CodeLen;
		}

		return tmp;
	}

	private	string	ConvertData(int remainder)
	{
		string tmp;

		tmp = code[remainder] + string.Empty;

		return tmp;
	}
}
