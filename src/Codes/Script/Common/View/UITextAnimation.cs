using UnityEngine;

/// <summary>
/// 同SpriteAnimationL类似。可播放动画
/// </summary>
public class UITextAnimation : MonoBehaviour
{
    /// <summary>
    /// Frames per second. The sign sets direction, so a negative value plays backwards, and zero
    /// holds the current frame.
    /// </summary>
    [SerializeField]
    protected int framerate = 20;
    public bool ignoreTimeScale = true;
    public bool loop = true;
    public string[] frames;

    UILabel mNguiSprite;
    int mIndex = 0;
    /// <summary>
    /// Time after which the next frame is due.
    /// </summary>
    float mUpdate = 0f;

    /// <summary>
    /// Is the animation currently playing?
    /// </summary>

    public bool isPlaying { get { return enabled; } }

    /// <summary>
    /// Animation framerate.
    /// </summary>

    public int framesPerSecond { get { return framerate; } set { framerate = value; } }

    /// <summary>
    /// Start playing the sprite animation.
    /// </summary>

    public void Play()
    {
        if (frames != null && frames.Length > 0)
        {
            // Paused, non-looping playback resumes; if the next index would leave the range, it
            // restarts from the first frame in the play direction.
            if (!enabled && !loop)
            {
                // We want to continue playing from where we left off
                int next = (framerate > 0) ? (mIndex + 1) : (mIndex - 1);

                // If looping is disabled, don't allow the index to go out of bounds
                if (next < 0 || next >= frames.Length)
                {
                    // For example, reverse play with 5 frames restarts at index 4.
                    mIndex = (framerate < 0) ? frames.Length - 1 : 0;
                }
            }
            enabled = true;
            UpdateSprite();
        }
    }

    /// <summary>
    /// Pause the animation.
    /// </summary>

    public void Pause() { enabled = false; }

    /// <summary>
    /// Reset the animation to the beginning.
    /// </summary>

    public void ResetToBeginning()
    {
        if (frames == null || frames.Length == 0) return;
        mIndex = (framerate < 0) ? frames.Length - 1 : 0;
        UpdateSprite();
    }

    /// <summary>
    /// Play automatically upon start.
    /// </summary>

    void Start() { Play(); }

    /// <summary>
    /// Advance the animation.
    /// </summary>

    void Update()
    {
        // Nothing to animate?
        if (frames == null || frames.Length == 0)
        {
            // With nothing to show, the component disables itself and Update stops running.
            enabled = false;
            return;
        }

        if (framerate != 0)
        {
            // NGUI RealTime keeps frames advancing while Time.timeScale is 0.
            float time = ignoreTimeScale ? RealTime.time : Time.time;

            // At most one frame advances per Update, even if several intervals have passed.
            if (mUpdate < time)
            {
                mUpdate = time;

                // Increment the indices
                int next = (framerate > 0) ? (mIndex + 1) : (mIndex - 1);

                // The framerate may have changed since the last pass, so we need to adjust our index accordingly
                if (!loop)
                {
                    // If the index exceeds the bounds, just disable the script
                    if (next < 0 || next >= frames.Length) { enabled = false; return; }
                }

                // Wraps the index around; for example, -1 with 4 frames gives 3.
                mIndex = NGUIMath.RepeatIndex(next, frames.Length);

                UpdateSprite();
            }
        }
    }

    /// <summary>
    /// Advance the sprite animation process.
    /// </summary>

    void UpdateSprite()
    {
        if (mNguiSprite == null)
        {
            mNguiSprite = GetComponent<UILabel>();

            if (mNguiSprite == null)
            {
                // Without a UILabel the component disables itself.
                enabled = false;
                return;
            }
        }

        float time = ignoreTimeScale ? RealTime.time : Time.time;

        if (framerate != 0)
        {
            // At framerate 20 the next frame is due 0.05 s later; Abs keeps negative rates ahead
            // in time.
            mUpdate = time + Mathf.Abs(1f / framerate);
        }
        

        if (mNguiSprite != null)
        {
            mNguiSprite.text = frames[mIndex];
            
        }
    }
}
