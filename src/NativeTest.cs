using UnityEngine;
using System.Collections;

public class NativeTest : MonoBehaviour {

	public UILabel myLabel;
	public UILabel myLabel2;

	public UILabel myLabel3;

	public UIInput myInput;

	// Use this for initialization
	void Start () {
	}

	void OnEnable()
	{
		Interactive.instance.BoardKeyDown += BoardHandler;
	}

	void OnDisable()
	{
		Interactive.instance.BoardKeyDown -= BoardHandler;
	}
	
	private void BoardHandler(Interactive.KeyType type)
	{
		
		if (type == Interactive.KeyType.Enter)
		{
			myLabel.text = Application.persistentDataPath;
			myLabel2.text = Application.dataPath;
		}
		else if (type == Interactive.KeyType.Right) {

		}
		else if (type == Interactive.KeyType.Left)
		{
			StartCoroutine("LoadSong");
		}
	}
	
	public void LoadAccountHandler(string QRCode)
	{
		myLabel.text = QRCode;
	}

	/// <summary>
	/// Saves the downloaded bytes under a fixed name, then marks the label; a failed download
	/// saves nothing.
	/// </summary>
	IEnumerator LoadSong()
	{
		WWW www = new WWW ("http://media-cdn.example/20150409143109/song.mp3");

		yield return www;

		if (www.error == null)
		{
			FileTool.instance.SaveSone ("aaa", www.bytes);

			myLabel3.text = "down";
		}
	}
}
