// Stand-in for the publisher's Android activity (ad, pay and event SDK) as Unity's
// AndroidJavaClass and AndroidJavaObject reach it: each call is printed, and a typed call
// answers the default (no exit dialog, gift unused, no icons) unless a test sets an answer.
using System.Collections.Generic;

namespace UnityEngine
{
  public class AndroidJavaObject
  {
    public static Dictionary<string, object> answers = new Dictionary<string, object>();
    protected string className;

    public AndroidJavaObject(string className)
    {
      this.className = className;
    }

    public void Call(string methodName, params object[] args)
    {
      Debug.Log("AndroidJavaObject:" + className + "." + methodName + "(" + string.Join(", ", args) + ")");
    }

    public T Call<T>(string methodName, params object[] args)
    {
      Call(methodName, args);
      return answers.TryGetValue(methodName, out var answer) ? (T)answer : default;
    }
  }

  public class AndroidJavaClass : AndroidJavaObject
  {
    public AndroidJavaClass(string className) : base(className)
    {
    }

    public T GetStatic<T>(string fieldName)
    {
      return (T)(object)new AndroidJavaObject(fieldName);
    }
  }
}
