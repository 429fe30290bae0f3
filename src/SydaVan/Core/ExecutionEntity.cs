/*
 * Base for work that starts with BeginExecute and ends with EndExecute. EndExecute runs the
 * completion callback once and destroys the entity; subclasses put their work in Executing.
 */
using System;

namespace SydaVan.Core
{
    public class ExecutionEntity : Entity
    {
        public UnitEntity mExecutor;
        public Action mCompeletedCallback;

        public object mInitData;
        public override void Awake(object initData = null)
        {
            base.Awake(initData);
            AddComponent<UpdateComponent>();
            mInitData = initData;
        }
        public virtual void BeginExecute()
        {
            Executing();
        }

        public virtual void Executing()
        {
        }


        public virtual void EndExecute()
        {
            // A call after destruction does nothing, so the completion callback cannot run twice.
            if (IsDisposed)
            {
                return;
            }
            mCompeletedCallback?.Invoke();
            mCompeletedCallback = null;
            Entity.Destroy(this);
        }
    }
}
