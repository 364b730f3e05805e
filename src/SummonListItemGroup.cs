public class SummonListItemGroup : BaseContentItem {

	public SummonListItem[] itemList;

	// One row of five cards; a null entry hides its card.
	public override void OnSetItemData(int index, object obj)
	{
		base.OnSetItemData(index, obj);
		MyPetInfoData[] pets = ((PetInfoGroup)obj).petInfoArr;
		for(int i = 0; i < itemList.Length; i++)
		{
			itemList[i].gameObject.SetActive(pets[i] != null);
			if(pets[i] != null) itemList[i].setData(pets[i]);
		}
	}
}
