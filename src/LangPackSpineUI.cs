/*
 * Sets the Spine skin chosen for the current language on this object's SkeletonAnimation at start,
 * on each later enable, and when the OnChangeLang broadcast arrives.
 */
using Spine.Unity;
using UnityEngine;

public class LangPackSpineUI : MonoBehaviour
{
	public string[] skinNames;
	private bool mStarted = false;

	/// <summary>
	/// Indexed by the saved language; a short or missing array, or a null entry, falls back to
	/// "default".
	/// </summary>
	public string GetSkinName()
	{
		if (skinNames != null && skinNames.Length > (int)LangPack.langType && skinNames[(int)LangPack.langType] != null)
			return skinNames[(int)LangPack.langType];
		
		return "default";
	}

	public string value
	{
		set
		{
			if (!string.IsNullOrEmpty(value))
			{
				SkeletonAnimation spine = GetComponent<SkeletonAnimation>();
				if (spine != null && spine.skeleton != null)
				{
					spine.skeleton.SetSkin(value);
				}
			}
		}
	}

	/// <summary>
	/// Skips the first enable, which runs before Start has applied the skin.
	/// </summary>
	void OnEnable()
	{
		if (mStarted)
			OnChangeLang();
	}

	void Start ()
	{
		mStarted = true;
		OnChangeLang();
	}

	public void OnChangeLang()
	{
		value = GetSkinName();
	}
}
