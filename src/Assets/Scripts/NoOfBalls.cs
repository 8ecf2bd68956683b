/*
 * Holds one ball count; each level prefab carries one.
 */
using UnityEngine;

public class NoOfBalls : MonoBehaviour 
{
  public int noOfBalls;
}
