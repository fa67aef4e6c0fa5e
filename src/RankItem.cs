/*
 * Holds the photo sprite and the name, level and score labels of one ranking row.
 */
using UnityEngine;

public class RankItem : MonoBehaviour {

    public UISprite myPhoto;

    public UILabel myNameTxt;

    public UILabel myLevelTxt;

    public UILabel myScoreTxt;

    public void SetData() {



    }
}
