/*
 * Holds player progress in static fields shared across scenes, with defaults set by the static
 * constructor. WriteData and ReadData store a PlayerData to persistentDataPath using
 * BinaryFormatter. Level, coins, characters, powers and times pass through DataManager Save or
 * Load conversions on the way. GetData and SetData apply the same conversions in memory without
 * touching disk. Two separate files hold the next gift time and a purchase string. ResetLevelScore
 * clears only the per-level counters.
 */
using UnityEngine;

using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

//안드로이드, IOS 공용
public static class GameDataManager {
    //사용자 레벨
    public static int Level = 1;
    //사용자 보유 코인수
    public static int CoinCount = 0;
    //스테이지 코인개수
    public static int LevelCoin = 0;
    //한 스테이지 잡은 적개수
    public static int EnemyCount = 0;
    //한 스테이지 잡은 적집 개수
    public static int EnemyHomeCount = 0;
    //한 스테이지 수집한 나무 개수
    public static int WoodCount = 0;
    //전체 잡은 적개수
    public static int AllEnemyCount = 0;

    //선택된 캐릭터 리스트
    public static bool[] Characters;
    //파워매물 아이템
    public static int[] Powers;
    //타임체크 아이템
    public static int[] Times;
    //사운드
    public static bool Sound = true;
    //메세지
	public static bool Notify = true;
    
    public static bool GPGSLogin;
    public static DateTime UserTime;

    //선택된 캐릭터 번호
    public static int CurrentCharacter;
    //선택된 파워매물 아이템 번호
    public static int CurrentPower;
    //선택된 타임체크 아이템 번호
    public static int CurrentTime;
    //선물받기
    public static bool Gift = false;
    //선물받기
    public static DateTime GiftTime;

    //인앱번호배열
    public static int[] InApp = { 16, 17, 18 };

    //게임시작레벨
    public static int StartLevel;
    //게임맥시멈레벨
    public static int MaxLevel = 100;
    //로딩씬이름
    public static string LoadSceneName = "MainMenu";

    public static bool InAppLion = false;
    public static bool InAppGiraffe = false;
    public static bool InAppRobot = false;

    public static bool InAppAllset = false;
    public static bool InAppPowerset = false;
    public static bool InAppTimeset = false;

    public static string Accounts = string.Empty;

    //초기화
    static GameDataManager () {
	    // There are 30 character slots, and slots 0 and 1 start owned. GameController's random
	    // pick scans from slot 1, so slot 0 is never chosen at random.
	    Characters = new bool[30];
	    for (int i = 0; i < 30; i++) {
		    Characters[i] = false;
	    }
	    //{Cat, Dog}
	    Characters[0] = true;
	    Characters[1] = true;

	    Powers = new int[10];
	    for(int i = 0; i < 10; i++){
		    Powers[i] = 0;
	    }
	    // Slot 0 starts at 100. GameController never decrements slot 0, because it skips a
	    // selection index of 0.
	    Powers[0] = 100;//파워매물
	    // Times has 11 slots while Powers has 10. Only slot 0 of each starts nonzero.
	    Times = new int[11];
	    for(int i = 0; i < 11; i++){
		    Times[i] = 0;
	    }
	    Times[0] = 100;//타임체크

	    Gift = false;
        LoadSceneName = "MainMenu";
        // This fixed UserTime stays in place until ReadData, SetData or WriteData replaces it.
        UserTime = new DateTime(2010, 1, 1, 1, 1, 1);
    }

    //데이터 저장하기
    //안드로이드 : /data/data/com.test.test/files/PlayerData.dat
    //IOS : /var/mobile/Containers/Data/Application/11935C41-342E-4CFD-AEE2-9218D78FF2F6/Documents/PlayerData.dat
    public static void WriteData () {
        BinaryFormatter bf = new BinaryFormatter ();
        // File.Create replaces any earlier save, so each write holds only the current state.
        FileStream file = File.Create(Application.persistentDataPath + "/PlayerData.dat");
        DataManager dm = new DataManager();

        PlayerData data = new PlayerData ();
        data.Level = dm.SaveLevel (Level);
        data.CoinCount = dm.SaveCoin (CoinCount);
        data.AllEnemyCount = AllEnemyCount;
        data.Characters = dm.SaveCharacters(GameDataManager.Characters);
        data.Powers = dm.SavePowers(GameDataManager.Powers);
        data.Times = dm.SaveTimes(GameDataManager.Times);
        data.Sound = Sound;
		data.Notify = Notify;
        data.GPGSLogin = GPGSLogin;
        // Every write stamps the current time and copies it back into UserTime, so later GetData
        // calls report the last save time.
        data.UserTime = System.DateTime.Now;
        UserTime = data.UserTime;

        Debug.Log("Serial Write Level = " + data.Level + "," + dm.SaveLevel(Level));
        bf.Serialize (file, data);
        file.Close ();
    }

    //데이터 읽어오기
    public static void ReadData () {        
        if (File.Exists (Application.persistentDataPath + "/PlayerData.dat")) {
            BinaryFormatter bf = new BinaryFormatter ();
            FileStream file = File.Open (Application.persistentDataPath + "/PlayerData.dat", FileMode.Open);
            PlayerData data;
            try {
                // On a SerializationException the method returns before any static is assigned, so
                // the current values stay. The finally block still closes the file on that return.
                data = (PlayerData)bf.Deserialize (file);
            } catch (System.Runtime.Serialization.SerializationException) {
                return;
            } finally {
                file.Close ();
            }

            DataManager dm = new DataManager();

            Level = dm.LoadLevel (data.Level);
            Debug.Log("Serial Read Level = " + Level);
            CoinCount = dm.LoadCoin (data.CoinCount);
            AllEnemyCount = data.AllEnemyCount;
            Characters = dm.LoadCharacters (data.Characters);
            Powers = dm.LoadPowers (data.Powers);
            Times = dm.LoadTimes (data.Times);
            Sound = data.Sound;
			Notify = data.Notify;
            GPGSLogin = data.GPGSLogin;
            UserTime = data.UserTime;
        }
    }

    //데이타 가져오기
    public static PlayerData GetData(){
        DataManager dm = new DataManager();
        PlayerData pData = new PlayerData();
        pData.Level = dm.SaveLevel (GameDataManager.Level);
        pData.CoinCount = dm.SaveCoin (GameDataManager.CoinCount);
        pData.AllEnemyCount = AllEnemyCount;
        pData.Characters = dm.SaveCharacters (GameDataManager.Characters);
        pData.Powers = dm.SavePowers (GameDataManager.Powers);
        pData.Times = dm.SaveTimes (GameDataManager.Times);
        pData.Sound = Sound;
        pData.Notify = Notify;

        pData.GPGSLogin = GPGSLogin;
        // Unlike WriteData, this keeps the stored UserTime instead of stamping the current time.
        pData.UserTime = UserTime;
        return pData;
    }

    //점수 초기화
    public static void ResetLevelScore(){        
        // CoinCount and AllEnemyCount are totals across levels and are left untouched.
        LevelCoin = 0;
        EnemyCount = 0;
        EnemyHomeCount = 0;
        WoodCount = 0;
    }

    //점수 저장
    public static void SetData(PlayerData data){
        DataManager dm = new DataManager();

        Level = dm.LoadLevel (data.Level);
        CoinCount = dm.LoadCoin (data.CoinCount);
        AllEnemyCount = data.AllEnemyCount;
        Characters = dm.LoadCharacters (data.Characters);
        Powers = dm.LoadPowers (data.Powers);
        Times = dm.LoadTimes (data.Times);
        Sound = data.Sound;
		Notify = data.Notify;
        GPGSLogin = data.GPGSLogin;
        UserTime = data.UserTime;
    }

    //알림 메세지 저장
    public static void SaveMessage () {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/PlayerMessage.dat");        
        PlayerMessage data = new PlayerMessage(); 
        data.dateTime = System.DateTime.Now;
        // The saved time is now plus 23 hours 59 minutes. For example, a save at 10:00 stores
        // 09:59 the next day.
        TimeSpan timeSpan = new TimeSpan(23, 59, 0);
        data.dateTime += timeSpan;
        Debug.Log("SaveMessage = " + data.dateTime);
        bf.Serialize(file, data);
        file.Close();
    }

    //알림 메세지 읽기
    public static void LoadMessage()
    {
        if (File.Exists(Application.persistentDataPath + "/PlayerMessage.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/PlayerMessage.dat", FileMode.Open);
            PlayerMessage data = (PlayerMessage)bf.Deserialize(file);
            file.Close();            
            
            Debug.Log("LoadMessage = " + data.dateTime);
            // Gift becomes true only once the saved time has passed. Nothing here sets it back to
            // false, and GiftTime is set to now whether or not the file exists.
            if (data.dateTime <= System.DateTime.Now)
            {
                Gift = true;
            }
        }

        GiftTime = System.DateTime.Now; 
    }

    //구입한기록 저장
    public static void SavePurchase(string purchase)
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/PlayerPurchase.dat");
        PlayerPurchase data = new PlayerPurchase();
        data.Purchase = purchase;
        bf.Serialize(file, data);
        file.Close();
    }

    public static string LoadPurchase()
    {
        if (File.Exists(Application.persistentDataPath + "/PlayerPurchase.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/PlayerPurchase.dat", FileMode.Open);
            PlayerPurchase data = (PlayerPurchase)bf.Deserialize(file);
            file.Close();
            
            return data.Purchase;
        }

        // With no purchase file, callers receive an empty string.
        return string.Empty;
    }

    public static void DeletePurchase()
    {
        if (File.Exists(Application.persistentDataPath + "/PlayerPurchase.dat"))
        {
            File.Delete(Application.persistentDataPath + "/PlayerPurchase.dat");
        }
    }
}
[Serializable]
class PlayerMessage {
    public DateTime dateTime;
}

[Serializable]
class PlayerPurchase {
    public string Purchase;
}
