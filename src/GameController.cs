/*
 * Runs one level. OnStartGame spawns the player character, starts every enemy home, counts tagged
 * coins, woods and homes, and then sets StartGame. While StartGame is true, Update tests the
 * mission goals each frame and ends the level through GameLevelEndScreen on success or failure.
 * Each end method clears StartGame, so only the first outcome is shown. For every mission target,
 * zero means no requirement and a small positive value is a count to reach. Homes at 10 or more,
 * enemies at 100 or more, or coins at 200 or more mean every such object must be gone. Losing
 * focus consumes the selected items once, saves and signs out.
 */
using UnityEngine;

public class GameController : MonoBehaviour {
    /*
     * 1.타겟캐릭터 선택
     * 2.적, 아이템 활동
    */

#region 변수
    /*
     * 화면에 나오는 적수
     * 전체 적수(화면에 나오는 적수 + 아직 화면에 나오지 않은 적수)
     * 적의 속도
   */
    #region 게임레벨
    public int ScreenEnemy = 4;
    public int AllEnemy = 20;
    public float EnemySpeed = 1.0f;
    #endregion

    public static GameController GC;
    //화면에 배치된 캐릭터
    public GameObject PlayerCharacter;
    //게임종료 화면
    public GameObject GameEndScreen;
    //게임시간
    public float LeftTime;
    //게임닫기에서 사용
    public GameObject GameClose;
    //선택된 캐릭터종류
    public GameObject[] Charaters;
    //미션 적집
    public int MEnemyHome;
    //미션 적
    public int MEnemy;
    //미션 코인
    public int MCoin;
    //미션 타임
    public float MTime;

    //게임시작
    public bool StartGame;
    //적집남은 개수
    public int EnemyHomeBCount;
    //적남은 개수
    public int EnemyBCount;

    public int LCEnemy;
    /// <summary>
    /// LCCoin, LCWood and LCEnemyHome are filled by OnStartGame from the number of tagged objects
    /// present at start.
    /// </summary>
    public int LCEnemyHome;
    public int LCWood;
    public int LCCoin;

    //적집
    private GameObject[] EnemyHomes;
    private GameObject[] coins;
    //아이템 사용여부
    private bool bombItem;
    //시간
    private float startTime;
    //코인삭제개수
    int coinDelete;
    #endregion

    void Awake()
    {
        GC = this;
        // GameLeftTime reads LeftTime in its Start. A zero MTime there hides the timer and turns
        // off the countdown.
        LeftTime = MTime;
    }

    // Use this for initialization
    void Start () {
    }
	
	// Update is called once per frame
	void Update () {
        //게임시작
        if (StartGame)
        {
           //레벨을 완료 했을 경우
           if(CheckEnemyHome() && CheckEnemy() && CheckCoin() )
           {
                LevelFinish();
           }

           // Runs after the success test in the same frame. If both hold, LevelFinish has already
           // cleared StartGame, so OnPlayerDie does nothing.
           if(CheckEnemyFail() )
           {
                OnPlayerDie();
           }     
        }

       //뒤로가기 버튼을 눌렀을 때
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // The panel is activated first because its Update, which performs the slide, runs only
            // while the object is active.
            this.GameClose.SetActive(true);
            this.GameClose.GetComponent<GameClose>().OpenWindow();       
        }


        //코인이 날아가는 것을 방지
        //코인이 있는 경우에만 실행
        if (coins != null)
        {
            foreach (GameObject coin in coins)
            {

                if (coin != null && coin.activeSelf)
                {

                    // Any coin leaving the height band from -0.05 to 0.7 is put back at 0.5. For
                    // example, a coin pushed up to y 0.9 snaps back to 0.5.
                    if (coin.transform.position.y < -0.05f || coin.transform.position.y > 0.7f)
                    {
                        Vector3 pos = coin.transform.position;
                        pos.y = 0.5f;
                        coin.transform.position = pos;
                    }
                }
            }
        }
	}

    //레벨을 통과 했을 떄
    public void LevelFinish()
    {
        if (StartGame)
        {
            Debug.Log("LevelFinish()");

            GameEndScreen.SetActive(true);
            GameEndScreen.GetComponent<GameLevelEndScreen>().SetLevelFinish();
            StartGame = false;
        }
    }

    //레벨을 실패 했을 때(시간 초과)
    public void OnLeftTimeOver()
    { 
        if(StartGame)
        {
            Debug.Log("Time Over");

            GameEndScreen.SetActive(true);
            GameEndScreen.GetComponent<GameLevelEndScreen>().SetLevelFail("level_fail_title02");
            StartGame = false;
        }
    }

    //레벨을 실패 했을 때(플레이어 캐릭터가 적과 충돌)
    public void OnPlayerDie()
    {
        if (StartGame)
        {
            GameEndScreen.SetActive(true);
            GameEndScreen.GetComponent<GameLevelEndScreen>().SetLevelFail("level_fail_title01");
            StartGame = false;
        }
    }

    public void OnStartGame()
    {
        int characterIndex = 0;
        // A CurrentCharacter of 0 picks randomly among owned characters from slot 1 upward. Slot i
        // maps to prefab i-1. For example, if slots 1 and 3 are owned, arr is {1,3}, and a roll of
        // 1 gives characterIndex 2.
        if (GameDataManager.CurrentCharacter == 0)
        {
            //고른 캐릭터 개수체크
            int count = 0;
            for(int i = 1; i < GameDataManager.Characters.Length; i++)
            {
                if(GameDataManager.Characters[i])
                {
                    count++;
                }
            }

            //고른 캐릭터개수만큼 배열에 인덱스 저장
            int arrCnt = 0;
            int[] arr = new int[count];
            for (int i = 1; i < GameDataManager.Characters.Length; i++)
            {
                if (GameDataManager.Characters[i])
                {
                    arr[arrCnt] = i;
                    arrCnt++;
                }
            }

            //랜덤으로 선택되 캐릭터 번호 구하기
            int rand = Random.Range(0, arr.Length);
            characterIndex = arr[rand] - 1;
        }
        else
        {
            characterIndex = GameDataManager.CurrentCharacter - 1;
        }

        PlayerCharacter = Instantiate(Charaters[characterIndex], transform.position, Quaternion.identity) as GameObject;

        //FINGER 연결
        GameObject HELPHAND = GameObject.FindGameObjectWithTag("HELPHAND");
        // When no object tagged HELPHAND exists, the spawned player gets TouchWait set to true.
        if(HELPHAND == null)
        {
            PlayerCharacter.GetComponent<PlayerController>().TouchWait = true;
        }        

        //적대 찾기
        EnemyHomes = GameObject.FindGameObjectsWithTag("ENEMYHOME");
        foreach (GameObject enemy in EnemyHomes)
        {
            enemy.GetComponent<EnemyHome>().OnStartGame();
        }

        //코인이 날아가는 현상 해결
        coins = GameObject.FindGameObjectsWithTag("COIN");

        // The coins array is cached here for the height clamp in Update, and its length becomes
        // the level's coin total.
        LCCoin = coins.Length;

        GameObject[] woods = GameObject.FindGameObjectsWithTag("WOOD");
        LCWood = woods.Length;

        LCEnemyHome = EnemyHomes.Length;

        StartGame = true;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, new Vector3(1.0f, 1.0f, 1.0f));
    }

    bool CheckEnemyHome()
    {
        if (MEnemyHome > 0)
        {
            // Ten or more means every home must be destroyed. A destroyed home compares equal to
            // null, so any remaining entry fails the check.
            if (MEnemyHome >= 10) //적집을 모두 잡기
            {
                foreach (GameObject enemy in EnemyHomes)
                {
                    if (enemy != null)
                    {
                        return false;
                    }
                }
            }
            else if (MEnemyHome > EnemyHomeBCount)
            {
                // Count mode fails while fewer homes have been destroyed than required. For
                // example, MEnemyHome 3 with EnemyHomeBCount 2 is still incomplete.
                return false;
            }
        }
        return true;
    }

    bool CheckEnemy()
    {
        if (MEnemy > 0)
        {
            if (MEnemy >= 100) //적을 모두 잡기
            {
                // Searched fresh each frame, so only enemies still in the scene count against the
                // goal.
                GameObject[] enemys = GameObject.FindGameObjectsWithTag("ENEMY");
                if (enemys.Length > 0)
                {
                    return false;
                }
            }
            else if (MEnemy > EnemyBCount)
            {
                return false;
            }
        }
        return true;
    }
    
    bool CheckCoin()
    {
        if (MCoin > 0)
        {
            if (MCoin >= 200) //레벨에 필요한 코인을 모두 먹기
            {
                // This local shadows the cached field. The fresh search counts only coins still
                // tagged in the scene.
                GameObject[] coins = GameObject.FindGameObjectsWithTag("COIN");
                if (coins.Length > 0)
                {
                    return false;
                }
            }
            else if (MCoin > GameDataManager.LevelCoin)
            {
                return false;
            }
        }
        return true;
    }
    
    void OnApplicationFocus(bool focusStatus)
    {
        if (!focusStatus)
        {
            OnDataSave();
            GPGSManager.SignOut();
        }
    }

    /// <summary>
    /// The bombItem flag limits the decrement to once per level instance, whether it comes from
    /// GameClose on leaving or from OnDataSave on focus loss. A selection index of 0 is never
    /// decremented.
    /// </summary>
    public void OnSetBombItem()
    {
        //아이템 감소
        if (!bombItem)
        {
            bombItem = true;
            if (GameDataManager.CurrentPower > 0)
                GameDataManager.Powers[GameDataManager.CurrentPower]--;
            if (GameDataManager.CurrentTime > 0)
                GameDataManager.Times[GameDataManager.CurrentTime]--;
        }
    }

    /// <summary>
    /// Consumes the selected items, writes the local save file, and posts to WebData when signed
    /// in.
    /// </summary>
    void OnDataSave()
    {
        //아이템 초기화        
        OnSetBombItem();

        //데이타 저장
        GameDataManager.WriteData();

        //구글 로그인이면 데이타 저장
        if(GPGSManager.IsSignIn)
        {
            WebData webData = GetComponent<WebData>();
            webData.Post(7);
        }
    }

    //적을 더이상 찾을 수 없으면 실패
    bool CheckEnemyFail()
    {
        // Applies only to count missions from 1 to 99. The level fails once no enemy home and no
        // ENEMY-tagged object remain while fewer enemies than required were defeated. For example,
        // MEnemy 5 with EnemyBCount 3 and an empty field fails.
        if (MEnemy > 0 && MEnemy < 100) //적을 지정 했을 경우
        {
            foreach (GameObject enemy in EnemyHomes)
            {
                if (enemy != null)
                {
                    return false;
                }
            }

            GameObject[] enemys = GameObject.FindGameObjectsWithTag("ENEMY");
            if (enemys.Length == 0 && MEnemy > EnemyBCount) {
                return true;
            }
            
        }

        return false;
    }
}
