/*
 * Forwards each Update it receives to its owning entity, so that entity ticks every frame.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class UpdateComponent : Component
    {
        public override bool Enable { get; set; } = true;

        public override void Update(float dt)
        {
            Entity.Update(dt);
        }
    }
}
