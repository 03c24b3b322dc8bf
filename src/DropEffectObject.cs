/*
 * Shows a collectible drop as a Spine skeleton chosen by reward type, pops it upward and sideways
 * with a bounce, then plays a closing animation and hides it. Show loads the skeleton and skin,
 * resets the local position and calls StartPopEffect, whose coroutine drives the jump with
 * _EaseJump. One second after the jump ends, Invoke calls End, and the Complete handler of the
 * "end" animation calls Hide. The status field tells callers whether the object is in use, so
 * instances can be reused.
 */
using UnityEngine;
using Spine.Unity;

/// <summary>
/// Drop effect object.
/// </summary>
public class DropEffectObject : RHMonoBehaviour {

    public enum Status {
        Show,
        Hide,
    }
    /// <summary>
    /// Indexed by the integer value of the RewardType passed to Show, so its order has to match
    /// that enum's order.
    /// </summary>
    private static string[] m_models = {
        "droptem_gold",
        "droptem_dia",
        "droptem_doll",
        string.Empty,
        "droptem_dia",
        "droptem_doll"
    };

    /// <summary>
    /// Skins for box rewards, picked with a 1-based id: id 1 selects the first entry.
    /// </summary>
    private static string[] m_dollSkins = {
        "red",
        "blue",
        "yellow",
        "ad"
    };

    public SkeletonAnimation m_spine;

    private Coroutine m_popCoroutine = null;

    public DropEffectObject.Status status = DropEffectObject.Status.Hide;

    private RewardType type = RewardType.None;

    public void Show(RewardType type, int id) {
        status = DropEffectObject.Status.Show;
        this.type = type;
        cacheGameObject.SetActive(true);
        if(m_spine) {

            // The model name for the reward type picks which skeleton folder is loaded.
            m_spine.skeletonDataAsset = ResourcesManager.LoadAsset<SkeletonDataAsset>(AssetManager.AssetBundleType.None, string.Format("UI/{0}/skeleton_SkeletonData", m_models[(int)type]));
            // The skin has to be set before Initialize below, which rebuilds the skeleton with it.
            if(type == RewardType.Box) {
                m_spine.initialSkinName = m_dollSkins[id - 1];
            }else if(type == RewardType.Item) {
                ItemData data = ItemTable.GetData(id);
                // Items fall back to the "default" skin when the table has no entry for the id.
                m_spine.initialSkinName = data != null ? data.DropSkin : "default";
            }else if(type == RewardType.TowerTicket) {
                m_spine.initialSkinName = "ticket";
            }else if(type == RewardType.Diamond) {
                m_spine.initialSkinName = "dia";
            } else {
                m_spine.initialSkinName = "default";
            }
            // Rebuilding here applies the new data asset and skin before the looping idle
            // animation starts on track 0.
            m_spine.Initialize(true);

            m_spine.state.SetAnimation(0, "idle", true);
        }
        // Every pop starts at the parent's origin, since the coroutine takes its start point from
        // the position at that moment.
        cacheTransform.localPosition = Vector3.zero;
        StartPopEffect(0f);

        SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.droptem_get.ToString(), false);
    }

    /// <summary>
    /// Marks the object free for reuse and deactivates it.
    /// </summary>
    public void Hide() {
        status = DropEffectObject.Status.Hide;
        cacheGameObject.SetActive(false);
    }

    /// <summary>
    /// Rebuilds the skeleton so the one-shot "end" animation starts fresh on track 0, and its
    /// Complete handler hides the object.
    /// </summary>
    public void End() {
        if(m_spine) {
            m_spine.Initialize(true);
            m_spine.state.SetAnimation(0, "end", false);
            m_spine.state.Complete += new Spine.AnimationState.TrackEntryDelegate((trackEntry) => {
                Hide();
            });

            // Gold drops play their own pickup sound, and every other reward type shares the
            // second one.
            if(type == RewardType.Gold) {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.get_gold.ToString(), false);
            } else {
                SoundManager.instance.PlaySound(SoundManager.SoundType.effect, SoundManager.effectSoundName.get_doll.ToString(), false);
            }
        }
    }

    /// <summary>
    /// Offsets x by a random amount up to half of randRange either side, e.g. randRange 2 gives
    /// -1..1, and leaves y and z unchanged.
    /// </summary>
    Vector3 randomPosition(Vector3 main, float randRange) {
        return main + new Vector3(UnityEngine.Random.Range(-randRange * 0.5f, randRange * 0.5f), 0, 0);
    }

    /// <summary>
    /// Restarts the pop, stopping any running pop coroutine first so two never move the object at
    /// once.
    /// </summary>
    public void StartPopEffect(float delayTime) {
        if(null != m_popCoroutine) {
            StopCoroutine(m_popCoroutine);
            m_popCoroutine = null;
        }

        // The current scale is kept and handed to the coroutine, while the object is shrunk to
        // zero so it stays invisible during the delay.
        Vector3 scale = cacheTransform.localScale;

        cacheTransform.localScale = Vector3.zero;

        m_popCoroutine = StartCoroutine(_PopEffect(scale, delayTime));
    }

    System.Collections.IEnumerator _PopEffect(Vector3 scale, float delayTime) {

        yield return new WaitForSeconds(delayTime);

        // Restores the saved scale once the delay has passed.
        cacheTransform.localScale = scale;

        Vector3 startPosition = cacheTransform.position;
        Vector3 currentPosition = cacheTransform.position;

        float timer = 0f;

        // A random minimum duration, jump height and sideways distance give each drop a slightly
        // different path.
        float time = Util.RandFloat(0.3f, 0.5f);
        float yForce = Util.RandFloat(0.3f, 0.5f);
        float xForce = Util.RandFloat(0.1f, 0.3f);
        // Flips the sideways direction when Util.Rand(0, 1) returns 1.
        if(Util.Rand(0, 1) == 1) xForce *= -1f;

        // Runs at least `time` seconds and then until the curve falls to 0.01 or below, which can
        // happen at a bounce before the clamp. At the clamp of 1 the curve is exactly 0, so the
        // loop always ends.
        while(timer < time || _EaseJump(timer) > 0.01f) {
            timer += Time.deltaTime;
            timer = timer <= 1f ? timer : 1f;

            // Horizontal drift grows linearly with the timer: with xForce 0.3 the object ends up
            // 0.9 units to the side at timer 1.
            currentPosition.x = startPosition.x + (timer * 3f * xForce);
            currentPosition.y = startPosition.y + (_EaseJump(timer) * yForce);
            cacheTransform.position = currentPosition;

            yield return null;
        }

        // Leaves the landed drop on screen for one second before End plays the closing animation.
        Invoke("End", 1f);
    }

    /// <summary>
    /// Maps a time in 0..1 to a height: a sine rise to 1 over the first 0.3, then bounces that come
    /// down to 0 at 1.
    /// </summary>
    float _EaseJump(float i)
    {
        if (i <= 0.3f) {
            return Ease.sineOut(i * 10f / 3f);
        }

        // Remaps 0.3..1 to 1..0, so i counts down over the remaining time.
        i = 1f - (i - 0.3f) * 10f / 7f;
        float a;
        // The loop halves a from 8 (8, 4, 2, 1) until i is at least (a - 1) / 11, picking which
        // bounce segment i falls in; i below 1/11 leaves b at 0 and a at 1.
        float b = 4f;
        do {
            a = Mathf.Pow(2f, b -= 1f);
        } while (i < (a - 1f) / 11f);
        // At i = 1 (time 0.3) this gives b 3, a 8 and 1 - 7.5625 * 0 = 1. At i = 0 (time 1) it
        // gives 1/64 - 7.5625 / 484 = 0, so the curve joins the rise and lands at zero.
        return 1f / Mathf.Pow(4f, 3f - b) - 7.5625f * Mathf.Pow((a * 3f - 2f) / 22f - i, 2f);
    }
}
