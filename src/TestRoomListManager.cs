/*
 * Fills a row of label slots so that the current entry sits in the centre slot with its neighbours
 * around it. Item wraps one label that is cleared or set. The manager first clears every slot,
 * then SetRoomListPanel places entries from m_datas for page m_num. Onclick_Next advances m_num,
 * wraps it back to 1 after the last entry, and redraws through ClickEvent.
 */
using UnityEngine;

public class Item : MonoBehaviour
{
	//房间列表项
	[SerializeField] private UILabel m_value;

	public void ResetData()
	{
		m_value.text = string.Empty;
	}

	public void SetData(string _data)
	{
		m_value.text = _data;
	}
}

public class TestRoomListManager : MonoBehaviour
{
    //房间序列布局
    [SerializeField] private UIGrid m_grid;

	/// <summary>
	/// Slots run left to right, and SetRoomListPanel writes indices from 0 up to divLength + 3, so
	/// with _length 7 it can reach all of slots 0–6.
	/// </summary>
	[SerializeField] private Item[] m_roomItems = new Item[7];

	//设置歌曲数据（测试）
	private string[] m_datas = new string[]{"1","2","3","4"};

    //页码 从1开始
    private int m_num = 1;

	private static TestRoomListManager m_instance;

	/// <summary>
	/// Set in Awake, so it is null until a manager has awoken and points to the last one to awake.
	/// </summary>
	public static TestRoomListManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
	}

    // Use this for initialization
    void Start()
    {
        //搜索歌曲面板
        InitRoomListPanel();
		Caching.CleanCache ();
		// Draws page 3 without changing m_num, so the first Onclick_Next shows page 2.
		SetRoomListPanel (3, 7);
    }
    void ClickEvent()
    {
        //搜索歌曲面板
        InitRoomListPanel();
        SetRoomListPanel(m_num, 7);
    }

    public void Onclick_Next()
    {

        Debug.Log("Onclick_Next");
        // With four entries, m_num cycles 1, 2, 3, 4, 1.
        if (m_num < m_datas.Length)
        {
            m_num++;
            ClickEvent();
        }
        else
        {
            //显示第一个推荐
            m_num = 1;
            ClickEvent();
        }
    }
    #region ________房间列表________
    /// <summary>
    /// 初始化房间列表面板
    /// </summary>
    private void InitRoomListPanel()
    {
        // Clearing first matters because most branches fill only some slots; with four entries and
        // page 1, slots 0–2 would otherwise keep their old labels.
        for (int i = 0; i < m_roomItems.Length; i++)
        {
            m_roomItems[i].ResetData();
        }
    }
    /// <summary>
    /// 设置房间列表面板  需传入当前页和每页长度
    /// </summary>
    private void SetRoomListPanel(int _idx, int _length)
    {
        // Centre slot index, where entry _idx is shown: 7 / 2 gives 3.
        int divLength = _length / 2;

        //特殊情况1 歌曲长度小于中间界面的长度
        if (m_datas.Length < _length)
        {
            //1  1或者第一个两种情况在开始显示时是一样的
            if (_idx == 1)
            {
                // With five entries, page 1 gives slots 3–6 the entries 1–4 and slot 0 the entry
                // 5.
                if (m_datas.Length > 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[divLength + i].SetData(m_datas[i]);
                    }
                    for (int i = 0; i < m_datas.Length - 4; i++)
                    {
                        m_roomItems[i].SetData(m_datas[4 + i]);
                    }
                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[divLength + i].SetData(m_datas[i]);
                    }
                }
            }
            //2  当该值为长度值的时候就跟特殊情况一一样了
            else if (_idx == m_datas.Length)
            {
                // On the last page, slots 0–3 take the last four entries and earlier ones fill
                // backwards from the right end; with five entries, slots 0–3 get 2–5 and slot 6
                // gets 1.
                if (m_datas.Length > 4)
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[i].SetData(m_datas[m_datas.Length - 4 + i]);
                    }
                    for (int i = 0; i < m_datas.Length - 4; i++)
                    {
                        m_roomItems[m_roomItems.Length - i - 1].SetData(m_datas[m_datas.Length - 4 - i - 1]);
                    }

                }
                else
                {
                    for (int i = 0; i < 4; i++)
                    {
                        m_roomItems[i].SetData(m_datas[i]);
                    }
                }
            }
            //3 一般情况
            else
            {
                // With four entries and _idx 3, slots 1–4 get 1, 2, 3 and 4.
                for (int i = 0; i <= m_datas.Length - _idx; i++)
                {
                    m_roomItems[divLength + i].SetData(m_datas[_idx + i - 1]);
                }
                for (int i = 1; i <= _idx - 1; i++)
                {
                    m_roomItems[divLength - i].SetData(m_datas[_idx - i - 1]);
                }
            }
        }
        //特殊情况2 歌曲长度大于列表长度
        else
        {
            //向后添加数据
            for (int i = 0; i < 4; i++)
            {
                // Positions past the end wrap to the start; with 8 entries and _idx 7, slots 3–6
                // get 7, 8, 1 and 2.
                int idx = _idx + i;
                if (idx > m_datas.Length)
                {
                    m_roomItems[divLength + i].SetData(m_datas[idx - m_datas.Length - 1]);
                }
                else
                {
                    m_roomItems[divLength + i].SetData(m_datas[idx - 1]);
                }
            }
            //向前添加数据
            for (int i = 1; i < 4; i++)
            {
                // idx 0 maps to the last entry and negatives count back from it; with 8 entries
                // and _idx 1, slots 2, 1 and 0 get 8, 7 and 6.
                int idx = _idx - i;
                if (idx >= 0)
                {
                    if (idx == 0)
                    {
                        m_roomItems[divLength - i].SetData(m_datas[m_datas.Length - 1]);
                    }
                    else
                    {
                        m_roomItems[divLength - i].SetData(m_datas[idx - 1]);
                    }

                }
                else
                {
                    m_roomItems[divLength - i].SetData(m_datas[m_datas.Length + idx - 1]);
                }
            }
        }
    }
    #endregion
}
