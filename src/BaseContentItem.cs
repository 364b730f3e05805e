/*
 * Base list cell: OnSetItemData records the row index, which starts at -1.
 */
using UnityEngine;

public class BaseContentItem : MonoBehaviour
{
	public	int		itemIndex = -1;
	
	public virtual void OnStopedList()
	{
	}

	public virtual void OnSetItemData(int index, object obj)
	{
		itemIndex = index;
	}
}
