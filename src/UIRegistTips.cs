/*
 * Shows the tip for the current registration step along with an "n/3" label. Other code sets
 * m_currentStep and calls ShowForwardTips, which hides the previously shown tip before showing the
 * new one; enabling restarts at SELECTSEX.
 */
using UnityEngine;

public class UIRegistTips : MonoBehaviour
{
	private static UIRegistTips m_instance;

	//提示步骤
	[SerializeField]
	private GameObject[] m_steps;

	//当前步骤
	[HideInInspector]
	public RegisterStep m_currentStep;

	//之前步骤
	[HideInInspector]
	public RegisterStep m_privousStep;

	[SerializeField] private UILabel m_stepLab;

	public static UIRegistTips Instance
	{
		get{
			return UIRegistTips.m_instance;
		}
	}
	
	private void Awake()
	{
		m_instance = this;
	}
	
	private void OnEnable()
	{
		this.Init();
	}

	private void OnDisable()
	{
		this.HideTips(this.m_currentStep);
	}

	private void Init()
	{
		this.m_currentStep = RegisterStep.SELECTSEX;
		this.m_privousStep = RegisterStep.NONE;
		this.ShowForwardTips();
	}

	public void ShowForwardTips()
	{
		if(this.m_privousStep!=RegisterStep.NONE)
		{
			this.HideTips(this.m_privousStep);
		}

		switch(this.m_currentStep)
		{
		case RegisterStep.SELECTSEX:
			// m_steps indices 0, 1 and 2 hold the SELECTSEX, SCANCODE and ACTIVE tips, so it needs
			// at least three entries.
			this.m_steps[0].SetActive(true);
			// The label uses the enum's integer value, so a step whose value is 2 shows "2/3".
			this.m_stepLab.text = ((int)this.m_currentStep).ToString()+"/3";
			break;
		case RegisterStep.SCANCODE:
			this.m_steps[1].SetActive(true);
			this.m_stepLab.text = ((int)this.m_currentStep).ToString()+"/3";
			break;
		case RegisterStep.ACTIVE:
			this.m_steps[2].SetActive(true);
			this.m_stepLab.text = ((int)this.m_currentStep).ToString()+"/3";
			break;
		}

		// The step is recorded even when no tip was shown, so the next call hides by this value.
		this.m_privousStep = this.m_currentStep;
	}

	private void HideTips(RegisterStep _step)
	{
		switch(_step)
		{
		case RegisterStep.SELECTSEX:
			this.m_steps[0].SetActive(false);
			break;
		case RegisterStep.SCANCODE:
			this.m_steps[1].SetActive(false);
			break;
		case RegisterStep.ACTIVE:
			this.m_steps[2].SetActive(false);
			break;
		// NONE and any other unlisted step hide the third tip.
		default:
			this.m_steps[2].SetActive(false);
			break;
		}
	}
}
