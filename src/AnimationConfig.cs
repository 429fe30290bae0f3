/*
 * Per-model animation settings: attack and skill durations, the moment of each hit point, a
 * radius, and two anchor objects.
 */
using UnityEngine;

public class AnimationConfig : MonoBehaviour
{
    /// <summary>
    /// Time remaining after the hit point; the defaults give 1 - 0.4 = 0.6.
    /// </summary>
    public float mAttackPointLeftTime { get { return mAttackTime - mAttackPointTime; } }
    public float mSkillPointLeftTime { get { return mSkillTime - mSkillPointTime; } }


    [Range(0.1f, 10.0f)]
    public float mModeRadius = 0.5f;
    public float mAttackTime = 1f;
    public float mAttackPointTime = 0.4f;
    public float mSkillTime = 1f;
    public float mSkillPointTime = 0.4f;
    public GameObject mPointBulletLaunch;
    public GameObject mPointAttack;
}
