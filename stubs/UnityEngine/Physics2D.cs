// Stand-in for the engine's 2D physics: bodies moved by velocity, gravity on dynamic bodies,
// circle colliders that all act as triggers, and area effectors. Written from the scripts' use.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float angularDrag = 0.05f;
        public float gravityScale = 1;
        public bool isKinematic;
        public float rotation { get => transform.angle; set => transform.angle = value; }
    }

    /// <summary>A circle around its object's position.</summary>
    public class Collider2D : Component
    {
        public float radius = 0.5f;

        internal bool Overlaps(Collider2D other)
        {
            float dx = transform.position.x - other.transform.position.x, dy = transform.position.y - other.transform.position.y;
            return other != this && dx * dx + dy * dy < (radius + other.radius) * (radius + other.radius);
        }
    }

    /// <summary>Pushes dynamic bodies inside its object's collider along the object's angle plus forceAngle.</summary>
    public class AreaEffector2D : Component
    {
        public float forceAngle, forceMagnitude, drag;
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        internal static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

        /// <summary>
        /// Runs once per Engine.Frame with that frame's scaled time, whereas the engine steps 2D
        /// physics on its own fixed timestep.
        /// </summary>
        internal static void Step(float dt)
        {
            var bodies = Object.FindObjectsOfType<Rigidbody2D>();
            var colliders = Object.FindObjectsOfType<Collider2D>();
            var effectors = Object.FindObjectsOfType<AreaEffector2D>();
            foreach (var body in bodies)
            {
                if (!body.isKinematic)
                {
                    body.velocity.x += gravity.x * body.gravityScale * dt;
                    body.velocity.y += gravity.y * body.gravityScale * dt;
                    var own = body.GetComponent<Collider2D>();
                    foreach (var effector in effectors)
                    {
                        var area = effector.GetComponent<Collider2D>();
                        if (own == null || area == null || !own.Overlaps(area)) continue;
                        double angle = (effector.transform.angle + effector.forceAngle) * Math.PI / 180;
                        body.velocity.x = (body.velocity.x + (float)Math.Cos(angle) * effector.forceMagnitude * dt) / (1 + effector.drag * dt);
                        body.velocity.y = (body.velocity.y + (float)Math.Sin(angle) * effector.forceMagnitude * dt) / (1 + effector.drag * dt);
                    }
                }
                body.angularVelocity /= 1 + body.angularDrag * dt;
                body.transform.position.x += body.velocity.x * dt;
                body.transform.position.y += body.velocity.y * dt;
                body.rotation += body.angularVelocity * dt;
            }
            // A contact starts when a dynamic body's collider begins to overlap another active collider;
            // contacts of objects that are no longer active are forgotten.
            var now = new HashSet<(Collider2D, Collider2D)>(bodies.Where(b => !b.isKinematic)
                .Select(b => b.GetComponent<Collider2D>()).Where(c => c != null)
                .SelectMany(c => colliders.Where(c.Overlaps).Select(o => (c, o))));
            foreach (var (mine, other) in now.Except(contacts))
            {
                if (!mine.gameObject.activeInHierarchy || !other.gameObject.activeInHierarchy) continue;
                other.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Send(b, "OnTriggerEnter2D", mine));
                mine.gameObject.components.OfType<MonoBehaviour>().ToList().ForEach(b => Engine.Send(b, "OnTriggerEnter2D", other));
            }
            contacts = now;
        }
    }
}
