/*
 * Plays named sprite sequences on a UI Image by swapping its overrideSprite at a fixed interval.
 * Play looks up an animation by name in the serialized animations array, resets to frame 0 and
 * sets the loop flag. Update then moves through the frames using the frame time it has gathered so
 * far. Stop clears the current sequence and, when autoDestroy is set, destroys the whole
 * GameObject. Awake starts the defaultName animation if one is set and can be found.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
[DisallowMultipleComponent] //不允许添加两个重复的
[AddComponentMenu("Custom/FrameAnimation (UI)")]
public class FrameAnimationComponent : MonoBehaviour
{

    [System.Serializable]
    public class AnimationInfo
    {
        public string name;
        public Sprite[] sprites;
    }

    public AnimationInfo[] animations;
    public bool autoDestroy;
    public string defaultName;

    private Image frameImage;
    private float curTime;
    private bool isPlaying;
    private int curIndex;
    private Sprite[] curSprites;

    public float timeSclae = 1f;	//缩放时间
    public bool autoPlay = true;	//是否自动播放
    public bool loop = true;		//是否循环播放
    /// <summary>
    /// Base seconds per frame. Update divides it by timeSclae, so 0.1 at a scale of 2 gives 0.05 s
    /// per frame.
    /// </summary>
    private float intervalTime = 0.1f;	//播放间隔时间


    void Awake()
    {
        frameImage = GetComponent<Image>();
        if (!string.IsNullOrEmpty(defaultName))
        {
            if (GetAnimation(defaultName) == null)
            {
                Debug.LogWarning("FrameAnimationComponent dault animtion not find");
                return;
            }
            isPlaying = true;
            Play(defaultName, loop);
            PlayFrame(0);
        }
    }

    void Start()
    {

    }

    void Update()
    {
        // A sequence of one frame never advances. curSprites must be set whenever isPlaying is
        // true, and Stop clears both together.
        if (isPlaying && this.curSprites.Length > 1)
        {
            this.curTime += Time.deltaTime;
            float actulTime = this.intervalTime / this.timeSclae;
            // Looping rather than stepping once lets a long frame catch up several sprites, with
            // the leftover time carried in curTime.
            while (this.curTime >= actulTime)
            {
                this.curTime -= actulTime;
                ++this.curIndex;
                if (this.curIndex >= this.curSprites.Length)
                {
                    // Wraps the index, so with 4 sprites index 4 becomes 0. In non-loop mode the
                    // animation therefore shows frame 0 again and then stops.
                    this.curIndex = this.curIndex % this.curSprites.Length;
                    //如果是非循环模式
                    if (!this.loop)
                    {
                        this.PlayFrame(this.curIndex);
                        Stop();
                        return;
                    }
                }
                this.PlayFrame(this.curIndex);
            }
        }
    }

    /// <summary>
    /// Linear search on exact name. Returns the first match, or null when no entry matches.
    /// </summary>
    AnimationInfo GetAnimation(string name)
    {
        for (int i = 0; i < animations.Length; i++)
        {
            if (name == animations[i].name)
            {
                return animations[i];
            }
        }
        return null;
    }

    public void Play(string animationName, bool loop = true)
    {
        curIndex = 0;
        AnimationInfo info = GetAnimation(animationName);
        if (info == null)
        {
            Debug.LogError("animation not find");
            return;
        }
        curSprites = info.sprites;
        this.loop = loop;
        isPlaying = true;
        PlayFrame(0);
    }

    private void PlayFrame(int index)
    {
        if (curSprites == null)
        {
            return;
        }
        if (index >= curSprites.Length)
        {
            Debug.LogWarning("帧数超过最大帧数");
            return;
        }

        curIndex = index;
        // Sets overrideSprite, so the Image's own sprite field is left untouched.
        frameImage.overrideSprite = curSprites[index];
    }

    public void Stop()
    {
        isPlaying = false;
        curSprites = null;       
        if (autoDestroy)
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Shows the given frame, then stops. Stop only clears curSprites, so that frame stays on
    /// screen unless autoDestroy removes the object.
    /// </summary>
    public void StopAndSetFrame(int index)
    {
        PlayFrame(index);
        this.Stop();
    }

    public bool IsPlaying()
    {
        return this.isPlaying;
    }
}
