/*
 * Spins an eight-slot roulette wheel and stops it inside a chosen slot. Show fills the slot labels
 * and StartRoulette sets the target slot and resets the speed. Update turns the wheel each frame,
 * ticks a sound on each slot change, slows down and calls the callback once the angle lands in the
 * target slot.
 */
using UnityEngine;

public class RouletteUI : RHMonoBehaviour {
	public UILabel[] m_labels;

	private System.Action m_finishedCallback;

	/// <summary>
	/// Degrees per second about z; the sign sets the direction, so raising it toward zero slows the
	/// wheel.
	/// </summary>
	private const int START_SPEED = -1000;
	private const int REWARD_COUNT = 8;

	private float m_stopAngleRand = 0f;
	private float m_minAngle = 0f;
	private float m_maxAngle = 0f;

    private float rotSpeed = 0;
    private float elTime = 0;
    private int preIndex = 0;
    private bool isPlay = false;
    private bool lastChoice = false;

    private int m_selectIndex = -1;
    
    public void Show(int[] values) {
		for(int i = 0; i < m_labels.Length; i++) {
			// Labels beyond the values array keep their old text.
			if(i < values.Length) m_labels[i].text = string.Format("{0}", values[i]);
		}
	}

	public void StartRoulette(int index, System.Action finishedCallback) {
		m_selectIndex = index;
		m_finishedCallback = finishedCallback;
        rotSpeed = START_SPEED;
        elTime = 0;
        isPlay = true;
        lastChoice = false;
        // A margin of 3 to 18 degrees is kept from each edge of the slot, so the wheel never stops
        // on a border.
        m_stopAngleRand = (Random.value * 0.5f * 30f) + 3f;
        m_minAngle = index * 45;
		// Slot i spans i*45 to (i+1)*45; the last slot, 7, uses 360 because the modulo would give
		// 0.
		m_maxAngle = m_selectIndex + 1 == REWARD_COUNT ? 360f : (m_selectIndex + 1) % 8 * 45;
		Debug.Log(string.Format("m_stopAngle {0}   index {1}", m_stopAngleRand, index));
    }


    void Update() {
        if(isPlay) {
            elTime += Time.deltaTime;

            // This is the slot under the wheel's current angle, with eulerAngles.z in 0..360.
            int index = Mathf.FloorToInt(cacheTransform.localRotation.eulerAngles.z / 45);
            if(preIndex != index) {
                preIndex = index;
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, "roulette_arrow", false);
            }

            cacheTransform.Rotate(new Vector3(0, 0, rotSpeed * Time.deltaTime));
            if(!lastChoice) {
                // After the first second, speed drops by 250 degrees per second each second, so
                // going from -1000 to -100 takes 3.6 s more.
                if(1 < elTime)
                    rotSpeed = Mathf.Min(-50, rotSpeed + (Time.deltaTime * 250));

                // At -100 the final phase starts. It slows only by 10 per second and never below
                // 50 in magnitude, so the wheel keeps turning until it is in range.
                if(-100 <= rotSpeed) {
                    rotSpeed = -100;
                    lastChoice = true;
                }
            }

            if(lastChoice) {

                rotSpeed = Mathf.Min(-50, rotSpeed + (Time.deltaTime * 10));

                // Stops only inside the margin-trimmed slot: index 2 with a margin of 10 stops
                // between 100 and 125 degrees.
                if(m_minAngle + m_stopAngleRand <= cacheTransform.localRotation.eulerAngles.z) {
                    if(m_maxAngle - m_stopAngleRand >= cacheTransform.localRotation.eulerAngles.z) {
                        isPlay = false;
                        if(null != m_finishedCallback) m_finishedCallback();
                    }
                }
            }
        }
    }
}
