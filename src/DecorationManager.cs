/*
 * Sends a decorative bird across the screen after every 240 seconds of frame time, counted in
 * Update with Time.deltaTime. PlayBird runs the bird between the two anchors in a random direction
 * and passes true for the end-to-start run. While a bird is already flying, only the sound plays.
 */
using UnityEngine;

public class DecorationManager : UI_Singleton<DecorationManager>
{

    public Transform m_startTrans;
    public Transform m_endTrans;
    public DecorationObject m_birdObject;

    float m_birdElTime = 0;
    const float INTERVAL_AD_BIRD_SEC = 240.0f;
    void Update()
    {
        m_birdElTime += Time.deltaTime;
        if (INTERVAL_AD_BIRD_SEC < m_birdElTime)
        {
            // Reset to zero rather than reduced by the interval, so any overshoot is dropped.
            m_birdElTime = 0f;
            PlayBird();
        }
    }

    public void PlayBird()
    {
        Debug.Log("Show Dia Bird");
        SoundManager.instance.PlaySound(SoundManager.SoundType.effect,"bird");
        if (m_birdObject && !m_birdObject.isPlay)
        {
            if (0.5f > Random.value)
            {
                m_birdObject.Play(m_startTrans.position, m_endTrans.position, false);
            }
            else
            {
                m_birdObject.Play(m_endTrans.position, m_startTrans.position, true);
            }
        }
    }

    public void HideBird()
    {
        if(m_birdObject)
        {
            m_birdObject.Hide();
        }
    }
    

}
