// Stand-in for the iTween animation library (MoveBy, RotateBy and Hash as the samples call
// them): tweens the transform each frame by "x", "y", "z" (RotateBy: in whole turns) over
// "time" after "delay", with easeInOutExpo or easeInOutBack, once or ping-pong.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
  Hashtable args;
  bool rotate;
  Vector3 from;
  float elapsed;

  public static Hashtable Hash(params object[] args)
  {
    var hash = new Hashtable();
    for (int i = 0; i < args.Length; i += 2)
    {
      hash[args[i]] = args[i + 1];
    }
    return hash;
  }

  public static void MoveBy(GameObject target, Hashtable args)
  {
    target.AddComponent<iTween>().args = args;
  }

  public static void RotateBy(GameObject target, Hashtable args)
  {
    var tween = target.AddComponent<iTween>();
    tween.args = args;
    tween.rotate = true;
  }

  float Arg(string key, float value)
  {
    return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : value;
  }

  void Start()
  {
    from = rotate ? transform.eulerAngles : transform.localPosition;
  }

  void Update()
  {
    elapsed += Time.deltaTime;
    float t = (elapsed - Arg("delay", 0f)) / Arg("time", 1f);
    if (t < 0f)
    {
      return;
    }
    t = (string)args["loopType"] == "pingPong" ? 1f - Math.Abs(t % 2f - 1f) : Math.Min(t, 1f);
    var amount = new Vector3(Arg("x", 0f), Arg("y", 0f), Arg("z", 0f)) * Ease(t);
    if (rotate)
    {
      transform.eulerAngles = from + amount * 360f;
    }
    else
    {
      transform.localPosition = from + amount;
    }
  }

  float Ease(float t)
  {
    switch ((string)args["easeType"])
    {
      case "easeInOutExpo":
        return t < 0.5f ? MathF.Pow(2f, 20f * t - 10f) / 2f : 1f - MathF.Pow(2f, 10f - 20f * t) / 2f;
      case "easeInOutBack":
        const float s = 1.70158f * 1.525f;
        float u = 2f * t;
        if (t < 0.5f)
        {
          return u * u * ((s + 1f) * u - s) / 2f;
        }
        u -= 2f;
        return u * u * ((s + 1f) * u + s) / 2f + 1f;
      default:
        return t;
    }
  }
}
