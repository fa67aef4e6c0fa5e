/*
 * Animates a ring sprite's scale. The original sprite name, captured in Start, is restored on
 * disable or by ResetSprite.
 */
using UnityEngine;
using System.Collections;

public class KeyCircleContorl : MonoBehaviour 
{
	public int m_dir;
    private UISprite m_sprit;
    private string m_originSpriteName;
    [HideInInspector]
    public float m_time;
	// Use this for initialization
	void Start () 
	{
        m_sprit = gameObject.GetComponent<UISprite>();
        m_originSpriteName = m_sprit.spriteName;
	}

    void OnEnable()
    {
        Reset();
    }

    void OnDisable()
    {
        m_sprit.spriteName = m_originSpriteName;
        m_sprit.MakePixelPerfect();
    }

    void Reset()
    {
        transform.localScale = Vector3.one;
    }

    //缩放环圈
    IEnumerator ChangeCircleScale(float _time,float _toScale)
    {
        // Scale grows linearly from 0.8 toward _toScale over _time seconds. ScaleIn goes from 0.8
        // to 0.85 at 0.25 per second, while ScaleOut's target of 0.8 gives zero speed and simply
        // holds 0.8 for 0.2 seconds.
        float _speed = (_toScale - 0.8f) / _time;
        float _passTime = 0;
        while (true)
        {
            if (_passTime >= _time)
            {
                break;
            }
            transform.localScale = (0.8f + _speed * _passTime) * Vector3.one;
            _passTime += Time.deltaTime;
            yield return null;
        }
    }

    public void ScaleIn()
    {
        m_sprit.MakePixelPerfect();
        StartCoroutine(ChangeCircleScale(0.2f, 0.85f));
    }

    public void ScaleOut()
    {
        StartCoroutine(ChangeCircleScale(0.2f, 0.8f));
    }

    IEnumerator ClickRight()
    {
        // Waits for the shrink to finish before growing back, so the two scalings never overlap.
        yield return StartCoroutine(ChangeCircleScale(0.2f, 0.8f));
        StartCoroutine(ChangeCircleScale(0.2f, 0.85f));
    }

    public void ClickRightKey()
    {
    }

    public void ResetSprite()
    {
        m_sprit.spriteName = m_originSpriteName;
        m_sprit.MakePixelPerfect();
        Reset();
    }
   
}
