// The host's scenes, built in code as Unity's scene files would hold them:
// 0 the game, 1 iTween's samples. Blank placeholders stand for art and sounds.
using EZCameraShake;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
  static readonly Color yellow = new Color(1f, 1f, 0f);
  static readonly Color red = new Color(1f, 0f, 0f);
  static readonly Color grey = new Color(0.5f, 0.5f, 0.5f);

  /// <summary>
  /// Set as SceneManager.builder, this runs after LoadScene has destroyed the old root objects;
  /// index 1 builds the iTween samples and every other index builds the game.
  /// </summary>
  public static void Build(int buildIndex)
  {
    if (buildIndex == 1)
    {
      Make("MoveSample").AddComponent<MoveSample>();
      Make("RotateSample").AddComponent<RotateSample>();
      Make("SampleInfo").AddComponent<SampleInfo>();
      return;
    }

    // The MainCamera tag is what Camera.main searches for.
    var camera = Make("Main Camera", null, "MainCamera");
    camera.AddComponent<Camera>();
    camera.AddComponent<CameraShaker>();
    Make("Background", camera).AddComponent<SpriteRenderer>();
    Make("ADManager").AddComponent<ADManager>();
    var music = Make("BGMusic", null, "BGMusic");
    music.AddComponent<AudioSource>();
    music.AddComponent<BGMusic>();

    // As a prefab the ball is outside the scene, so its components get no Awake, Start or Update;
    // CannonController fires copies of it, and each copy keeps these field values.
    var ball = Prefab("Ball");
    ball.AddComponent<AudioSource>();
    var hitEffect = ball.AddComponent<BallHitEffect>();
    // The hit effect is a prefab too, so it shows only when copies of it are instantiated.
    hitEffect.effect = Prefab("HitEffect");
    hitEffect.hitSound = new[] { new AudioClip { name = "hit1" }, new AudioClip { name = "hit2" } };
    Make("Player", null, "Player").AddComponent<CannonController>().ball = ball;

    var canvasObject = Make("Canvas");
    var canvas = canvasObject.AddComponent<ButtonCanvas>();
    canvas.yellow = yellow;
    canvas.red = red;
    canvas.grey = grey;
    canvas.winWait = 1f;

    canvas.menuPanel = Make("MenuPanel", canvasObject);
    canvas.levelNoText = Label("LevelNo", canvas.menuPanel);
    canvas.bestScoreText = Label("BestScore", canvas.menuPanel);

    canvas.hudPanel = Make("HudPanel", canvasObject);
    canvas.scoreText = Label("Score", canvas.hudPanel);
    canvas.bossLevelText = Label("BossLevel", canvas.hudPanel);
    var images = Make("Images", canvas.hudPanel);
    // Each level number is a text inside a grey marker image, so both sit under the Images object.
    canvas.levelFrom = Label("LevelFrom", Mark("LevelFromImage", images));
    canvas.levelTo = Label("LevelTo", Mark("LevelToImage", images));
    canvas.subLevelsImages = new Image[5];
    for (int i = 0; i < 5; i++)
    {
      canvas.subLevelsImages[i] = Mark("SubLevel" + (i + 1), images).GetComponent<Image>();
    }

    canvas.winPanel = Make("WinPanel", canvasObject);
    canvas.losePanel = Make("LosePanel", canvasObject);
    canvas.scoreLoseText = Label("ScoreLose", canvas.losePanel);
    canvas.levelNoLoseText = Label("LevelNoLose", canvas.losePanel);
    canvas.timerPanel = Make("TimerPanel", canvasObject);
    // Deactivating the panel also hides its children, because activeInHierarchy checks every
    // parent.
    canvas.timerPanel.SetActive(false);
    canvas.loseTimerText = Label("LoseTimer", canvas.timerPanel);
    canvas.exitPanel = Make("ExitPanel", canvasObject);
    canvas.exitPanel.SetActive(false);

    canvas.levelPrefabs = new GameObject[4];
    for (int i = 0; i < 4; i++)
    {
      // Four ordinary levels, each with 4 balls and 3 obstacles; the single boss level has 5 balls
      // and 4 obstacles.
      canvas.levelPrefabs[i] = Level("Level" + (i + 1), 4, 3);
    }
    canvas.bossPrefabs = new[] { Level("Boss", 5, 4) };

    canvas.bgs = new Sprite[5];
    canvas.obstacleColors = new Color[5];
    canvas.glassColors = new Color[5];
    for (int i = 0; i < 5; i++)
    {
      canvas.bgs[i] = new Sprite { name = "bg" + (i + 1) };
      // The colours step by quarters from blue to red: i = 0 gives (0, 0, 1), i = 2 gives (0.5, 0,
      // 0.5) and i = 4 gives (1, 0, 0).
      canvas.obstacleColors[i] = new Color(i / 4f, 0f, 1f - i / 4f);
      // Glass stays half transparent while its green rises in the same quarter steps, from 0 to 1.
      canvas.glassColors[i] = new Color(0f, i / 4f, 1f, 0.5f);
    }
    canvas.obstacleMaterials = new Material { name = "Obstacle" };
    canvas.glassMaterial = new Material { name = "Glass" };
  }

  /// <summary>
  /// The GameObject constructor puts every new object into Engine.objects; a child whose parent is
  /// not there, such as a prefab's child, is taken out again, so a prefab stays wholly outside the
  /// scene until it is instantiated.
  /// </summary>
  static GameObject Make(string name, GameObject parent = null, string tag = "Untagged")
  {
    var go = new GameObject(name) { tag = tag };
    go.transform.parent = parent?.transform;
    if (parent != null && !Engine.objects.Contains(parent))
    {
      Engine.objects.Remove(go);
    }
    return go;
  }

  // A prefab asset: an object kept out of the scene until it is instantiated.
  static GameObject Prefab(string name)
  {
    var go = Make(name);
    Engine.objects.Remove(go);
    return go;
  }

  static Text Label(string name, GameObject parent)
  {
    return Make(name, parent).AddComponent<Text>();
  }

  static GameObject Mark(string name, GameObject parent)
  {
    var go = Make(name, parent);
    // Every marker starts grey.
    go.AddComponent<Image>().color = grey;
    return go;
  }

  static GameObject Level(string name, int balls, int obstacles)
  {
    var level = Prefab(name);
    level.AddComponent<NoOfBalls>().noOfBalls = balls;
    for (int i = 0; i < obstacles; i++)
    {
      // The Obstacles tag is what Hit searches for; these obstacles reach the scene only as parts
      // of an instantiated level copy.
      Make("Obstacle" + (i + 1), level, "Obstacles").AddComponent<Collider>();
    }
    return level;
  }
}
