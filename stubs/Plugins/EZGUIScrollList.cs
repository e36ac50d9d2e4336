// Stand-in for the EZ GUI plug-in: the scroll list and its items, which snap at once with no scrolling motion.
using System.Collections.Generic;
using UnityEngine;

public delegate void ItemSnappedDelegate(IUIListObject item);

public interface IUIListObject
{
	int Index { get; }
	string name { get; }
}

public class UIListItemContainer : AutoSpriteControlBase, IUIListObject
{
	public int Index { get; set; }

	protected override void OnClick()
	{
		foreach (UIScrollList list in FindObjectsOfType(typeof(UIScrollList)))
		{
			if (System.Array.IndexOf(list.sceneItems, gameObject) >= 0)
			{
				list.ScrollToItem(this, 0f);
			}
		}
	}
}

public class UIScrollList : MonoBehaviour
{
	public GameObject[] sceneItems = new GameObject[0];

	ItemSnappedDelegate itemSnapped;

	public IUIListObject SnappedItem { get; private set; }
	public IUIListObject SelectedItem { get; private set; }

	// The items of the non-null scene items, each Index set to its position.
	List<UIListItemContainer> Items()
	{
		List<UIListItemContainer> items = new List<UIListItemContainer>();
		foreach (GameObject sceneItem in sceneItems)
		{
			UIListItemContainer item = sceneItem != null ? sceneItem.GetComponent<UIListItemContainer>() : null;
			if (item != null)
			{
				item.Index = items.Count;
				items.Add(item);
			}
		}
		return items;
	}

	public IUIListObject GetItem(int index)
	{
		List<UIListItemContainer> items = Items();
		return index >= 0 && index < items.Count ? items[index] : null;
	}

	public void SetSelectedItem(int index)
	{
		IUIListObject item = GetItem(index);
		if (item != null)
		{
			SelectedItem = item;
		}
	}

	public void AddItemSnappedDelegate(ItemSnappedDelegate del)
	{
		itemSnapped += del;
	}

	public void ScrollToItem(int index, float scrollTime)
	{
		ScrollToItem(GetItem(index), scrollTime);
	}

	public void ScrollToItem(IUIListObject item, float scrollTime)
	{
		if (item == null)
		{
			return;
		}
		Items();
		SnappedItem = item;
		if (itemSnapped != null)
		{
			itemSnapped(item);
		}
	}

	// pos from 0 (first item) to 1 (last item): snaps to the nearest item.
	public void ScrollListTo(float pos)
	{
		int count = Items().Count;
		ScrollToItem(Mathf.FloorToInt(Mathf.Clamp(pos, 0f, 1f) * (count - 1) + 0.5f), 0f);
	}
}
