/*
 * Quantity stepper clamped between Min and Max. A press steps once at once, and holding for half a
 * second starts a repeat that steps each time more than 0.03 s has passed. Any mouse-button
 * release ends the repeat. Each step updates the label and raises OnChange, while Set and Start
 * update the label without raising it. OnPlayLoopSound and OnStopLoopSound mark the start and end
 * of the repeating phase.
 */
using System;
using UnityEngine;

public class CountingButtonUI : MonoBehaviour
{
    public UILabel m_label;
    public ShopPopup m_shopPopup;
    public Action<int> OnChange;

    public Action<string> OnPlayLoopSound;
    public Action OnStopLoopSound;

    private int m_count;
    [HideInInspector]
    public int Min = 1;
    [HideInInspector]
    public int Max = 999;
    [HideInInspector]
    public int Increment = 1;
    private bool m_init = false;

    float timer = 0f;

    bool isUp = false;
    bool isDown = false;

    public int Count { get { return m_count; } }
    /// <summary>
    /// The value is not clamped. Passing init true stops Start from overwriting it with Min,
    /// whereas a Set with init false made before Start is replaced.
    /// </summary>
    public void Set(int v, bool init = false)
    {
        m_init = init;
        m_count = v;
        update();
    }

    public void SetShopPopup (ShopPopup popup)
    {
        m_shopPopup = popup;
    }

    void Start()
    {
        if (!m_init)
        {
            m_init = true;
            Set(Min);
        }
    }

    void Update()
    {
        if(isUp || isDown)
        {
            timer += Time.deltaTime;

            // The timer resets to 0 instead of subtracting 0.03, so any excess time is dropped. At
            // 60 fps this gives a step about every second frame.
            if(timer > 0.03f)
            {
                timer = 0f;

                if (isUp)
                {
                    plus();
                }
                if (isDown)
                {
                    minus();
                }
            }
        }

        // Listens for a release anywhere on screen, so letting go outside the button still stops
        // the repeat.
        if (Input.GetMouseButtonUp(0))
        {
            onRelease();
        }
    }

    void minus()
    {
        // Clamps at Min: with Min 1, Increment 5 and a count of 3, the result is 1.
        m_count = Mathf.Max(Min, m_count - Increment);
        update();
        if (OnChange != null) OnChange(m_count);
    }

    void plus()
    {
        m_count = Mathf.Min(Max, m_count + Increment);
        update();
        if (OnChange != null) OnChange(m_count);
    }

    void update()
    {
        if (m_label)
        {
            m_label.text = string.Format("{0}", m_count);
        }
    }

    public void onRelease()
    {
        isDown = false;
        isUp = false;
        timer = 0f;

        // Cancels a pending half-second start, so a quick tap steps only once.
        CancelInvoke("onDown");
        CancelInvoke("onUp");
        if (OnStopLoopSound != null) OnStopLoopSound();
    }

    private void onUp()
    {
        isUp = true;
        if (OnPlayLoopSound != null) OnPlayLoopSound("btn_+");
    }

    private void onDown()
    {
        isDown = true;
        if (OnPlayLoopSound != null) OnPlayLoopSound("btn_-");
    }

    public void onPressMinus()
    {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "btn_-");
        // Schedules the repeat by method name, then steps immediately so the press takes effect at
        // once.
        Invoke("onDown", 0.5f);
        minus();
    }

    public void onReleaseMinus()
    {
        onRelease();
    }

    public void onPressPlus()
    {
		SoundManager.instance.PlaySound (SoundManager.SoundType.effect, "btn_+");
        Invoke("onUp", 0.5f);
        plus();
    }

    public void onReleasePlus()
    {
        onRelease();
    }
}
