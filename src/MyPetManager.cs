using System.Collections.Generic;

// The player's pets by unique id, built from GAME_DATA.C_PetDatas.
public class MyPetManager {

	public Dictionary<string, MyPetInfoData> myPetDic = new Dictionary<string, MyPetInfoData>();

	public MyPetManager(Dictionary<string, string> petDatas_p)
	{
		foreach(KeyValuePair<string, string> pet in petDatas_p) myPetDic[pet.Key] = new MyPetInfoData(pet.Key, pet.Value);
	}

	public MyPetInfoData GetPetData(string uniqueID_p)
	{
		MyPetInfoData pet;
		myPetDic.TryGetValue(uniqueID_p, out pet);
		return pet;
	}

	// null while no pet is taken into play
	public MyPetInfoData GetSelectedPet()
	{
		return GAME_DATA.selectedPetSlotID == null ? null : GetPetData(GAME_DATA.selectedPetSlotID);
	}
}
