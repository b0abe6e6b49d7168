using UnityEngine;

public class Controller2D : MonoBehaviour
{
    public LayerMask collisionMask;
    public CollisionInfo collisions;

    public struct CollisionInfo
    {
        public bool below;
    }

    /// <summary>
    /// A fall is cast straight down from the bottom of the box over its length against collisionMask, and cut
    /// so the box rests on what it meets; below tells whether it did. A rise and sideways moves pass unchanged.
    /// </summary>
    public void Move(Vector3 displacement)
    {
        collisions.below = false;
        if (displacement.y < 0)
        {
            BoxCollider2D box = GetComponent<BoxCollider2D>();
            Vector3 bottom = transform.position + new Vector3(box.offset.x, box.offset.y - box.size.y / 2);
            RaycastHit2D hit = Physics2D.Raycast(bottom, Vector2.down, -displacement.y, collisionMask);
            if (hit)
            {
                displacement.y = -hit.distance;
                collisions.below = true;
            }
        }
        transform.Translate(displacement);
    }
}
