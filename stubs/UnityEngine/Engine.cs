// Stand-in for the Unity engine's player loop and scenes: the objects in the scene, the frame
// that the host runs (Start, Update, due Invokes) and scene loading through the host's builder.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
  public static class Engine
  {
    public static List<GameObject> objects = new List<GameObject>();
    public static List<(MonoBehaviour target, string methodName, float time)> invokes = new List<(MonoBehaviour, string, float)>();

    public static void Frame(float deltaTime)
    {
      Time.deltaTime = deltaTime;
      Time.time += deltaTime;
      StartNew();
      foreach (var behaviour in Behaviours().Where(b => b.started))
      {
        Send(behaviour, "Update");
      }
      foreach (var invoke in invokes.Where(i => i.time <= Time.time).ToList())
      {
        invokes.Remove(invoke);
        Send(invoke.target, invoke.methodName);
      }
      StartNew();
      Input.keys.Clear();
    }

    static void StartNew()
    {
      foreach (var behaviour in Behaviours().Where(b => !b.started))
      {
        behaviour.started = true;
        Send(behaviour, "Start");
      }
    }

    static List<MonoBehaviour> Behaviours()
    {
      return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
    }

    static void Send(MonoBehaviour behaviour, string methodName)
    {
      if (objects.Contains(behaviour.gameObject))
      {
        behaviour.Send(methodName);
      }
    }
  }
}

namespace UnityEngine.SceneManagement
{
  public struct Scene
  {
    public int buildIndex;
  }

  public static class SceneManager
  {
    public static System.Action<int> builder;
    static Scene active;

    public static Scene GetActiveScene()
    {
      return active;
    }

    // Destroys all but the DontDestroyOnLoad objects and builds the scene again.
    public static void LoadScene(int sceneBuildIndex)
    {
      foreach (var go in Engine.objects.Where(go => go.transform.parent == null && !go.dontDestroyOnLoad).ToList())
      {
        Object.Destroy(go);
      }
      active.buildIndex = sceneBuildIndex;
      builder(sceneBuildIndex);
    }
  }
}
