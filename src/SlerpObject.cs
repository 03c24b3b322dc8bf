/*
 * Moves an object along a curved path from sunrise to sunset over journeyTime seconds, timed by an
 * animation curve, then calls a callback. Play sets up the path and the random offset, and Update
 * recomputes the position each frame.
 */
using UnityEngine;

public class SlerpObject : RHMonoBehaviour {

	public enum Status
	{
		Play,
		None
	}

	public Vector3 sunrise;
	public Vector3 sunset;
	/// <summary>
	/// The default curve eases in and out from 0 to 1.
	/// </summary>
	public AnimationCurve m_ac = new AnimationCurve(new Keyframe(0, 0, 0, 1), new Keyframe(1, 1, 1, 0));
	public float journeyTime = 1.0f;
	private float startTime;

	private System.Action m_finishedCallback;

	private Status m_status = Status.None;
	public Status status { get { return m_status; } }

	private Vector3 m_centerRand;

	void Update () {
		if(status == Status.Play) {
			Vector3 center = (sunrise + sunset) * 0.5f;
			// Subtracting the negative random offset moves the center 3 to 5 units above the
			// midpoint, and Slerp between the offsets bends the path away from it. For example,
			// sunrise (-2,0,0), sunset (2,0,0) and offset -4 put the center at (0,4,0), so halfway
			// the object is at about (0,-0.47,0).
			center -= m_centerRand;
			Vector3 riseRelCenter = sunrise - center;
			Vector3 setRelCenter = sunset - center;
			float fracComplete = m_ac.Evaluate((Time.time - startTime) / journeyTime);

			cacheTransform.position = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);
			cacheTransform.position += center;

			// Finishes on the first frame after journeyTime has passed.
			if(journeyTime < Time.time - startTime) {
				m_status = Status.None;
				if(m_finishedCallback != null) m_finishedCallback();
			}
		}
	}

	public void Play(Vector3 sunrise, Vector3 sunset, float time, System.Action finishedCallback) {
		startTime = Time.time;
		this.sunrise = sunrise;
		this.sunset = sunset;
		journeyTime = time;
		// Random.Range returns a value between the two bounds, here -5 to -3.
		m_centerRand = new Vector3(0, UnityEngine.Random.Range(-3f, -5f), 0);

		m_finishedCallback = finishedCallback;

		m_status = Status.Play;
	}
}
