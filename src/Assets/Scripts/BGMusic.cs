using UnityEngine;

public class BGMusic : MonoBehaviour 
{

	// Use this for initialization
	void Start () 
  {
    DontDestroyOnLoad(gameObject);
    
    GameObject[] BG = GameObject.FindGameObjectsWithTag("BGMusic");
    
    if (BG.Length > 1)
    {
      Destroy(BG[1]);
    }
	}
}
