/*
 * Keeps a tagged background-music object alive across scene loads, destroying the second one
 * found.
 */
using UnityEngine;

public class BGMusic : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
  {
    DontDestroyOnLoad(gameObject);
    
    GameObject[] bgMusics = GameObject.FindGameObjectsWithTag("BGMusic");
    
    if (bgMusics.Length > 1)
    {
      Destroy(bgMusics[1]);
    }
	}
}
