/*
 * Holds the last awakened instance in a static field, read through Instance.
 */
using UnityEngine;
using DataClass;

public class UIExtenPanel : MonoBehaviour {

	private static UIExtenPanel m_instance;

	public static UIExtenPanel Instance{
		get{
			return m_instance;
		}
	}

	void Awake()
	{
		m_instance = this;
	}
}
