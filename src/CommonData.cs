/*
 * Holds a single static Login object that any code can read or replace.
 */
using UnityEngine;
using DataClass;

public class CommonData {
		
	public static Login LoginUserInfo = new Login();
}
