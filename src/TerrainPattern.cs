using UnityEngine;

/// <summary>
/// One piece of a pattern stage, placed by Stage from linkerStart to the previous piece's linkerEnd.
/// </summary>
public class TerrainPattern : MonoBehaviour
{
	public GameObject linkerStart;
	public GameObject linkerEnd;

	/// <summary>
	/// The colliders are children and move with the piece, so nothing is rebuilt here.
	/// </summary>
	public void RedrawTerrain()
	{
	}
}
