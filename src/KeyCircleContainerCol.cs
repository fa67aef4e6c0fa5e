/*
 * Holds a direction, a check flag and inspector-set key icons; its methods are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class KeyCircleContainerCol : MonoBehaviour 
{
    [HideInInspector]
    public bool m_isCheck = true;
	public ContainerDir m_containerDir;
    public List<KeyIcon> m_list;
	// Use this for initialization
	void Start () 
	{
		
	}
	void FixUpdate()
	{
		
	}
}
