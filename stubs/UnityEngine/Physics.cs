// A stand-in for the Unity engine: a simple rigidbody and box triggers, stepped by the frame loop.
using System;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        Vector3 force;

        public void AddForce(Vector3 force)
        {
            this.force += force;
        }

        // Mass 1: the force acts over one step, then the velocity carries the position.
        internal void Step(float step)
        {
            velocity += force * step;
            force = Vector3.zero;
            transform.position += velocity * step;
        }
    }

    // An axis-aligned box of the given size around its object's position.
    public class Collider : Component
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal bool Overlaps(Collider other)
        {
            Vector3 a = transform.position, b = other.transform.position;
            return Math.Abs(a.x - b.x) * 2 < size.x + other.size.x
                && Math.Abs(a.y - b.y) * 2 < size.y + other.size.y
                && Math.Abs(a.z - b.z) * 2 < size.z + other.size.z;
        }
    }
}
