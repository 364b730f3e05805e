using UnityEngine;
using System.Collections.Generic;

// Fills a list under a CustomScrollView: one row per data entry, made at once from the row template
// and bound with OnSetItemData; rows get OnStopedList when scrolling stops.
public class ScrollViewContent : MonoBehaviour {

	public CustomScrollView scrollView;
	public BaseContentItem itemPrefab;
	public float itemHeight = 100f;

	List<BaseContentItem> items = new List<BaseContentItem>();
	List<object> datas = new List<object>();

	void Start()
	{
		scrollView.onDragFinished += OnStopedList;
	}

	public void setData(List<object> datas_p)
	{
		datas = datas_p;
		scrollView.stopScroll();
		itemPrefab.gameObject.SetActive(false);
		for(int i = 0; i < items.Count || i < datas.Count; i++)
		{
			if(i == items.Count)
			{
				items.Add(Instantiate(itemPrefab) as BaseContentItem);
				items[i].transform.parent = transform;
				items[i].transform.localPosition = new Vector3(0f, -itemHeight * i, 0f);
			}
			items[i].gameObject.SetActive(i < datas.Count);
			if(i < datas.Count) items[i].OnSetItemData(i, datas[i]);
		}
		OnStopedList();
	}

	public int GetDataLength()
	{
		return datas.Count;
	}

	public BaseContentItem GetItem(int dataIndex_p)
	{
		return items[dataIndex_p];
	}

	void OnStopedList()
	{
		for(int i = 0; i < datas.Count; i++) items[i].OnStopedList();
	}
}
