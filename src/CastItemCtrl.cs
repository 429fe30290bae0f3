// 投掷出来的罩子。


using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CastItemCtrl : MonoBehaviour
{
    public SpriteRenderer mCageIcon;

    public Sprite[] mCageSprites; //0:黄金罩子， 1：普通罩子

    /// <summary>
    /// Flight speed; the throw distance divided by this gives the tween duration.
    /// </summary>
    private float mSpeed = 20f;

    void Start()
    {
    }

    void OnDestroy(){
        // Kills every tween targeted at this GameObject, including the sequence from InitItem,
        // which sets this target.
        DOTween.Kill(this.gameObject);
    }

    void Update()
    {
    }

    public void UpdateCage(){
        if(UserModel.Instance.mIsSuperCage)
        {
            this.mCageIcon.sprite = this.mCageSprites[0];
        }
        else
        {
            this.mCageIcon.sprite = this.mCageSprites[1];
        }
    }

    /// <summary>
    /// Turns the cage toward pos and tweens it there while it rotates upright and shrinks, then
    /// shakes it. Returns the total time.
    /// </summary>
    public float InitItem(Vector3 pos)
    {

        AudioManager.Instance.PlaySound("Sound/CageUp");

        //旋转出手角度
        float distance = Vector3.Distance(this.transform.position, pos);
        // The angle of the flight direction from straight up; a target to the left makes it
        // negative.
        float angle = Vector2.Angle(Vector2.up, pos - this.transform.position);
        if(pos.x < this.transform.position.x)
        {
            angle = angle * -1;
        }
        
        this.transform.localEulerAngles = new Vector3(0, 0, angle);

        float curTime = distance/this.mSpeed;
        // Scale is computed before the clamp: a distance of 10 gives curTime 0.5 and scale 0.75,
        // while a distance of 4 gives scale 0.9 but curTime is clamped to 0.5.
        float scale = 1 - curTime * 0.5f;
        if(curTime <= 0.5f)
        {
            curTime = 0.5f;
        }
        

        Sequence seq = DOTween.Sequence().SetTarget(this.gameObject);
        seq.Append(this.transform.DORotate(Vector3.zero, curTime, RotateMode.Fast)
            .SetEase(Ease.InCirc));

        seq.Join(this.transform.DOMove(pos, curTime ).SetEase(Ease.Linear));

        seq.Join(this.transform.DOScale(Vector3.one*scale, curTime).SetEase(Ease.Linear));
        seq.AppendCallback(()=>{
            AudioManager.Instance.PlaySound("Sound/CageDown");
        });
        // The shake lasts 1 s, which is the +1 in the returned time.
        seq.Append(this.transform.DOShakeRotation(1, new Vector3(0, 0, 20), 10, 40, true));
        seq.OnComplete(()=>{
            this.gameObject.SetActive(false);
            this.gameObject.transform.localPosition = Vector3.zero;
            this.gameObject.transform.localScale = Vector3.one;
        });

        // The caller can wait this long, flight plus shake, before acting on the throw.
        return curTime + 1;
    }
}
