// Stand-in for the Unity engine's objects: Object, GameObject, Component, MonoBehaviour and
// Transform, plainly, with only the members that the game's scripts call.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
  public class Object
  {
    public string name;

    // A copy of the original with its children and components, put in the scene.
    public static GameObject Instantiate(GameObject original)
    {
      var copy = new GameObject(original.name + "(Clone)") { tag = original.tag };
      copy.SetActive(original.activeSelf);
      copy.transform.localPosition = original.transform.localPosition;
      copy.transform.eulerAngles = original.transform.eulerAngles;
      foreach (var child in original.transform.children)
      {
        var childCopy = Instantiate(child.gameObject);
        childCopy.name = child.gameObject.name;
        childCopy.transform.parent = copy.transform;
      }
      foreach (var component in original.components)
      {
        // MemberwiseClone makes a shallow copy, so a copied component's references still point at
        // the original's objects, unlike Unity, which redirects references inside the copied
        // hierarchy to the copies.
        copy.Add((Component)component.MemberwiseClone());
      }
      return copy;
    }

    public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
    {
      var copy = Instantiate(original);
      copy.transform.position = position;
      return copy;
    }

    public static void Destroy(GameObject obj)
    {
      // The object leaves the scene at once here, unlike Unity, which destroys it at the end of
      // the frame.
      obj.transform.parent = null;
      foreach (var go in obj.Tree())
      {
        Engine.objects.Remove(go);
      }
    }

    public static void DontDestroyOnLoad(GameObject target)
    {
      target.dontDestroyOnLoad = true;
    }
  }

  public class GameObject : Object
  {
    public string tag = "Untagged";
    public Transform transform;
    public List<Component> components = new List<Component>();
    public bool activeSelf { get; private set; } = true;
    public bool dontDestroyOnLoad;

    public GameObject(string name)
    {
      this.name = name;
      transform = new Transform { gameObject = this };
      Engine.objects.Add(this);
    }

    public GameObject gameObject => this;
    public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

    public void SetActive(bool value)
    {
      // Only the flag changes here; Unity would also call OnEnable or OnDisable.
      activeSelf = value;
    }

    public T GetComponent<T>()
    {
      return components.OfType<T>().FirstOrDefault();
    }

    public T AddComponent<T>() where T : Component, new()
    {
      return (T)Add(new T());
    }

    internal Component Add(Component component)
    {
      component.gameObject = this;
      components.Add(component);
      if (Engine.objects.Contains(this))
      {
        component.Send("Awake");
      }
      return component;
    }

    // This object and all below it.
    public IEnumerable<GameObject> Tree()
    {
      return transform.children.SelectMany(child => child.gameObject.Tree()).Prepend(this).ToList();
    }

    public static GameObject Find(string name)
    {
      // Only exact names match here, unlike Unity, which also accepts a path separated by slashes.
      return Engine.objects.FirstOrDefault(go => go.name == name && go.activeInHierarchy);
    }

    public static GameObject FindGameObjectWithTag(string tag)
    {
      return FindGameObjectsWithTag(tag).FirstOrDefault();
    }

    public static GameObject[] FindGameObjectsWithTag(string tag)
    {
      return Engine.objects.Where(go => go.tag == tag && go.activeInHierarchy).ToArray();
    }

    public void SendMessage(string methodName, object value = null)
    {
      foreach (var component in components.ToList())
      {
        component.Send(methodName, value);
      }
    }
  }

  public class Component : Object
  {
    public GameObject gameObject;
    public Transform transform => gameObject.transform;
    public string tag => gameObject.tag;

    public T GetComponent<T>()
    {
      return gameObject.GetComponent<T>();
    }

    public T GetComponentInParent<T>()
    {
      for (var t = transform; t != null; t = t.parent)
      {
        var found = t.gameObject.GetComponent<T>();
        if (found != null)
        {
          return found;
        }
      }
      return default;
    }

    // Calls the script's method of that name, as Unity's messages do, if it has one.
    internal void Send(string methodName, object value = null)
    {
      var method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
      // With no matching method nothing happens here, whereas Unity's SendMessage logs an error
      // when no component receives the message.
      method?.Invoke(this, method.GetParameters().Length == 0 ? null : new[] { value });
    }
  }

  public class MonoBehaviour : Component
  {
    internal bool started;

    public void Invoke(string methodName, float time)
    {
      Engine.invokes.Add((this, methodName, Time.time + time));
    }
  }

  public class Transform : Component
  {
    public Vector3 localPosition;
    public Vector3 eulerAngles;
    public List<Transform> children = new List<Transform>();
    Transform parentTransform;

    public Transform parent
    {
      get { return parentTransform; }
      set
      {
        parentTransform?.children.Remove(this);
        parentTransform = value;
        value?.children.Add(this);
      }
    }

    public Vector3 position
    {
      get { return parent == null ? localPosition : parent.position + localPosition; }
      set { localPosition = parent == null ? value : value - parent.position; }
    }

    public Transform GetChild(int index)
    {
      return children[index];
    }
  }
}
