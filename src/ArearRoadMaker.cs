using UnityEngine;

/// <summary>
/// The road through the slots of the shown area.
/// </summary>
public class ArearRoadMaker : MonoBehaviour
{
	public UISprite sprRoad;

	public void addRoad()
	{
		sprRoad.spriteName = "img_road_area" + (GAME_DATA.nCurrentAreaInWorldMap + 1);
	}
}
