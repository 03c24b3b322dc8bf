/*
 * Keeps a transform under one bone of a Spine skeleton along x only. Start finds the bone by name
 * and hooks the skeleton's UpdateLocal event. Each update converts the bone's x into world space
 * and writes it to m_trans, keeping m_trans's own y and the skeleton's z.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class SkeletonFollow : MonoBehaviour {
	public SkeletonAnimation m_spine;
	public string boneName;

	private Bone bone;

	public Vector3 targetPosition;

	public Transform m_trans;
	private Transform m_spineTrans;

	// Use this for initialization
	void Start () {
		// m_spine and boneName must be set before Start.
		bone = m_spine.Skeleton.FindBone(boneName);
		m_spine.UpdateLocal += SkeletonAnimation_UpdateLocal;
	}

	void SkeletonAnimation_UpdateLocal(ISkeletonAnimation skeleton) {
		if(null == m_spineTrans && m_spine) {
			m_spineTrans = m_spine.transform;
		}

		// bone.worldX is in skeleton space, so TransformPoint on the skeleton transform turns it
		// into a world position.
		Vector3 pos = m_spineTrans.TransformPoint(new Vector3(bone.worldX, 0, 0));
		pos.y = m_trans.position.y; // locky
		pos.z = m_spineTrans.position.z; // locky

		m_trans.position = pos;
	}
}
