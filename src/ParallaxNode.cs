/*
 * Scrolls two copies of one parallax object side by side, moving a copy to just behind the other
 * once it passes -Width, which gives an endless strip. Init builds the pair from m_firstObject and
 * a clone, and Update moves them while playing.
 */
using UnityEngine;

public class ParallaxNode : AbstractParallaxNode {
	public ParallaxObject m_firstObject;

	public override void Init(Rect cameraRect) {
		base.Init(cameraRect);

		// The pair is built only once, while base.Init runs on every call.
		if(!m_init) {
			m_init = true;

			m_objects.Clear();
			m_objects.Add(m_firstObject);

			// Controller
			GameObject inst = (GameObject)Instantiate(m_firstObject.cacheGameObject);
			ParallaxObject controller = inst.GetComponent<ParallaxObject>();
			if(controller) {
				m_objects.Add(controller);
				controller.cacheTransform.parent = cacheTransform;
				controller.cacheTransform.localScale = Vector3.one;
                // The clone starts one Width to the right of the original.
                Vector3 v = controller.cacheTransform.localPosition;
                v.x = Width;
                controller.cacheTransform.localPosition = v;
            }
		}
	}

	// Update is called once per frame
	void Update () {
		if(m_status == Status.Play) {
			float speed = this.Speed * this.SpeedScale * Time.deltaTime * 0.1f;

			int check = -1;
			for(int i = 0; i < m_objects.Count; i++) {
				// An object already past -Width is left where it is this frame and placed again
				// below.
				if(-Width > m_objects[i].cacheTransform.localPosition.x) {
					check = i;
					Debug.Log(m_cameraRect);
					Debug.Log(m_objects[i].cacheTransform.localPosition);
					Debug.Log("Over");
				}else {
					m_objects[i].cacheTransform.Translate(m_direction * speed);
				}
			}

            if(-1 < check) {
                Vector3 v = m_objects[check].cacheTransform.localPosition;
                // The object goes to the other one's x plus Width minus 4, so the two overlap by 4
                // units; e.g. the other at 300 with Width 1136 places it at 1432. This assumes
                // exactly two objects, indices 0 and 1.
                v.x = m_objects[(0 == check ? 1 : 0)].cacheTransform.localPosition.x + Width - 4;
                m_objects[check].cacheTransform.localPosition = v;
            }
		}

	}
}
