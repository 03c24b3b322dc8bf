/*
 * Base MonoBehaviour for a parallax layer. It records the camera rect, a movement direction, a
 * speed scale and a Play or None status. The shown members only record state: m_objects starts
 * empty and nothing here fills or moves it.
 */
using Lorneren;
using System.Collections.Generic;
using UnityEngine;

public class AbstractParallaxNode : RHMonoBehaviour
{
	public enum Status : int
    {
        Play = 0, None = 1
    }

    public float Width;
    public float Speed;

    protected float SpeedScale = 1f;

    protected bool m_init = false;
    protected Rect m_cameraRect;

    protected List<ParallaxObject> m_objects = new List<ParallaxObject>();
    protected Status m_status = Status.None;
    protected Vector3 m_direction = Vector3.left;

    public virtual void Init(Rect cameraRect)
    {
        m_cameraRect = cameraRect;
    }

    /// <summary>
    /// A Direction other than Left or Right keeps the previous vector. The status still switches to
    /// Play.
    /// </summary>
    public virtual void Play(Direction direction, float speedScale)
    {
        SpeedScale = speedScale;

        switch(direction)
        {
            case Direction.Left:
                {
                    m_direction = Vector3.left;
                    break;
                }
            case Direction.Right:
                {
                    m_direction = Vector3.right;
                    break;
                }
        }

        m_status = Status.Play;
    }

    public virtual void Stop()
    {
        m_status = Status.None;
    }

    public virtual void Reset()
    {

    }
}
