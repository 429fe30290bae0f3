/*
 * Editor settings for the dash run by SkillExecution_TuJi: slide speed and fallback distance, the
 * delay before an optional follow-up skill in mSkillData, and optional effects at the start and
 * end points.
 */
using UnityEngine;

namespace SydaVan.Core
{
    [SkillAttribute("突击", 3, typeof(SkillExecution_TuJi))]
    public class SkillConfig_TuJi : SkillConfigBase
    {
        protected override string InfoLabel { get; set; } = "突击，向目标移动，移动结束后释放技能";
        public SkillDataObject mSkillData;
        public float mSpeed = 5.0f;
        public float mMaxLength = 5.0f;
        public float mSkillDelayTime = 0.5f;
        public bool IsStartPointEffect = false;
        public bool IsEndPointEffect = false;
        public EffectConfig mStartPointEffect = new EffectConfig();
        public EffectConfig mEndPointEffect = new EffectConfig();
    }
}
