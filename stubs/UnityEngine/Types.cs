// Stand-in for the Unity engine's values, assets, components and services that the game's
// scripts call: plain data, a printed log and sound, typed input set by the host, and
// PlayerPrefs kept in a file beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
  public struct Vector3
  {
    public float x, y, z;

    public Vector3(float x, float y, float z)
    {
      this.x = x;
      this.y = y;
      this.z = z;
    }

    public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
    public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
    public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    public override string ToString() => $"({x:0.00}, {y:0.00}, {z:0.00})";
  }

  public struct Quaternion
  {
    public static Quaternion identity;
  }

  public struct Color
  {
    public float r, g, b, a;

    public Color(float r, float g, float b, float a = 1f)
    {
      this.r = r;
      this.g = g;
      this.b = b;
      this.a = a;
    }

    public override string ToString() => $"RGBA({r:0.##}, {g:0.##}, {b:0.##}, {a:0.##})";
  }

  [AttributeUsage(AttributeTargets.Field)]
  public class SerializeField : Attribute
  {
  }

  public class Material : Object
  {
    public Color color;
  }

  public class Sprite : Object
  {
  }

  public class AudioClip : Object
  {
  }

  public class SpriteRenderer : Component
  {
    public Sprite sprite;
  }

  public class Collider : Component
  {
  }

  public class Collision
  {
    public Collider collider;
  }

  public class Camera : Component
  {
    public static Camera main => GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
  }

  public class AudioSource : Component
  {
    public AudioClip clip;

    public void Play()
    {
      Debug.Log("AudioSource:Play " + clip.name);
    }
  }

  public static class Debug
  {
    public static void Log(object message)
    {
      Console.WriteLine(message);
    }
  }

  public enum RuntimePlatform
  {
    WindowsEditor,
    Android,
    IPhonePlayer
  }

  public static class Application
  {
    public static RuntimePlatform platform = RuntimePlatform.WindowsEditor;
    /// <summary>
    /// Quit takes effect on every platform here, unlike Unity, which ignores Application.Quit in
    /// the editor.
    /// </summary>
    public static bool quitting;

    public static void Quit()
    {
      Debug.Log("Application:Quit");
      quitting = true;
    }

    public static void OpenURL(string url)
    {
      Debug.Log("Application:OpenURL " + url);
    }
  }

  public static class PlayerPrefs
  {
    static readonly string path = Path.Combine(AppContext.BaseDirectory, "PlayerPrefs.txt");
    static Dictionary<string, int> values;

    static Dictionary<string, int> Values => values ??= File.Exists(path)
      ? File.ReadAllLines(path).Select(line => line.Split('=')).ToDictionary(pair => pair[0], pair => int.Parse(pair[1]))
      : new Dictionary<string, int>();

    public static int GetInt(string key)
    {
      return Values.TryGetValue(key, out var value) ? value : 0;
    }

    public static void SetInt(string key, int value)
    {
      Values[key] = value;
      Save();
    }

    public static void DeleteAll()
    {
      Values.Clear();
      Save();
    }

    static void Save()
    {
      // The file is rewritten on each SetInt and DeleteAll, while Unity writes PlayerPrefs to disk
      // on quit or when Save is called.
      File.WriteAllLines(path, Values.Select(pair => pair.Key + "=" + pair.Value));
    }
  }

  public enum KeyCode
  {
    D,
    Escape,
    Mouse0
  }

  // The keys and mouse buttons that the host presses for one frame.
  public static class Input
  {
    public static HashSet<KeyCode> keys = new HashSet<KeyCode>();

    public static bool GetKeyDown(KeyCode key)
    {
      return keys.Contains(key);
    }

    public static bool GetMouseButtonDown(int button)
    {
      // Button n maps to the KeyCode n places after Mouse0; only Mouse0 is defined, so button 0 is
      // the only one that can be pressed.
      return keys.Contains(KeyCode.Mouse0 + button);
    }
  }

  public static class Time
  {
    public static float deltaTime;
    public static float time;
  }

  public static class Mathf
  {
    public static int RoundToInt(float f)
    {
      return (int)Math.Round(f);
    }
  }

  public static class Random
  {
    static System.Random random = new System.Random();

    public static int Range(int min, int max)
    {
      return random.Next(min, max);
    }
  }

  // Prints what OnGUI draws; a button is pressed when the host has clicked its text.
  public static class GUILayout
  {
    public static string clicked;

    public static void Label(string text)
    {
      Debug.Log("GUI:" + text);
    }

    public static bool Button(string text)
    {
      Debug.Log("GUI:[" + text + "]");
      return text == clicked;
    }

    public static void BeginHorizontal()
    {
    }

    public static void EndHorizontal()
    {
    }
  }
}

namespace UnityEngine.UI
{
  public class Text : Component
  {
    public string text;
  }

  public class Image : Component
  {
    public Color color;
  }
}
