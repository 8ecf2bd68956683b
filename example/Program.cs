// The host's part: loads the scenes, runs a frame after each typed command and prints the
// screen. Argument: the platform (WindowsEditor by default, or Android).
using System;
using System.Linq;
using EZCameraShake;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
  /// <summary>
  /// Each printed screen and each step of a wait advances Time by this much, so ten frames make one
  /// second of game time.
  /// </summary>
  const float frameTime = 0.1f;

  public static void Main(string[] args)
  {
    // With no argument the game runs as WindowsEditor; a name that is not a RuntimePlatform member
    // makes Enum.Parse throw.
    Start(args.Length > 0 ? Enum.Parse<RuntimePlatform>(args[0]) : RuntimePlatform.WindowsEditor);
    string line;
    // The loop stops when a script calls Application.Quit, which sets quitting, or when input runs
    // out.
    while (!Application.quitting && (line = Console.ReadLine()) != null)
    {
      Run(line);
    }
  }

  public static void Start(RuntimePlatform platform)
  {
    Application.platform = platform;
    SceneManager.builder = Scenes.Build;
    SceneManager.LoadScene(0);
    Step();
  }

  public static void Run(string command)
  {
    var words = command.Split(' ');
    switch (words[0])
    {
      case "send":
        // "send Name Method [arg]": the argument, if given, is passed as a string; Find gives null
        // when no active object has that name, and the call then throws.
        GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null);
        break;
      case "key":
        Input.keys.Add(Enum.Parse<KeyCode>(words[1]));
        break;
      case "hit":
        Hit();
        break;
      case "click":
        // The whole rest of the line is kept so that button texts with spaces still match; it is
        // cleared after the next Step, so a click lasts one frame.
        GUILayout.clicked = command.Substring("click ".Length);
        break;
      case "wait":
        // The loop starts at 1, leaving the last frame to the Step below: "wait 1" gives
        // RoundToInt(10) = 10, so nine frames here plus one in Step make one second.
        for (int i = 1; i < Mathf.RoundToInt(float.Parse(words[1]) / frameTime); i++)
        {
          Engine.Frame(frameTime);
        }
        break;
      case "load":
        SceneManager.LoadScene(int.Parse(words[1]));
        break;
    }
    // Every command, including an unknown one, ends with one frame and a printed screen.
    Step();
    GUILayout.clicked = null;
  }

  // Physics: the newest ball hits an obstacle and knocks it off the level.
  static void Hit()
  {
    // The ball prefab is kept out of Engine.objects, so only fired copies match, and Instantiate
    // appends them, so Last is the newest; with no ball fired, Last throws.
    var ball = Engine.objects.Last(go => go.GetComponent<BallHitEffect>() != null);
    var obstacle = GameObject.FindGameObjectWithTag("Obstacles");
    ball.SendMessage("OnCollisionEnter", new Collision { collider = obstacle.GetComponent<Collider>() });
    UnityEngine.Object.Destroy(obstacle);
    ButtonCanvas.Instance.AddScore();
  }

  static void Step()
  {
    Engine.Frame(frameTime);
    Console.WriteLine("-- screen");
    // The list is copied first because OnGUI handlers can add or destroy objects while it is
    // walked.
    foreach (var go in Engine.objects.Where(go => go.activeInHierarchy).ToList())
    {
      var line = "  " + go.name;
      foreach (var component in go.components)
      {
        line += component switch
        {
          Text text => " \"" + text.text + "\"",
          Image image => " " + image.color,
          SpriteRenderer renderer => " sprite " + renderer.sprite?.name,
          CannonController cannon => " balls " + cannon.noOfBalls,
          iTween or CameraShaker => " at " + go.transform.position + " rotation " + go.transform.eulerAngles,
          _ => ""
        };
      }
      Console.WriteLine(line);
      // OnGUI runs after the object's line is printed, so its GUI output appears beneath that
      // line.
      go.SendMessage("OnGUI");
    }
  }
}
