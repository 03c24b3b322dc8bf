/*
 * Each physics step, copies a target's position to this object and then lets separate transforms
 * override only x or only y. The axis overrides run last, so they take precedence over target.
 */
using UnityEngine;

public class FollowTarget : RHMonoBehaviour {
	public Transform target;
	public Transform targetX;
	public Transform targetY;

	void FixedUpdate() {
		if(null != target) {
			cacheTransform.position = target.position;
		}

		if(null != targetX) {
			Vector3 v = cacheTransform.position;
			v.x = targetX.position.x;
			cacheTransform.position = v;
		}

		if(null != targetY) {
			Vector3 v = cacheTransform.position;
			v.y = targetY.position.y;
			cacheTransform.position = v;
		}
	}
}
