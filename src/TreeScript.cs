/*
 * Plays this object's Animation after a random 0.01–1.5 second delay, so instances start at
 * staggered times.
 */
using UnityEngine;
using System.Collections;

public class TreeScript : MonoBehaviour 
{
	public GameObject treeTop;

	public int treeAreaNumber;

	void Start () 
	{
		StartCoroutine (StartAnimWithDelay ());
    }

	IEnumerator StartAnimWithDelay ()
	{
		yield return new WaitForSeconds (Random.Range (0.01f, 1.5f));

		gameObject.GetComponent<Animation> ().Play ();
    }
}
