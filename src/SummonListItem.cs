/*
 * setData stores the pet and fills the card's name, level and texture region from the pet's data.
 * The other members toggle the selection mark and the texture, or return the stored pet or the
 * texture object.
 */
using UnityEngine;

// Pet card: the pet's cell of PetRenderManager's sheet, name and level.
public class SummonListItem : MonoBehaviour {

	public UITexture texture;
	public UILabel petName;
	public UILabel lblLevel;
	public GameObject sprLevel;
	public GameObject sprSelected;
	public GameObject colliderObj;

	MyPetInfoData myPetInfo;

	public void setData(MyPetInfoData petInfo_p)
	{
		myPetInfo = petInfo_p;
		petName.text = petInfo_p.pid.NAME;
		lblLevel.text = petInfo_p.GetLevelText();
		texture.uvRect = PetRenderManager.instance.GetPetTextureRect(petInfo_p.pid.ID);
	}

	public MyPetInfoData GetMyPetInfo()
	{
		return myPetInfo;
	}

	public void SetSelected(bool selected_p)
	{
		sprSelected.SetActive(selected_p);
	}

	public void SetTextureActive(bool active_p)
	{
		texture.gameObject.SetActive(active_p);
	}

	public GameObject GetTextureGameObject()
	{
		return texture.gameObject;
	}
}
