/*
 * Runs the level loop and its UI. Each level has five sub-levels, the fifth a random boss prefab,
 * and the level number is saved in PlayerPrefs under "LevelSet". Once Initialize has spawned a
 * sub-level and the player has started and isn't paused, Update checks win and lose every frame.
 * Clearing all Obstacles advances the sub-level. Running out of balls starts a delayed countdown
 * that either offers a revive video through ADManager or ends in PostLose. ADManager's callbacks
 * set the static hasVideo or call ReviveGame and PostLose on the instance stored by Awake.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ButtonCanvas : MonoBehaviour 
{

  /// <summary>
  /// Seconds the revive countdown runs; it is copied into loseTimerHolder whenever the countdown
  /// resets.
  /// </summary>
  public float loseTimer = 5f;

  public Text levelTo;
  public Text levelFrom;
  public Text scoreText;
  public Text bestScoreText;
  public Text levelNoText;
  public Text loseTimerText;
  public Text scoreLoseText;
  public Text levelNoLoseText;
  public Text bossLevelText;
  public int score;

  [SerializeField]
  public Color yellow;
  [SerializeField]
  public Color red;
  [SerializeField]
  public Color grey;

  private float loseTimerHolder;
  public float winWait;
  public Image[] subLevelsImages;

  public int totalObstacles; 
  public int currentObstaclesNo; 

  private int subLevelNo = 1;
  public int currentLevel = 1;
  public int currentsubLevel = 1;

  public float countdownWait = 3f;

  GameObject currentPrefab;

  public GameObject winPanel;
  public GameObject menuPanel;
  public GameObject hudPanel;
  public GameObject losePanel;
  public GameObject timerPanel;
  public GameObject exitPanel;

  public GameObject[] levelPrefabs;
  public GameObject[] bossPrefabs;
  public Sprite[] bgs;

  public Material obstacleMaterials;
  public Material glassMaterial;

  public Color[] obstacleColors;
  public Color[] glassColors;

  CannonController player;

  private int extraBallsToAdd;
  private bool initialized;
  /// <summary>
  /// Allows one revive per level. ReviveGame clears it, and NextLevel and Retry restore it.
  /// </summary>
  public static bool canRevive = true;
  private bool canStartCountDown;
  /// <summary>
  /// AdCheckCallBack sets this when the revive video is ready, which enables the countdown branch
  /// in CheckLose.
  /// </summary>
  public static bool hasVideo;
  /// <summary>
  /// Makes IsAdReady be requested only once per loss. Start, Play, NextLevel and Retry reset it to
  /// true.
  /// </summary>
  public static bool isChecked = true;

  private static ButtonCanvas _instance;  
  public static ButtonCanvas Instance
  {  
    get
    {  
      if (_instance == null)
      {  
        _instance = new ButtonCanvas ();  
      }  
      return _instance;  
    }  

  }  

  void Awake()
  {
    // Stores this object so that the Instance getter returns the scene object.
    _instance = this;
  }


	// Use this for initialization
	void Start () 
  {
    isChecked = true;
    BGColorChange();
    menuPanel.SetActive(true);
    hudPanel.SetActive(false);
    winPanel.SetActive(false);
    losePanel.SetActive(false);
    
    player = GameObject.FindGameObjectWithTag("Player").GetComponent<CannonController>();
    player.pause = false;
    // GetInt returns 0 for a missing key, so a first run stores level 1, and later runs resume the
    // saved level.
    if (PlayerPrefs.GetInt("LevelSet") > 0)
    {
      currentLevel = PlayerPrefs.GetInt("LevelSet");
    }
    else
    {
      PlayerPrefs.SetInt("LevelSet",1);
    }
    

	}
	
	// Update is called once per frame
	void Update () 
  {
    // initialized is false from the moment a sub-level is cleared until Initialize runs, so the
    // win check doesn't fire again on the same empty board.
    if (initialized && player.start && !player.pause)
    {
      CheckWin();
      CheckLose();
    }
    
    TextUpdate();

    // Pressing D clears every PlayerPrefs key, including the saved level and the best score.
    if (Input.GetKeyDown(KeyCode.D))
    { 
      PlayerPrefs.DeleteAll();
    }

    GetKeyboardEsc();
  }

  /// <summary>
  /// Example: clearing sub-level 3 with 2 balls left stores extraBallsToAdd = 2, colours image
  /// index 2 red, moves to sub-level 4 and schedules Initialize after winWait. Clearing sub-level 5
  /// instead makes currentsubLevel 6. That stops play, shows the win panel and saves currentLevel +
  /// 1. Leftover balls carry over only from sub-levels 1 to 4.
  /// </summary>
  void CheckWin()
  {
    GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacles");
    currentObstaclesNo = obstacles.Length;
    if (currentObstaclesNo <= 0)
    {
      if (player.noOfBalls > 0 && currentsubLevel < 5)
      {
        extraBallsToAdd = player.noOfBalls;
      }

      subLevelsImages[currentsubLevel - 1].color = red;
      currentsubLevel++;
      
      initialized = false;

      if (currentsubLevel > 5)
      {
        player.start = false;
        levelTo.GetComponentInParent<Image>().color = red;
        winPanel.SetActive(true);
        currentLevel++;
        PlayerPrefs.SetInt("LevelSet" , currentLevel);
        ADManager.Instance.OpenAd("level_win");
		ADManager.Instance.TJCustomEvent("win" , currentLevel.ToString());
      }
      else
      {
        Invoke("Initialize", winWait);
      }


    }

  }

  void CheckLose()
  {
    // With no balls left, CanStartCountdown is scheduled again every frame, countdownWait seconds
    // ahead. The countdown therefore starts countdownWait seconds after the balls run out, and
    // getting balls back clears the flag.
    if (player.noOfBalls <= 0)
    {
      Invoke("CanStartCountdown", countdownWait);
    }
    else
    {
      canStartCountDown = false;
    }

    // The countdown applies only while obstacles remain and the lose panel is hidden. Otherwise
    // the timer resets to loseTimer and the timer panel hides.
    if (currentObstaclesNo > 0 && canStartCountDown && !losePanel.activeSelf)
    {
      if (canRevive)
      {
        // Asks once whether the revive video is ready. The reply either sets hasVideo or calls
        // PostLose.
        if (isChecked)
        {
          isChecked = false;
          ADManager.Instance.IsAdReady("level_fail_mfzs");
        }
      }
      else
      {
          // Once the level's revive is used, the level is lost as soon as the countdown starts.
          PostLose();
      }
      

      if (hasVideo)
      {
        timerPanel.SetActive(true);
        // Example: with loseTimer 5, the rounded display counts down from 5 to 0. When
        // loseTimerHolder reaches 0, PostLose clears hasVideo and shows the lose panel, which ends
        // this branch.
        loseTimerHolder -= Time.deltaTime;
        loseTimerText.text = Mathf.RoundToInt(loseTimerHolder).ToString();
        if (loseTimerHolder <= 0f)
        {
          PostLose();
        }
      }
    }
    else
    {
      loseTimerHolder = loseTimer;
      timerPanel.SetActive(false);
    }

  }

  public void PostLose()
  {
	  // Clearing hasVideo stops the countdown branch in CheckLose.
	  hasVideo=false;
    hudPanel.SetActive(false);
    losePanel.SetActive(true);
    ADManager.Instance.OpenAd("banner");
	ADManager.Instance.OpenAd("level_fail");
	ADManager.Instance.TJCustomEvent("lose" , currentLevel.ToString());
  }
  
  /// <summary>
  /// Replaces the previous sub-level prefab. Level 1 uses levelPrefabs in order for sub-levels 1–4,
  /// later levels pick one at random, and sub-level 5 always uses a random boss prefab with a
  /// camera shake.
  /// </summary>
  void Initialize()
  {
    if (currentPrefab != null)
    {
      Destroy(currentPrefab.gameObject);
    }

    levelFrom.GetComponentInParent<Image>().color = red;
    subLevelsImages[currentsubLevel -1].color = yellow;
    bossLevelText.gameObject.SetActive(false);

    if (currentLevel == 1 && currentsubLevel < 5)
    {
      currentPrefab = Instantiate(levelPrefabs[currentsubLevel-1]);
    }

    if (currentsubLevel == 5)
    {
      currentPrefab = Instantiate(bossPrefabs[Random.Range(0 , bossPrefabs.Length)]);
      bossLevelText.gameObject.SetActive(true);
      EZCameraShake.CameraShaker.Instance.ShakeOnce (3f, 5f, 0.5f, 0.8f);
    }

    if (currentLevel > 1 && currentsubLevel < 5)
    {
      currentPrefab = Instantiate(levelPrefabs[Random.Range(0, levelPrefabs.Length)]);
    }

    // For any currentLevel of 1 or more, the cases above cover sub-levels 1 to 5. The ball count
    // is the prefab's NoOfBalls plus the balls carried over.
    player.noOfBalls = currentPrefab.GetComponent<NoOfBalls>().noOfBalls;
    player.AddExtraBalls(extraBallsToAdd);
    // Reset so that carried-over balls are added only once.
    extraBallsToAdd = 0;

    GameObject[] obstacles = GameObject.FindGameObjectsWithTag("Obstacles");
    totalObstacles = obstacles.Length;

    initialized = true;
  }

  public void AddScore()
  {
    score ++;
    // The best score is saved as soon as the running score passes it.
    if (score > PlayerPrefs.GetInt("BestScore"))
    {
      PlayerPrefs.SetInt("BestScore", score);
    }
  }

  void CanStartCountdown()
  {
    canStartCountDown = true;
  }

  void TextUpdate()
  {

    scoreText.text = score.ToString();
    levelFrom.text = currentLevel.ToString();
    levelTo.text = (currentLevel + 1).ToString();
    bestScoreText.text = "历史最高分: " + PlayerPrefs.GetInt("BestScore").ToString();
    levelNoText.text = "第 " + PlayerPrefs.GetInt("LevelSet").ToString() + " 关";
    levelNoLoseText.text = "第 " + currentLevel.ToString() + " 关";
    scoreLoseText.text = "得分: " + score.ToString();

  }

  public void NextLevel()
  {
    ADManager.Instance.OpenAd("banner");
	ADManager.Instance.TJCustomEvent("tap_win", "next");
    canRevive = true;
    isChecked = true;
    player.start = true;
    winPanel.SetActive(false);
    // LevelUp must run before Initialize, so that sub-level 1 is spawned and its image is
    // highlighted.
    LevelUp();
    Initialize();
    BGColorChange();

  }

  void LevelUp()
  {
    currentsubLevel = 1;
    player.noOfExtraballs = 0;
    levelFrom.GetComponentInParent<Image>().color = grey;
    levelTo.GetComponentInParent<Image>().color = grey;
    for (int i = 0; i < subLevelsImages.Length; i++)
    {
      subLevelsImages[i].color = grey;
    }
  }

  public void Play()
  {
    ADManager.Instance.OpenAd("banner");
	ADManager.Instance.TJCustomEvent("tap_home", "start");
    hudPanel.SetActive(true);
    menuPanel.SetActive(false);
    winPanel.SetActive(false);
    losePanel.SetActive(false);
    Initialize();
    player.start = true;
    isChecked = true;
  }

  public void Retry()
  {
    ADManager.Instance.OpenAd("banner");
	ADManager.Instance.TJCustomEvent("tap_lose", "restart");
    canRevive = true;
    isChecked = true;
    // Reloading the scene resets the instance fields. The statics are set first because they keep
    // their values across the reload.
    SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
  }

  /// <summary>
  /// Plays the revive video, and VideoCallBack later calls ReviveGame or PostLose. Clearing
  /// hasVideo pauses the countdown meanwhile: isChecked stays false and canRevive stays true, so
  /// CheckLose does nothing until then.
  /// </summary>
  public void Revive()
  {
    ADManager.Instance.OpenAd("banner");
    ADManager.Instance.TJCustomEvent("tap_revive", "revive");
    ADManager.Instance.OpenAd("level_fail_mfzs");
    hasVideo = false;
  }

  public void ReviveGame()
  {
    ADManager.Instance.OpenAd("banner");
    // Clearing canRevive limits revives to one per level, and the countdown state is reset before
    // three balls are added.
    canRevive = false;
    loseTimerHolder = loseTimer;
    canStartCountDown = false;
    hasVideo = false;
    timerPanel.SetActive(false);
    player.AddBalls(3);
    player.start = true;
  }

  /// <summary>
  /// Skipping the revive ends the level at once.
  /// </summary>
  public void Pass()
  {
	  ADManager.Instance.TJCustomEvent("tap_revive", "skip");
    timerPanel.SetActive(false);
    PostLose();
  }

  public void Confirm()
  {
    Application.Quit();
  }

  public void Cancel()
  {
    player.pause = false;
    exitPanel.SetActive(false);
  }

  /// <summary>
  /// Picks a random background and tints the shared obstacle and glass materials with the matching
  /// colour index. Only indices 0 to 4 are handled, so with more than five backgrounds the
  /// materials can keep their previous colours.
  /// </summary>
  void BGColorChange()
  {
    int i = UnityEngine.Random.Range(0 , bgs.Length);
    Camera.main.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = bgs[i];
    if (i == 0)
    {
      obstacleMaterials.color = obstacleColors[0];
      glassMaterial.color = glassColors[0];
    }
    else if (i == 1)
    {
      obstacleMaterials.color = obstacleColors[1];
      glassMaterial.color = glassColors[1];
    }
    else if (i == 2)
    {
      obstacleMaterials.color = obstacleColors[2];
      glassMaterial.color = glassColors[2];
    }
    else if (i == 3)
    {
      obstacleMaterials.color = obstacleColors[3];
      glassMaterial.color = glassColors[3];
    }
    else if (i == 4)
    {
      obstacleMaterials.color = obstacleColors[4];
      glassMaterial.color = glassColors[4];
    }

  }

  /// <summary>
  /// In the Windows editor, and on Android without native exit support, Escape shows exitPanel and
  /// pauses play; Confirm then quits and Cancel unpauses. On Android with native support, the
  /// native exit dialog opens instead. Other platforms ignore Escape.
  /// </summary>
  void GetKeyboardEsc()
  {
    if (Input.GetKeyDown(KeyCode.Escape))
    {
      if(Application.platform == RuntimePlatform.WindowsEditor)
      {
        exitPanel.SetActive(true);
        player.pause = true;
      }
      else if(Application.platform == RuntimePlatform.Android)
      {
        if(AndroidManager.IsSupportExit())
        {
          AndroidManager.OpenExitGame();
        }
        else
        {
          exitPanel.SetActive(true);
          player.pause = true;
          //打开退出游戏
          ADManager.Instance.OpenAd("exit_game");
        }
      }
    }
  }
  
}
