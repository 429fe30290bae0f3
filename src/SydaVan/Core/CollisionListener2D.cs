/*
 * Turns Unity 2D trigger and collision callbacks into unit or wall events. Anything with a
 * UnitViewBase component counts as a unit, and everything else counts as a wall identified by its
 * tag.
 */
using UnityEngine;

namespace SydaVan.Core
{
    public class CollisionListener2D : CollisionListener
    {
        public void OnTriggerEnter2D(Collider2D collision)
        {
            var unit = collision.gameObject.GetComponent<UnitViewBase>();
            if (unit != null)
            {
                // The reported point is the collider's closest point to this listener.
                OnCollisionUnitEnterInvoke(unit.mUnitEntity, collision.ClosestPoint(transform.position));
            }
            else
            {
                OnCollisionWallInvoke(collision.gameObject.tag, collision.ClosestPoint(transform.position));
            }
        }

        public void OnTriggerExit2D(Collider2D collision)
        {
            var unit = collision.gameObject.GetComponent<UnitViewBase>();
            if (unit != null)
            {
                // Only unit exits are reported; leaving a wall raises nothing.
                OnCollisionUnitExitInvoke(unit.mUnitEntity);
            }
        }

        public void OnCollisionEnter2D(Collision2D collision)
        {
            var unit = collision.gameObject.GetComponent<UnitViewBase>();
            if (unit != null)
            {
                // Physical collisions report the listener's own position rather than a contact
                // point.
                OnCollisionUnitEnterInvoke(unit.mUnitEntity, transform.position);
            }
            else
            {
                OnCollisionWallInvoke(collision.gameObject.tag, transform.position);
            }
        }
    }
}
