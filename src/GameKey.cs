/*
 * Spawns and pools key icons on a song timeline and relays each icon's judged result to
 * subscribers of KeyIconResult. GameBegin copies the icon data, then KeyIconTick, called each
 * frame with elapsed seconds, turns every due entry into a shown icon taken from the pool or newly
 * created. BlanketDown passes key presses to the live icons. Icons report their results and their
 * end of life through callbacks set in CreatKeyIcon, and the end-of-life callback returns them to
 * the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameKey : MonoBehaviour
{
	public Transform myKeyIconParent;
	public GameObject myKeyIconPre;

	public System.Action<KeyIconData.ResultType> KeyIconResult;

	private List<KeyIconData> allKeyIconDatas;
	/// <summary>
	/// Idle icons ready for reuse, while allKeyIcon holds the ones currently shown.
	/// </summary>
	private Queue<KeyIcon> allKeyIconQueue;
	private List<KeyIcon> allKeyIcon;
    [HideInInspector]
    public int m_upNum = 0;
    [HideInInspector]
    public int m_downNum = 0;
    [HideInInspector]
    public int m_leftNum = 0;
    [HideInInspector]
    public int m_rightNum = 0;
	
	void Start () {
		int i = 0;
		allKeyIcon = new List<KeyIcon> ();
		allKeyIconQueue = new Queue<KeyIcon> ();
		// Pre-creates ten icons so the first notes can reuse them without instantiating.
		for (; i < 10; i++) {
			allKeyIconQueue.Enqueue (CreatKeyIcon ());
		}
	}

	/// <summary>
	/// Copies the list so the removals in KeyIconTick leave the caller's list untouched.
	/// </summary>
	public void GameBegin (List<KeyIconData> datas) {
		allKeyIconDatas = new List<KeyIconData> ();
		for (int i = 0, max = datas.Count; i < max; i++) {
			allKeyIconDatas.Add (datas[i]);
		}
	}

	/// <summary>
	/// The press goes to clickable icons in spawn order. The first one whose Enter returns true
	/// takes it, and no later icon sees it.
	/// </summary>
	public void BlanketDown (Interactive.KeyType keyType)
    {
        bool isCheck;
        for (int i = 0, max = allKeyIcon.Count; i < max; i++) {
            if (allKeyIcon[i].m_isCanClick)
            {
                isCheck = allKeyIcon[i].Enter(keyType);
                if (isCheck)
                {
                    break;
                }
            }
		}
	}

	public void KeyIconTick (float passedTime) {

        KeyIcon keyIcon;
        KeyIconData keyIconData;
        for (int i = 0, max = allKeyIconDatas.Count; i < max; i++) {
            keyIconData = allKeyIconDatas[i];
			// beginTime is in milliseconds. When an entry is due it is removed, and i and max step
			// back so the next entry, now at index i, is not skipped.
			if (passedTime >= keyIconData.beginTime*0.001f) {
                allKeyIconDatas.RemoveAt(i);
                max--;
                i--;
				if (allKeyIconQueue.Count > 0) {
					keyIcon = allKeyIconQueue.Dequeue ();
				} else {
					keyIcon = CreatKeyIcon ();
				}
				keyIcon.Show (keyIconData.type, keyIconData.beginTime*0.001f);
				allKeyIcon.Add (keyIcon);
			}
		}
	}

	void KeyIconResultStateHandler (KeyIconData.ResultType resultType) {
		if (KeyIconResult != null) {
			KeyIconResult.Invoke (resultType);
		}
	}

	/// <summary>
	/// Called by an icon when it finishes, moving it from the live list back into the pool.
	/// </summary>
	void KeyIconLifeOver (KeyIcon keyIcon) {
		allKeyIcon.Remove (keyIcon);
		allKeyIconQueue.Enqueue (keyIcon);
	}
	
	KeyIcon CreatKeyIcon () {
		KeyIcon keyIcon = (Instantiate (myKeyIconPre) as GameObject).GetComponent<KeyIcon> ();
		keyIcon.transform.parent = myKeyIconParent;
		keyIcon.transform.localPosition = Vector3.zero;
		keyIcon.transform.localEulerAngles = Vector3.zero;
		keyIcon.transform.localScale = Vector3.one;
		keyIcon.Init (KeyIconResultStateHandler,KeyIconLifeOver);
		return keyIcon;
	}
}
