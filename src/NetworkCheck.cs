/*
 * Checks network access once at start. The coroutine makes a blocking HTTP GET to a fixed address
 * and sets IsConnect when any text comes back, then after 0.7 s sets IsChecked so callers can poll
 * for a result.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.IO;


public class NetworkCheck : MonoBehaviour
{
	public bool		IsConnect	= false;
	public bool		IsChecked	= false;


	void Start()
	{
		StartCoroutine("Check");
	}

	IEnumerator Check()
	{
		string	context		= GetHtmlFromUri("http://google.com");
		if(context == string.Empty)
		{
			IsConnect	= false;
		}
		else
		{
			IsConnect	= true;
		}

		yield return new WaitForSeconds(0.7f);

		IsChecked	= true;
	}

	string GetHtmlFromUri(string resource)
	{
		string html = string.Empty;
		var req = (HttpWebRequest)WebRequest.Create(resource);
		// Connecting and reading each give up after 4.5 seconds.
		req.Timeout			= 4500;
		req.ReadWriteTimeout= 4500;

		try
		{
			using (HttpWebResponse resp = (HttpWebResponse)req.GetResponse())
			{
				// Only 2xx status codes are read; any other code leaves the result empty.
				bool isSuccess = (int)resp.StatusCode < 299 && (int)resp.StatusCode >= 200;
				if (isSuccess)
				{
					using (StreamReader sr = new StreamReader(resp.GetResponseStream()))
					{
						//We are limiting the array to 80 so we don't have
						//to parse the entire html document feel free to 
						//adjust (probably stay under 300)
						char[] cs = new char[80];
						// The buffer is cut to the number of characters actually read, at most 80.
						System.Array.Resize(ref cs, sr.Read(cs, 0, cs.Length));
						foreach(char ch in cs)
						{
							html +=ch;
						}
					}
				}
			}
		}
		catch
		{
			// Any exception, including a timeout, counts as no connection.
			return string.Empty;
		}
		return html;
	}
}
