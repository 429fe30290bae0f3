/*
 * On start, looks up the creator's cricket by the ID on its GameUnitView and shows that cricket's
 * icon, loaded from the Cricket image folder, on the child sprite.
 */
using ET;
using UnityEngine;

namespace SydaVan.Core
{
    /// <summary>
    /// 气势特效
    /// </summary>
    public class EffectMomentum : EffectBase
    {
        private void Start()
        {
            var mImage = GetComponentInChildren<SpriteRenderer>();
            var name = (mCreatorUnit.mUnitViewComponent.mUnitView as GameUnitView).mCricketID;
            var config = StaticDataInterface.Crickets.GetCricket(name);
            var icon = ResourceManager.Instance.LoadResource<Sprite>("Image/Game/Cricket/" + config.Icon);
            mImage.sprite = icon;
        }
    }
}
