/*
 * Flips the attached 2D collider's trigger flag twice at start, leaving its value unchanged.
 */
using UnityEngine;

public class ColliderRefresher : MonoBehaviour {
	
	// Use this for initialization
	public void Start () {
		GetComponent<Collider2D>().isTrigger = !GetComponent<Collider2D>().isTrigger;
		GetComponent<Collider2D>().isTrigger = !GetComponent<Collider2D>().isTrigger;
	}
	

}
