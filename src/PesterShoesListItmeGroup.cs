/*
 * Fills one list row that holds several PesterShoesListItem cells from a GameUserGroup. Each cell
 * is matched to the user at the same index and is hidden when that slot is null. Photos are
 * requested once the list stops.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PesterShoesListItmeGroup : BaseContentItem
{
    public PesterShoesListItem[] itemList;

    private GameUserGroup gug;

    public override void OnSetItemData(int index, object obj)
    {
        base.OnSetItemData(index, obj);
        gug = (GameUserGroup)obj;

        // gameUserArr must have at least as many entries as itemList. A shorter array throws
        // IndexOutOfRangeException.
        for (int i = 0; i < itemList.Length; i++)
        {
            if (gug.gameUserArr[i] != null)
            {
                itemList[i].isActive = true;
                itemList[i].setData(gug.gameUserArr[i]);
            }
            else
            {
                itemList[i].isActive = false;
            }
        }
    }

    public override void OnStopedList()
    {
        base.OnStopedList();
        StartCoroutine(showPhoto());

        // This loop calls showPhoto on every active cell in the same frame the coroutine above
        // started.
        foreach (var item in itemList)
        {
            if (item.isActive)
            {
                item.showPhoto();
            }
        }
    }

    /// <summary>
    /// Spreads showPhoto calls across frames, yielding once after each cell, whether that cell is
    /// active or not.
    /// </summary>
    IEnumerator showPhoto()
    {
        foreach (var item in itemList)
        {
            if (item.isActive)
            {
                item.showPhoto();
            }

            yield return null;
        }
    }
}
