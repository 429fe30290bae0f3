/*
 * Holds the settings for a shock wave skill run by SkillExecution_ShockWave: a bullet config,
 * travel distance, penetration count, aiming mode, and a list of emits that starts with one
 * default entry. It also holds an optional per-unit hit effect and a hit event that starts
 * disabled.
 */
using System.Collections.Generic;

namespace SydaVan.Core
{
    //冲击波
    [Skill("冲击波", 2, typeof(SkillExecution_ShockWave))]
    public class SkillConfig_ShockWave : SkillConfigBase
    {
        public BulletConfig mBulletConfig = new BulletConfig();

        public float mBulletDistance = 10f;        //设置子弹持续时间（默认子弹移动速度）
        public int mPenetrateCount = 0;      //子弹穿透次数
        public ViewPointType mViewPointType = ViewPointType.SelfDirection;     //子弹方向，目前有两种枚举：（自身朝向与选择朝向）
        public List<BulletEmitConfig> mBullets = new List<BulletEmitConfig>() { new BulletEmitConfig() };

        //伤害点效果配置
        public bool IsAttackedUnitEffect = false;
        public EffectConfig mAttackedUnitEffect = new EffectConfig();

        //单位伤害触发事件
        public EventData mEventData = new EventData() { IsEventTrigger = false };
    }
}
