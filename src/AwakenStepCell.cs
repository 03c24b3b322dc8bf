/*
 * Displays one step of an awakening sequence. Show stores the step's zero-based index and owning
 * AwakeningUI, labels the step and hides its arrow on the last step. SetStatus picks the
 * background sprite and the next-step effect, and Select or Unselect toggle the arrow effect. A
 * click plays a UI sound and passes the cell back to the owning UI, so Show must run before clicks
 * reach anything.
 */
using UnityEngine;

public class AwakenStepCell : RHMonoBehaviour
{
	public enum Status
	{
		Current = 0,
		Next,
		None,
	}

	public UILabel m_numberLabel;
	public GameObject m_arrowObject;
	public GameObject m_nextEffectObject;
	public UISprite m_bgSprite;
	public GameObject m_arrowEffectObject;

	/// <summary>
	/// Indexed by the Status enum's integer value, so the order must match it: Current 0 uses
	/// circle_green, Next 1 uses circle_orange and None 2 uses circle_gray.
	/// </summary>
	string[] BG_ICON_FILE_NAMES = new string[]{
		"circle_green",
		"circle_orange",
		"circle_gray"
	};
	private AwakeningUI m_awakenUI;
	
	[HideInInspector]
	public int Index { get; protected set; }
	
	public void Show(int index, bool isLast, AwakeningUI awakenUI)
	{
		Index = index;
		m_awakenUI = awakenUI;
		
		if (m_numberLabel)
		{
            // Labels are one-based, so index 2 shows "3"; the last step shows the fixed text "m"
            // instead of a number.
            m_numberLabel.text = (isLast) ? "m" : string.Format("{0}", index + 1);
		}
		if (m_arrowObject)
		{
			m_arrowObject.SetActive(!isLast);
		}
	}
	
	public void SetStatus(Status s)
	{
		if (m_bgSprite)
		{
			m_bgSprite.spriteName = BG_ICON_FILE_NAMES[(int)s];
		}
		if (m_nextEffectObject)
		{
			m_nextEffectObject.SetActive(s == Status.Next);
		}
	}
	
	public void Select()
	{
		if (m_arrowEffectObject)
		{
			m_arrowEffectObject.SetActive(true);
		}
	}
	
	public void Unselect()
	{
		if (m_arrowEffectObject)
		{
			m_arrowEffectObject.SetActive(false);
		}
	}
	
	public void onClick()
	{
		SoundManager.instance.PlayUISound(SoundManager.SoundType.effect, SoundManager.effectSoundName.btn_main.ToString());
		if (m_awakenUI)
		{
			m_awakenUI.SelectAwakenStep(this);
		}
	}
}
