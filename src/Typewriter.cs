/*
 * Reveals a string in a label one character at a time and calls a callback once the whole string
 * is shown. Show sets the text and starts it. Reset clears progress and must come before a new
 * string, since Show keeps the current index.
 */
using UnityEngine;

public class Typewriter : MonoBehaviour {
	private const float WAIT_TIME = 0.05f;
	private float waitTimer = 0;
	private int currentIndex = 0;
	private string wholeText = string.Empty;
	private string typewriterText = string.Empty;
	private bool isPlay = false;

	private System.Action m_finishedCallback;

	public UILabel m_label;
	
	public void Show(string s, System.Action finishedCallback) {
		m_finishedCallback = finishedCallback;
		wholeText = s;
		isPlay = true;
	}

	public void Reset() {
		waitTimer = 0;
		currentIndex = 0;
		if(m_label) m_label.text = string.Empty;
		typewriterText = string.Empty;
	}

	void Update() {
		if(isPlay) {
			waitTimer += Time.deltaTime;
			// Adds at most one character per frame, and only after more than 0.05 s: at 60 frames
			// per second that is every fourth frame, about 15 characters a second.
			if(waitTimer > WAIT_TIME && currentIndex < (wholeText.Length)) {
				typewriterText += wholeText[currentIndex];
				if(m_label) m_label.text = typewriterText;
				waitTimer = 0;
				currentIndex ++;
			}

			// An empty string finishes on the first update.
			if(currentIndex >= wholeText.Length) {
				isPlay = false;
				if(m_finishedCallback != null) m_finishedCallback();
			}
		}
	}
	
}
