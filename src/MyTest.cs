/*
 * Two seconds after Start, spawns one copy of the effect prefab as a child, at zero local position
 * and unit scale.
 */
using UnityEngine;
using System.Collections;
using DataClass;

public class MyTest : MonoBehaviour {

	public GameObject m_effectPerfab;

	void Start () {
		StartCoroutine (CreateEffect (2f));
	}

	IEnumerator CreateEffect(float _time)
	{
		yield return new WaitForSeconds (_time);

		GameObject _effect = Instantiate (m_effectPerfab) as GameObject;
		_effect.transform.SetParent (this.transform);
		_effect.transform.localPosition = Vector3.zero;
		_effect.transform.localScale = Vector3.one;
	}
}
