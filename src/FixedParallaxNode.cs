/*
 * Scrolls a row of parallax objects set Width apart and reports when the object at the pivot index
 * has moved past an enemy marker. Start fills the row with ten empty objects when none are
 * assigned, Update moves them while the node plays, and Reset puts them back at their starting
 * spots.
 */
using UnityEngine;

public class FixedParallaxNode : AbstractParallaxNode {

	public Transform m_enemyPointTrans;

	public System.Action OnFinishedMove;
	private int m_pivot = 0;
	private const int DEFAULT_OBJECT_COUNT = 10;

	private void Start() {
		if(0 >= m_objects.Count) {
			for(int i = 0; i < DEFAULT_OBJECT_COUNT; i++) {
				GameObject inst = new GameObject();
				ParallaxObject obj = inst.AddComponent<ParallaxObject>();
				obj.cacheTransform.parent = this.cacheTransform;
				// Object i starts at x = 1136 + Width * i, e.g. with Width 500 the third sits at
				// 2136.
				obj.cacheTransform.localPosition = new Vector3(1136f + (this.Width * i), 0, 0);
				m_objects.Add(obj);
			}
		}
	}
		
	void Update () {
		if(m_status == Status.Play) {
			// Per-frame distance: Speed 100 and SpeedScale 1 at 60 frames per second gives about
			// 0.17 units.
			float speed = this.Speed * this.SpeedScale * Time.deltaTime * 0.1f;
			for(int i = 0; i < m_objects.Count; i++) {
				m_objects[i].cacheTransform.Translate(m_direction * speed);
				if(m_pivot == i) {

					// Fires every frame while the pivot object's local x is below the marker's,
					// not just on the frame it crosses.
					if(null != m_enemyPointTrans && m_enemyPointTrans.localPosition.x > m_objects[i].cacheTransform.localPosition.x) {
						if(null != OnFinishedMove) OnFinishedMove();
					}
				}
			}
		}

	}

	public void SetPivot(int p) {
		m_pivot = p;
	}

	public Transform GetTransformWithPivot(int pivot) {
		// Pivots at or past the count return null.
		if(pivot < m_objects.Count) return m_objects[pivot].cacheTransform;
		return null;
	}

	/// <summary>
	/// Restores the layout built in Start after the base reset.
	/// </summary>
	public override void Reset() {
		base.Reset();
		for(int i = 0; i < m_objects.Count; i++) {
			m_objects[i].cacheTransform.localPosition = new Vector3(1136f + (this.Width * i), 0, 0);
		}
	}
}
