/*
 * Plays a random hit sound on every collision with an Obstacles-tagged collider, but spawns the
 * effect prefab only on the first such hit, because hit then stays true.
 */
using UnityEngine;

public class BallHitEffect : MonoBehaviour 
{
  
  public GameObject effect;
  public bool hit;
  
  AudioSource audioSource;
  public AudioClip[] hitSound;


	// Use this for initialization
	void Start () 
  {
    audioSource = GetComponent<AudioSource>();
	}
	
	void OnCollisionEnter(Collision other)
	{
    if (other.collider.tag == "Obstacles" && !hit)
    {
      hit = true;
      Instantiate(effect, transform.position, Quaternion.identity);
    }
    
    if (other.collider.tag == "Obstacles")
    {
      audioSource.clip = hitSound[Random.Range(0, hitSound.Length)];
      audioSource.Play();
    }
	}
}
