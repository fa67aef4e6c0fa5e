/*
 * Shows system messages as a label scrolling right to left. While enabled it listens to
 * DataCenter.SC_SystemMessage; every message is passed to the tip canvas by status, and only
 * non-negative statuses scroll text.
 */
using UnityEngine;
using System.Collections;
using DataClass;

public class MsgPan : MonoBehaviour
{
    public UILabel myTxt;

    void OnEnable()
    {
        DataCenter.SC_SystemMessage += SystemMessageRecieve;
    }

    void OnDisable()
    {
        DataCenter.SC_SystemMessage -= SystemMessageRecieve;
    }

    void SystemMessageRecieve(SystemMessage data)
    {
        TipCanvas.instance.Show(data.status);

        if(data.status < 0)
        {
            return;
        }
        myTxt.text = data.msg;

        StopCoroutine("MsgCoroutine");
        StartCoroutine("MsgCoroutine");
    }

    IEnumerator MsgCoroutine()
    {
        myTxt.transform.localPosition = new Vector3(300f, 0f, 0f);
        myTxt.gameObject.SetActive(true);

        while(true)
        {
            myTxt.transform.localPosition += new Vector3(-100f * Time.deltaTime, 0f, 0f);

            // Ends once x falls below -300 minus the width: a 200-wide label starting at 300 and
            // moving 100 per second stops below -500, after about 8 seconds.
            if(myTxt.transform.localPosition.x + myTxt.width < -300f)
            {
                break;
            }

            yield return null;
        }

        yield return new WaitForSeconds(0.4f);

        myTxt.gameObject.SetActive(false);
    }
}
