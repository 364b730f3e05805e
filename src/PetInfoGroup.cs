/// <summary>
/// Wraps an array of owned pets' MyPetInfoData entries, with no logic.
/// </summary>
public class PetInfoGroup {
	public MyPetInfoData[] petInfoArr;
}
