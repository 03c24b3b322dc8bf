/*
 * Walks the player through a fixed list of tutorial button objects, one step per tap on the empty
 * area. Each step shows its object with the localized text TutorialButton_N (N is the step index
 * plus one). The valid flag blocks a new step while one is still showing, and the step's
 * completion callback moves m_index forward. A tap after the last step hides the popup and runs
 * the finished callback from the popup data.
 */
using LORDELIX;
using LORDELIX.UI;
using System;
using UnityEngine;

public class TutoriaButtonGuidePopupData : PopupData
{
    public Action finishedCallback;
    
    public TutoriaButtonGuidePopupData(Action finishedCallback) : base()
    {
        this.finishedCallback = finishedCallback;
    }
}

public class TutoriaButtonGuidePopup : PopupUI
{
    public TutorialButtonObject[] m_objects;
    
    /// <summary>
    /// Index of the next step to show; reaching m_objects.Length means all steps are done.
    /// </summary>
    private int m_index;
    private bool isComplete = false;
    /// <summary>
    /// Cleared while a step is showing and set again by that step's completion callback, so taps
    /// during a step are ignored.
    /// </summary>
    private bool valid = true;

    private Action finishedCallback = null;

    public override void SetPopupInfo(PopupType popupType, PopupData popupData, System.Action okAction = null, Action cancelAction = null, object param = null)
    {
        var data = popupData as TutoriaButtonGuidePopupData;
        if (data)
        {
            finishedCallback = data.finishedCallback;
        }

        base.SetPopupInfo(popupType, popupData, okAction, cancelAction, param);
    }

    void show()
    {
        if (valid)
        {
            if (m_index < m_objects.Length)
            {
                valid = false;
                m_objects[m_index].Show(LangPack.Get(string.Format("TutorialButton_{0}", m_index + 1)), () =>
                {
                    m_index++;
                    valid = true;

                    if (m_index < m_objects.Length)
                        m_objects[m_index].Show();
                });
            }
            else
            {
                valid = false;
                isComplete = true;
            }
        }
    }

    public void onClickEmpty()
    {
        SoundManager.instance.PlaySound(
            SoundManager.SoundType.effect,
            SoundManager.effectSoundName.btn_main.ToString(),
            false);

        // Uses m_index instead of isComplete, so the popup closes on the first tap after the last
        // step has finished.
        if (m_index >= m_objects.Length)
        {
            HideUI();
            Debug.Log("Complete");

            if (finishedCallback != null)
                finishedCallback();
        }
        else
        {
            show();
        }
    }
}
