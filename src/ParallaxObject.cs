/*
 * Component type that marks a scrolling parallax piece and adds nothing to RHMonoBehaviour.
 */
using UnityEngine;

public class ParallaxObject : RHMonoBehaviour {
}
