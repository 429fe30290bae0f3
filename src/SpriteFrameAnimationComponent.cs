/*
 * Plays named sprite sequences on a SpriteRenderer by swapping its sprite at a fixed interval.
 * Play looks up an animation by name, turns the GameObject on, resets to frame 0 and sets the loop
 * flag. Update then advances frames using the frame time it has gathered so far. Stop clears the
 * sequence and turns the object off, or destroys it when autoDestroy is set. Awake starts the
 * defaultName animation if one is set and can be found.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(SpriteRenderer))]
[DisallowMultipleComponent] //不允许添加两个重复的
[AddComponentMenu("Custom/SpriteFrameAnimationComponent (SprireRender)")]
public class SpriteFrameAnimationComponent : MonoBehaviour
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

    private SpriteRenderer frameSprite;
    private float curTime;
    private bool isPlaying;
    private int curIndex;
    private Sprite[] curSprites;

    public float timeSclae = 1f;	//缩放时间
    public bool autoPlay = true;	//是否自动播放
    public bool loop = true;		//是否循环播放
    /// <summary>
    /// Base seconds per frame. The real step is this divided by timeSclae, so 0.1 at a scale of 0.5
    /// gives 0.2 s per frame.
    /// </summary>
    private float intervalTime = 0.1f;	//播放间隔时间


    void Awake()
    {
        frameSprite = GetComponent<SpriteRenderer>();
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
        // Single-frame sequences never advance. Stop clears isPlaying and curSprites together, so
        // the length check only runs while a sequence is set.
        if (isPlaying && this.curSprites.Length > 1)
        {
            this.curTime += Time.deltaTime;
            float actulTime = this.intervalTime / this.timeSclae;
            // A long frame may advance several sprites here, and any leftover time stays in
            // curTime for the next Update.
            while (this.curTime >= actulTime)
            {
                this.curTime -= actulTime;
                ++this.curIndex;
                if (this.curIndex >= this.curSprites.Length)
                {
                    // With 6 sprites, index 6 wraps to 0. A non-looping animation shows frame 0
                    // again and then stops.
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
    /// Returns the first animation with an exactly equal name, or null.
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

    /// <summary>
    /// Scales this GameObject's own transform, since the renderer is on the same object.
    /// </summary>
    public void SetEffectScale(Vector3 scale)
    {
        frameSprite.transform.localScale = scale;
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
        // Turns the object back on, since Stop turns it off and a disabled object gets no Update
        // calls.
        this.gameObject.SetActive(true);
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
        frameSprite.sprite = curSprites[index];
    }

    public void Stop()
    {
        isPlaying = false;
        curSprites = null;
        // Once off, Update no longer runs, so a stopped animation costs nothing until Play is
        // called again.
        this.gameObject.SetActive(false);
        if (autoDestroy)
        {
            Destroy(this.gameObject);
        }
    }

    public void StopAndSetFrame(int index)
    {
        // The frame is set but then hidden, because Stop turns the object off.
        PlayFrame(index);
        this.Stop();
    }

    public bool IsPlaying()
    {
        return this.isPlaying;
    }
}
