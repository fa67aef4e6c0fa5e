/*
 * Shows a player's name and score on a label, counting up frame by frame to each new total; Show
 * resets the score to zero.
 */
using UnityEngine;
using System.Collections;
using System.Text;

public class GameScoreItem : MonoBehaviour
{
	
	const string NameColor="[ffbbf5]";
	const string ScoreColor="[fcff00]";
	public UILabel myTxt;
	int _score;//積分(动态目标)
	string _id;//玩家ID
	string _name;//玩家名
	public int score{
		get{
			return _score;
		}
	}
	public string id{
		get{
			return _id;
		}
	}
	int totalScore;
	
	public void SetScore(int endScore){
		// An unfinished count jumps to its old target before the new one starts.
		if(_score!=totalScore){
			_score=totalScore;
		}
		totalScore=endScore;
		StopCoroutine("ScoreAnim");
		StartCoroutine("ScoreAnim",totalScore);
	}

	IEnumerator ScoreAnim(int endScore){
		while (true){
			// Within 2 of the target, or past it, snap and stop.
			if((endScore-_score)<=2){
				myTxt.text=PickText(_name, endScore);
				_score=endScore;
				break;
			}
			// A tenth of the gap per frame, rounded up: 0 to 100 goes 10, 19, 28.
			_score=Mathf.CeilToInt(Mathf.Lerp(_score,endScore,0.1f));
			myTxt.text=PickText(_name, _score);
			yield return null;
		}
	}

	public void Show(string name,string id){
		_name=name;
		_id=id;
		_score=0;
		myTxt.text=PickText(name, 0);
		gameObject.SetActive(true);
	}

	public void Hide(){
		gameObject.SetActive(false);
	}

	string PickText(string name,int score){
		StringBuilder sb = new StringBuilder();
		sb.Append(NameColor);
		sb.Append(name);
		sb.Append("[-] ");
		sb.Append(ScreenInfo.DeFen);
		sb.Append(": ");
		sb.Append(ScoreColor);
		sb.Append(score);
		sb.Append("[-]");
		return sb.ToString();
	}
}
