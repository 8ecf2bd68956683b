// Stand-in for EZ Camera Shake's CameraShaker, on the main camera: ShakeOnce moves the camera
// about its rest position, fading in and out, and then rests it.
using UnityEngine;

namespace EZCameraShake
{
  public class CameraShaker : MonoBehaviour
  {
    public static CameraShaker Instance;

    Vector3 rest;
    float magnitude, roughness, fadeInTime, fadeOutTime, elapsed;
    bool shaking;

    void Awake()
    {
      Instance = this;
    }

    public void ShakeOnce(float magnitude, float roughness, float fadeInTime, float fadeOutTime)
    {
      if (!shaking)
      {
        rest = transform.localPosition;
      }
      // A new call replaces the running shake; EZ Camera Shake adds shakes together.
      this.magnitude = magnitude;
      this.roughness = roughness;
      this.fadeInTime = fadeInTime;
      this.fadeOutTime = fadeOutTime;
      elapsed = 0f;
      shaking = true;
    }

    void Update()
    {
      if (!shaking)
      {
        return;
      }
      elapsed += Time.deltaTime;
      float strength = elapsed < fadeInTime ? elapsed / fadeInTime : 1f - (elapsed - fadeInTime) / fadeOutTime;
      shaking = strength > 0f;
      float phase = elapsed * roughness * 10f;
      var offset = new Vector3(System.MathF.Sin(phase), System.MathF.Cos(phase * 1.3f), 0f) * (magnitude * 0.1f * strength);
      transform.localPosition = shaking ? rest + offset : rest;
    }
  }
}
