/*
 * Keeps a fixed pool of room entries under a grid, fills the first entries from a room list and
 * hides the rest, then moves keyboard focus among the shown entries. FocusIn focuses the top or
 * bottom entry and subscribes to key presses. Up and Down move focus, and Enter reports the
 * focused entry's creator name and id. Pressing Right, or moving past either end, raises FocusOut
 * and unsubscribes through Clear.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using DataClass;

public class RoomList : MonoBehaviour
{
	public GameObject myRoomItemPre;
	public UIGrid myRoomGrid;
	/// <summary>
	/// 参数为0代表向右切换，为1代表向上切换
	/// </summary>
	public System.Action<int> FocusOut;

	public System.Action<string, string> Enter;

	int roomNum;

	List<RoomItem> allRooms = new List<RoomItem>();

	int index = -1;

	void Awake()
	{
		RoomItem myRoomItem;
		// The pool size is fixed here, so Show expects at most roomListPageSize rooms.
		for (int i = 0; i < GameVO.configInfo.roomListPageSize; i++)
		{
			myRoomItem = (Instantiate(myRoomItemPre) as GameObject).GetComponent<RoomItem>();
			myRoomItem.transform.parent = myRoomGrid.transform;
			myRoomItem.transform.localPosition = Vector3.zero;
			myRoomItem.transform.localScale = Vector3.one;
			myRoomItem.gameObject.SetActive(false);
			allRooms.Add(myRoomItem);
		}
	}

	public void Show(System.Collections.Generic.List<RoomInfo> allRoomData)
	{
		// roomNum ends equal to the list length, which bounds focus movement.
		roomNum = 0;
		RoomItem myRoomItem;
		for (int i = 0, max = allRoomData.Count; i < max; i++)
		{
			myRoomItem = allRooms[i];
			myRoomItem.Show();
			myRoomItem.SetData(allRoomData[i]);
			roomNum++;
		}
		for (int i = allRoomData.Count, max = allRooms.Count; i < max; i++)
		{
			myRoomItem = allRooms[i];
			myRoomItem.Hide();
		}
		myRoomGrid.Reposition();
	}

	public void FocusIn(bool isUp)
	{
		var tempRoomItem = isUp ? allRooms[0] : allRooms[roomNum - 1];
		index = isUp ? 0 : roomNum - 1;
		tempRoomItem.FocusIn();
		AddEvent();
	}

	public void AddEvent()
	{
		Interactive.instance.BoardKeyDown += BoardKeyDown;
	}

	void BoardKeyDown(Interactive.KeyType keyType)
	{
		if (keyType == Interactive.KeyType.Enter)
		{
			if (Enter != null)
			{
				Enter(allRooms[index].createrName, allRooms[index].id);
			}
			// Only unsubscribes here, so index and the focused entry stay set until Clear runs.
			Interactive.instance.BoardKeyDown -= BoardKeyDown;
		}
		else if (index <= 0 && keyType == Interactive.KeyType.Up)
		{
			if (FocusOut != null)
			{
				FocusOut(1);
			}
			Clear();
		}
		else if (index >= roomNum - 1 && keyType == Interactive.KeyType.Down)
		{
			if (FocusOut != null)
			{
				// 2 signals leaving past the bottom entry.
				FocusOut(2);
			}
			Clear();
		}
		else if (keyType == Interactive.KeyType.Right)
		{
			if (FocusOut != null)
			{
				FocusOut(0);
			}
			Clear();
		}
		else if (keyType == Interactive.KeyType.Up)
		{
			// Reached only when index is above 0, because Up at index 0 or below is handled
			// earlier.
			allRooms[index].FocusOut();
			allRooms[index - 1].FocusIn();
			index--;
		}
		else if (keyType == Interactive.KeyType.Down)
		{
			allRooms[index].FocusOut();
			allRooms[index + 1].FocusIn();
			index++;
		}
	}

	public void Clear()
	{
		Interactive.instance.BoardKeyDown -= BoardKeyDown;
		// index is -1 when nothing is focused, so there is no entry to unfocus.
		if (index > -1)
		{
			allRooms[index].FocusOut();
		}
		index = -1;
	}
}
