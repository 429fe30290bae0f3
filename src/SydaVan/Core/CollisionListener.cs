/*
 * Abstract source of collision events for units entering and leaving and for walls. Subclasses
 * raise them through the protected invokers, because C# events can only be invoked inside their
 * declaring class.
 */
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public abstract class CollisionListener : CustomBehaviour
    {
        public event Action<UnitEntity, Vector3> OnCollisionUnitEnter;
        public event Action<UnitEntity> OnCollisionUnitExit;
        public event Action<string, Vector3> OnCollisionWall;

        protected void OnCollisionUnitEnterInvoke(UnitEntity unitEntity, Vector3 position)
        {
            OnCollisionUnitEnter?.Invoke(unitEntity, position);
        }

        protected void OnCollisionUnitExitInvoke(UnitEntity unitEntity)
        {
            OnCollisionUnitExit?.Invoke(unitEntity);
        }

        protected void OnCollisionWallInvoke(string tag, Vector3 position)
        {
            OnCollisionWall?.Invoke(tag, position);
        }
    }
}
