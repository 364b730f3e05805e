/*
 * Holds inspector data for a group of stars (a path of positions, the star list, a base score and
 * a star reference) with no behavior of its own.
 */
using UnityEngine;
using System.Collections.Generic;

public class StarManager : MonoBehaviour 
{	
	public List<Vector3> path = new List<Vector3>();
	public List<Item_Star> stars = new List<Item_Star>();
	public int baseScore = 1;
	
	public Item_Star star;
}
