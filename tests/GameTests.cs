/*
 * Plays the game through Program's text commands, as the UI's buttons and the SDK's callbacks
 * would reach the scripts, and checks the panels, scores, saved prefs and printed output that
 * result. Each test starts from a cleared engine and reset static state, calls Program.Start with
 * a platform, then issues commands through Run. Helpers compose common sequences: Play starts a
 * level, ClearSubLevel empties one sub-level, RunOutOfBalls spends every ball. Assertions read
 * scene objects and the text that the scripts print to the console.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The jobs of the game, played through the scenes that the example builds and the
// commands that it takes, as the UI's buttons and the SDK's messages reach the scripts.
public class GameTests
{
  /// <summary>
  /// Collects everything printed during one test so that assertions can search it for the lines the
  /// scripts log.
  /// </summary>
  readonly StringWriter output = new StringWriter();

  // Each test is a new play session: an empty scene, the scripts' static state as at launch.
  public GameTests()
  {
    // Engine's lists, PlayerPrefs and the scripts' statics outlive each test instance, so they are
    // reset here; the assembly attribute keeps tests from running at once over this shared state.
    Engine.objects.Clear();
    Engine.invokes.Clear();
    // isExist is private and static, so reflection is the only way to set it back to false, as at
    // launch, before the next session's ADManager wakes.
    typeof(ADManager).GetField("isExist", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
    ButtonCanvas.canRevive = true;
    ButtonCanvas.hasVideo = false;
    ButtonCanvas.isChecked = true;
    // Without this, a level or best score saved by an earlier test would change what Start shows.
    PlayerPrefs.DeleteAll();
    // Output is redirected after the resets, so only this session's log lands in output.
    Console.SetOut(output);
  }

  static ButtonCanvas Canvas => ButtonCanvas.Instance;
  static CannonController Player => GameObject.FindGameObjectWithTag("Player").GetComponent<CannonController>();
  /// <summary>
  /// Counts the objects tagged Obstacles, which the tests use as the remaining targets of the
  /// current sub-level.
  /// </summary>
  static int Obstacles => GameObject.FindGameObjectsWithTag("Obstacles").Length;

  static void Run(params string[] commands)
  {
    foreach (var command in commands)
    {
      Program.Run(command);
    }
  }

  static void Play(int level = 1)
  {
    PlayerPrefs.SetInt("LevelSet", level);
    // WindowsEditor makes ADManager print its ad calls rather than reach the Android activity,
    // which the Android test checks separately.
    Program.Start(RuntimePlatform.WindowsEditor);
    Run("send Canvas Play");
  }

  // Fires a ball, knocks every obstacle off and waits for the next sub-level.
  static void ClearSubLevel()
  {
    Run("key Mouse0");
    // Each hit knocks off one obstacle, as the score test shows going from 3 to 1 after two hits,
    // so the loop ends once the sub-level is empty.
    while (Obstacles > 0)
    {
      Run("hit");
    }
    Run("wait 2");
  }

  static void RunOutOfBalls()
  {
    Play();
    // One Mouse0 fires one ball, so this takes four presses on a fresh level.
    while (Player.noOfBalls > 0)
    {
      Run("key Mouse0");
    }
    // The wait gives the game time to see that the cannon is empty and ask whether the revive
    // video is ready.
    Run("wait 4");
  }

  [Fact]
  public void StartShowsMenuSavedLevelAndBackgroundWithItsColours()
  {
    PlayerPrefs.SetInt("LevelSet", 3);
    Program.Start(RuntimePlatform.WindowsEditor);

    Assert.True(Canvas.menuPanel.activeSelf);
    Assert.False(Canvas.hudPanel.activeSelf);
    Assert.Equal("第 3 关", Canvas.levelNoText.text);
    // The background index is found by matching the camera's first child sprite against bgs; the
    // colour arrays are indexed the same way.
    int background = Array.IndexOf(Canvas.bgs, Camera.main.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
    Assert.Equal(Canvas.obstacleColors[background], Canvas.obstacleMaterials.color);
    Assert.Equal(Canvas.glassColors[background], Canvas.glassMaterial.color);
    Assert.Contains("ADManager:OpenAd->adName is banner", output.ToString());
  }

  [Fact]
  public void PlayShowsHudSpawnsFirstSubLevelAndArmsCannon()
  {
    Play();

    Assert.True(Canvas.hudPanel.activeSelf);
    Assert.False(Canvas.menuPanel.activeSelf);
    Assert.NotNull(GameObject.Find("Level1(Clone)"));
    Assert.Equal(3, Obstacles);
    Assert.Equal(Canvas.yellow, Canvas.subLevelsImages[0].color);
    Assert.True(Player.start);
    Assert.Equal(4, Player.noOfBalls);
  }

  [Fact]
  public void CannonFiresOnlyWhenStartedAndWhileItHasBalls()
  {
    Program.Start(RuntimePlatform.WindowsEditor);
    // Before Play the cannon isn't started, so the press fires nothing.
    Run("key Mouse0");
    Assert.DoesNotContain(Engine.objects, go => go.name == "Ball(Clone)");

    Run("send Canvas Play", "key Mouse0", "key Mouse0", "key Mouse0", "key Mouse0", "key Mouse0");
    Assert.Equal(0, Player.noOfBalls);
    Assert.Equal(4, Engine.objects.Count(go => go.name == "Ball(Clone)"));
  }

  [Fact]
  public void HitsShowOneEffectPlayHitSoundsAndCountScoreAndBestScore()
  {
    Play();
    PlayerPrefs.SetInt("BestScore", 1);
    Run("key Mouse0", "hit", "hit");

    Assert.Equal(3, Player.noOfBalls);
    Assert.Equal(1, Obstacles);
    Assert.Single(Engine.objects, go => go.name == "HitEffect(Clone)");
    // Splitting on the marker gives one more piece than it has occurrences: two hit sounds give
    // three pieces.
    Assert.Equal(2, output.ToString().Split("AudioSource:Play hit").Length - 1);
    Assert.Equal("2", Canvas.scoreText.text);
    Assert.Equal(2, PlayerPrefs.GetInt("BestScore"));
  }

  [Fact]
  public void ClearingSubLevelsInOrderCarriesBallsThenBossShakesAndWinSavesLevel()
  {
    Play();
    ClearSubLevel();
    Assert.Equal(Canvas.red, Canvas.subLevelsImages[0].color);
    Assert.Equal(Canvas.yellow, Canvas.subLevelsImages[1].color);
    Assert.NotNull(GameObject.Find("Level2(Clone)"));
    // One ball was fired from the first sub-level's four, so its three left over are added to the
    // next sub-level's four.
    Assert.Equal(4 + 3, Player.noOfBalls);

    ClearSubLevel();
    ClearSubLevel();
    Assert.NotNull(GameObject.Find("Level4(Clone)"));
    ClearSubLevel();
    Assert.NotNull(GameObject.Find("Boss(Clone)"));
    Assert.True(Canvas.bossLevelText.gameObject.activeSelf);
    Assert.NotEqual(0f, Camera.main.transform.position.x);

    ClearSubLevel();
    // When the shake's strength falls to zero or below, CameraShaker puts the camera back at its
    // rest position, so x returns to 0.
    Assert.Equal(0f, Camera.main.transform.position.x);
    Assert.True(Canvas.winPanel.activeSelf);
    Assert.All(Canvas.subLevelsImages, image => Assert.Equal(Canvas.red, image.color));
    Assert.Equal(Canvas.red, Canvas.levelTo.GetComponentInParent<UnityEngine.UI.Image>().color);
    // Winning level 1 saves level 2 as the one to start from.
    Assert.Equal(2, PlayerPrefs.GetInt("LevelSet"));
    Assert.Contains("ADManager:OpenAd->adName is level_win", output.ToString());
  }

  [Fact]
  public void NextLevelResetsMarksSpawnsNextLevelAndChangesBackground()
  {
    Play();
    for (int i = 0; i < 5; i++)
    {
      ClearSubLevel();
    }
    Run("send Canvas NextLevel");

    Assert.False(Canvas.winPanel.activeSelf);
    Assert.Equal("2", Canvas.levelFrom.text);
    Assert.Equal(Canvas.yellow, Canvas.subLevelsImages[0].color);
    Assert.All(Canvas.subLevelsImages.Skip(1), image => Assert.Equal(Canvas.grey, image.color));
    Assert.Equal(3, Obstacles);
    Assert.Equal(4, Player.noOfBalls);
    int background = Array.IndexOf(Canvas.bgs, Camera.main.transform.GetChild(0).GetComponent<SpriteRenderer>().sprite);
    Assert.Equal(Canvas.obstacleColors[background], Canvas.obstacleMaterials.color);
  }

  [Fact]
  public void LaterLevelsSpawnSubLevelsAtRandom()
  {
    Play(3);
    // Select is lazy: the twenty NextLevel commands run only when Distinct().Count() enumerates
    // the sequence below.
    var spawned = Enumerable.Range(0, 20).Select(i =>
    {
      Run("send Canvas NextLevel");
      // Single also checks that only one object with a NoOfBalls component, the current sub-level,
      // exists after each change of level.
      return Engine.objects.Single(go => go.GetComponent<NoOfBalls>() != null).name;
    });

    Assert.True(spawned.Distinct().Count() > 1);
  }

  [Fact]
  public void OutOfBallsWithoutVideoLoses()
  {
    RunOutOfBalls();
    Assert.Contains("ADManager:IsAdReady->adName is level_fail_mfzs", output.ToString());

    // The flag before '#' reports whether the named ad is ready; 0 here means no revive video.
    Run("send ADManager AdCheckCallBack 0#level_fail_mfzs");
    Assert.True(Canvas.losePanel.activeSelf);
    Assert.False(Canvas.hudPanel.activeSelf);
    // The trailing newline keeps this from matching the longer ad name level_fail_mfzs.
    Assert.Contains("ADManager:OpenAd->adName is level_fail\n", output.ToString());
  }

  [Fact]
  public void VideoRevivesOnceWithThreeBalls()
  {
    RunOutOfBalls();
    Run("send ADManager AdCheckCallBack 1#level_fail_mfzs", "wait 1");
    Assert.True(Canvas.timerPanel.activeSelf);
    Assert.Equal("4", Canvas.loseTimerText.text);

    Run("send Canvas Revive", "send ADManager VideoCallBack 1#level_fail_mfzs");
    Assert.Equal(3, Player.noOfBalls);
    Assert.False(Canvas.timerPanel.activeSelf);

    // The revive is used up, so running out again goes straight to the lose panel instead of the
    // timer.
    Run("key Mouse0", "key Mouse0", "key Mouse0", "wait 4");
    Assert.True(Canvas.losePanel.activeSelf);
  }

  [Theory]
  [InlineData("send ADManager VideoCallBack 0#level_fail_mfzs")]
  [InlineData("send Canvas Pass")]
  [InlineData("wait 6")]
  public void FailedVideoPassOrCountdownLoses(string command)
  {
    RunOutOfBalls();
    Run("send ADManager AdCheckCallBack 1#level_fail_mfzs", command);

    Assert.True(Canvas.losePanel.activeSelf);
    Assert.False(Canvas.timerPanel.activeSelf);
  }

  [Fact]
  public void RetryReloadsAtLevelReachedKeepingOneAdManagerAndOneMusic()
  {
    Play(2);
    Run("key Mouse0", "hit", "send Canvas Retry");

    Assert.True(Canvas.menuPanel.activeSelf);
    Assert.Equal(0, Canvas.score);
    Assert.Equal(2, Canvas.currentLevel);
    Assert.Single(GameObject.FindGameObjectsWithTag("BGMusic"));
    Assert.Single(Engine.objects, go => go.GetComponent<ADManager>() != null);
  }

  [Fact]
  public void EscapePausesWithExitPanelCancelResumesConfirmQuits()
  {
    Play();
    // While the exit panel is open the cannon doesn't fire, which leaves the ball count at four.
    Run("key Escape", "key Mouse0");
    Assert.True(Canvas.exitPanel.activeSelf);
    Assert.Equal(4, Player.noOfBalls);

    Run("send Canvas Cancel", "key Mouse0");
    Assert.False(Canvas.exitPanel.activeSelf);
    Assert.Equal(3, Player.noOfBalls);

    Run("key Escape", "send Canvas Confirm");
    Assert.True(Application.quitting);
  }

  [Fact]
  public void KeyDResetsSavedProgress()
  {
    PlayerPrefs.SetInt("BestScore", 9);
    Play(4);
    Run("key D");

    Assert.Equal(0, PlayerPrefs.GetInt("LevelSet"));
    Assert.Equal(0, PlayerPrefs.GetInt("BestScore"));
  }

  [Fact]
  public void AndroidCallsReachTheActivityAndItsAnswersComeBack()
  {
    // Set before Start, because Call<T> returns the stored answer for that method name, cast to T,
    // and default otherwise.
    AndroidJavaObject.answers["getGiftCtrlFlagUse"] = 1;
    Program.Start(RuntimePlatform.Android);
    var ads = ADManager.Instance;
    ads.CloseAd("banner");
    ads.IsAdReady("home_mfzs");
    ads.ShockPhone();
    ads.TJCustomEvent("share");
    ads.OrderPay(1);
    ads.OrderPay(2, "gold");
    ads.OrderPay(3, 600, "gems");
    ads.UseCDKey("KEY");
    Assert.Equal(1, ads.GetGiftCtrlFlagUse(5));
    ads.OpenActivityPage();
    ads.OpenActivityNotice();
    ads.OpenRank();
    ads.OpenUserAgreement();
    Run("send Canvas Play", "key Escape", "send Canvas Cancel");
    // Set after the first Escape so that only the second takes the path where the activity
    // supports an exit dialog.
    AndroidJavaObject.answers["isSupportExit"] = true;
    Run("key Escape");

    string[] calls = { "openAd(banner)", "closeAd(banner)", "isAdReady(home_mfzs)", "ShockPhone()", "TJCustomEvent(share)", "TJCustomEvent(tap_home, start)",
      "orderPay(1)", "orderPay(2, gold)", "orderPay(3, 600, gems)", "useCDKey(KEY)", "getGiftCtrlFlagUse(5)", "openActivity()",
      "openActivityNotice()", "openRank()", "openUserAgreement()", "isSupportExit()", "openAd(exit_game)", "openExitGame()" };
    // GetStatic names the object after its field, so every call prints as currentActivity.method
    // with arguments joined by ", ": OrderPay(3, 600, "gems") prints orderPay(3, 600, gems).
    Assert.All(calls, call => Assert.Contains("AndroidJavaObject:currentActivity." + call, output.ToString()));
  }

  [Fact]
  public void ITweenSamplesMoveAndRotatePingPongWithEasingAndInfoOpensSite()
  {
    Program.Start(RuntimePlatform.WindowsEditor);
    // Scene 1 holds the iTween samples; the waits move Time forward so the tweens can be checked
    // at known times.
    Run("load 1", "wait 1.1");
    var move = GameObject.Find("MoveSample").transform;
    var rotate = GameObject.Find("RotateSample").transform;
    Assert.Equal(2f, move.position.x, 2);
    Assert.Equal(97.1f, rotate.eulerAngles.x, 1);

    Run("wait 0.3");
    Assert.Equal(1.94f, move.position.x, 2);
    Assert.Equal(90f, rotate.eulerAngles.x, 1);

    // The click command presses the GUI button whose URL is given, which prints the OpenURL line
    // checked below.
    Run("wait 0.7", "click http://itween.pixelplacement.com");
    Assert.Equal(0f, move.position.x, 2);
    Assert.Contains("GUI:iTween works with C#", output.ToString());
    Assert.Contains("Application:OpenURL http://itween.pixelplacement.com", output.ToString());
  }
}
