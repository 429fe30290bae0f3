/*
 * Base class for entity components, with virtual Setup, Update and OnDestroy hooks and an Enable
 * flag that Disable mirrors. Dispose only sets IsDisposed.
 */
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public class Component : IDisposable
    {
        public Entity Entity { get; set; }

        public bool IsDisposed { get; set; }

        public bool Disable
        {
            get
            {
                return !Enable;
            }
        }

        public virtual bool Enable { get; set; } = true;

        public virtual void Setup(object initData = null)
        {

        }

        public virtual void Update(float dt)
        {

        }

        public virtual void OnDestroy()
        {

        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }
}
