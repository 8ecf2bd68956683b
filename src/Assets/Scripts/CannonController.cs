/*
 * Fires a ball copy at the cannon on a left-click frame while started, unpaused and with balls
 * left, spending one; AddExtraBalls also tallies the extras.
 */
using UnityEngine;

public class CannonController : MonoBehaviour 
{

  public GameObject ball;
  public bool start;
  public bool pause;
  public int noOfBalls;
  public int noOfExtraballs;

	// Update is called once per frame
	void Update () 
  {
    if (start && !pause && noOfBalls > 0 && Input.GetMouseButtonDown(0))
    {
      Instantiate(ball, transform.position, Quaternion.identity);
      noOfBalls--;
    }
  }

  public void AddExtraBalls(int extraBalls)
  {
    noOfExtraballs += extraBalls;
    noOfBalls += extraBalls;
  }

  public void AddBalls(int balls)
  {
    noOfBalls += balls;
  }
}
