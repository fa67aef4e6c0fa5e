/*
 * On each enable, moves this object back to a fixed local position stored in Awake and calls
 * SelectGirlMode on the serialized selector.
 */
using UnityEngine;

public class ModleContorl : MonoBehaviour
{
    [SerializeField]
    private SelectSexModle m_selectSexModle;

    private Vector3 m_position;





    private void Awake()
	{
        m_position = new Vector3(0.9f, -1.5f, 0.5f);
	}
	
    private void OnEnable()
	{
        this.transform.localPosition = m_position;
        m_selectSexModle.SelectGirlMode();
	}
	
}
