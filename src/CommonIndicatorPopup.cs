/*
 * Hides the indicator of ShowType_2 after a delay in seconds, using a coroutine run on this popup.
 */
using UnityEngine;
using System.Collections;

public class CommonIndicatorPopup : PopupUI
{

	public void Hide(float delay)
	{
		StartCoroutine (_hide(delay));	
	}

	private IEnumerator _hide(float delay)
	{
		yield return new WaitForSeconds(delay);
		CommonIndicatorManager.Hide(CommonIndicatorManager.ShowType.ShowType_2);
      
		yield break;
	}
}
