/*
 * Owns the MasterEntity for a battle scene: Awake creates it and attaches a ViewComponent on
 * mBattleRoot, Update ticks the schedulers and then the entity tree, and OnDestroy tears it down.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public abstract class GameManagerBase : CustomBehaviour
    {
        /// <summary>
        /// 战场根节点
        /// </summary>
        public GameObject mBattleRoot;

        protected virtual void Awake()
        {
            MasterEntity.Create();
            // mBattleRoot has to be assigned before Awake runs, because it is handed to the view
            // component here.
            MasterEntity.Instance.AddComponent<ViewComponent>(this.mBattleRoot);
        }

        protected virtual void OnDestroy()
        {
            MasterEntity.Destroy();
        }

        protected override void Update()
        {
            base.Update();
            MasterEntity.Instance.Update(Time.deltaTime);
        }

        public virtual void OnGameStart()
        {
        }

        public virtual void OnGameOver(bool isLose)
        {
        }
    }
}
