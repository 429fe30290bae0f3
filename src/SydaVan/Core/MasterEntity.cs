/*
 * Single root entity that owns the timer and the battle context and drives component updates each
 * frame. Create builds it once. Destroy clears it, so a later Create builds a fresh one.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

namespace SydaVan.Core
{
    public sealed class MasterEntity : Entity
    {
        public static MasterEntity Instance
        {
            get; private set;
        }

        public Dictionary<Type, List<Entity>> Entities 
        {
            get; private set;
        } = new Dictionary<Type, List<Entity>>();

        public List<Component> AllComponents
        {
            get; private set;
        } = new List<Component>();

        public List<UpdateComponent> UpdateComponents
        {
            get;private set;
        } = new List<UpdateComponent>();

        private MasterEntity()
        {
        }

        /// <summary>
        /// Init runs only on first creation. Later calls return the same instance.
        /// </summary>
        public static MasterEntity Create()
        {
            if (Instance == null)
            {
                Instance = new MasterEntity();
                Instance.Init();
            }
            return Instance; 
        }

        private void Init()
        {
            // Both children get an UpdateComponent, so they take part in the per-frame updates.
            var timerComponent = CreateWithParent<ET.TimerComponent>(this);
            timerComponent.AddComponent<UpdateComponent>();
            var battleComponent = CreateWithParent<BattleContext>(this);
            battleComponent.AddComponent<UpdateComponent>();
        }

        public static void Destroy()
        {
            if (Instance == null)
            {
                return;
            }
            Entity.Destroy(Instance);
            Instance = null;
        }


        public override void Update(float dt)
        {
            if (AllComponents.Count == 0)
            {
                return;
            }
            // Iterates backward so that removing a disposed component does not skip the next one.
            // Disabled components stay in the list but are not updated.
            for (int index = AllComponents.Count - 1; index >= 0; --index)
            {
                var component = AllComponents[index];
                if (component.IsDisposed == true)
                {
                    AllComponents.RemoveAt(index);
                }
                else if (component.Disable == false)
                {
                    component.Update(dt);
                }
            }
        }
    }
}
