/*
 * Places one spine animation per pet in an 8 by 8 grid under this object and returns the UV
 * rectangle for that pet's cell. A pet's cell comes from its position in ResourceManager's pet
 * list. Init must run first, because it sets the static instance and creates the dictionary that
 * LoadPetTexture adds to.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

public class PetRenderManager : MonoBehaviour {

	public static PetRenderManager instance;

	Dictionary<string, PetRenderObject> petListDic;
	ArrayList petList;
	int addCnt;


	//set variables

	int MAX_ANIM_OBJ = 64;
	static float MAX_CELL_V = 8;
	static float MAX_CELL_H = 8;
	static float texture_size = 4;

	/// <summary>
	/// With a texture size of 4 and 8 cells per side, each cell is 0.5 units. The origins put cell
	/// 0 at x -1.75, the centre of the first column, and at y -1.95.
	/// </summary>
	static float CELL_H = texture_size/MAX_CELL_V;
	static float CELL_W = texture_size/MAX_CELL_H;

	static float ori_xx = -(texture_size/2)+CELL_W/2;
	static float ori_yy = -(texture_size/2)+0.05f;

	static float pos_offset_x = 1/MAX_CELL_V;
	static float pos_offset_y = 0.1f;



	/// <summary>
	/// For order 10 the cell is column 2, row 1, so the rect starts at (0.25, 0.125) and is 0.125
	/// wide and 0.1 high.
	/// </summary>
	public Rect GetPetTextureRect( string petID ) {
		int _orderNum = LoadPetTexture(petID);
		return new Rect((_orderNum%MAX_CELL_V) * pos_offset_x, ((int)(_orderNum / MAX_CELL_H))*pos_offset_x, pos_offset_x, pos_offset_y);
	}


	public int LoadPetTexture(string petID) {
		if(IsLoadedPet(petID)) {
			// The slot is addedOrder modulo 64, the cells of the 8x8 grid, so two pets whose orders
			// differ by 64 share one cell.
			return petListDic[petID].addedOrder%MAX_ANIM_OBJ;
		}

		PetRenderObject newPet = new PetRenderObject();
		int _cnt = 0;
		// The order is the pet's index while enumerating petInfoDataList.Values, so it follows
		// that collection's order.
		foreach (PetInfoData _pid in ResourceManager.instance.petInfoDataList.Values) {
			if(petID == _pid.ID) {
				newPet.addedOrder = _cnt;
				break;
			}
			_cnt++;
		}
		

		PetAnimation _newPetAnim = ResourceManager.GetPetAnimation(petID);
		_newPetAnim.transform.parent = this.transform;
		_newPetAnim.skelAni.renderer.sortingOrder = 1;
		_newPetAnim.skelAni.renderer.material.renderQueue = 3000;
		_newPetAnim.skelAni.gameObject.layer = 27;

		_newPetAnim.transform.localScale = new Vector3(0.16f,0.16f,0.16f);
		// Order 10 lands at x -1.75 + 2*0.5 = -0.75 and y -1.95 + 1*0.5 = -1.45.
		float _xx = ori_xx + ((newPet.addedOrder%MAX_ANIM_OBJ)%MAX_CELL_V) * CELL_W;
		float _yy = ori_yy + ((int)((newPet.addedOrder%MAX_ANIM_OBJ) / MAX_CELL_H)) * CELL_H;
		_newPetAnim.transform.localPosition = new Vector3(_xx, _yy, 0);
		newPet.petAnim = _newPetAnim;

		petListDic.Add(petID, newPet);

		addCnt++;

		return newPet.addedOrder%MAX_ANIM_OBJ;


	}

	
	public bool IsLoadedPet(string petID) {
		if(petListDic != null &&petListDic.ContainsKey(petID))
			return true;
		return false;
	}


	public void Init () {
		instance = this;
		petListDic = new Dictionary<string, PetRenderObject>();
	}
}
