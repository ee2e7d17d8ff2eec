// A plain stand-in for Unity's physics and vector maths, not the real thing: bodies that fall and
// move in fixed steps, sphere and box colliders centred on their objects, contact messages, and
// OverlapSphere. Bodies stop at colliders that have no Rigidbody; nothing else responds to contact.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 up => new Vector3(0, 1, 0);
        public static Vector3 down => new Vector3(0, -1, 0);
        public static Vector3 left => new Vector3(-1, 0, 0);
        public static Vector3 right => new Vector3(1, 0, 0);
        public static Vector3 forward => new Vector3(0, 0, 1);
        public float magnitude => MathF.Sqrt(x * x + y * y + z * z);

        public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
        public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
    }

    // A turn about z only, in degrees anticlockwise.
    public struct Quaternion
    {
        public float angleZ;
        public static Quaternion identity => new Quaternion();

        public static Vector3 operator *(Quaternion rotation, Vector3 point)
        {
            var (sin, cos) = MathF.SinCos(rotation.angleZ * MathF.PI / 180);
            return new Vector3(point.x * cos - point.y * sin, point.x * sin + point.y * cos, point.z);
        }
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1;
        public Vector3 velocity;

        // Acts over one step, like Unity's default force mode.
        public void AddRelativeForce(Vector3 force) => velocity += transform.rotation * force * (Time.deltaTime / mass);
    }

    public abstract class Collider : Component
    {
        // How far the point lies outside this collider.
        internal abstract float Gap(Vector3 point);
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override float Gap(Vector3 point) => Math.Max(0, (point - transform.position).magnitude - radius);
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);

        internal override float Gap(Vector3 point)
        {
            var d = point - transform.position;
            return new Vector3(Math.Max(0, Math.Abs(d.x) - size.x / 2), Math.Max(0, Math.Abs(d.y) - size.y / 2), Math.Max(0, Math.Abs(d.z) - size.z / 2)).magnitude;
        }
    }

    public class Collision
    {
        public GameObject gameObject;
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static Collider[] OverlapSphere(Vector3 position, float radius) =>
            Colliders().Where(c => c.Gap(position) <= radius).ToArray();

        static List<Collider> Colliders() => Engine.scene.SelectMany(g => g.components.OfType<Collider>()).ToList();

        // Whether collider a, centred at at, touches b; only a sphere on one side is looked at.
        static bool Touch(Collider a, Vector3 at, Collider b) =>
            a is SphereCollider sphere ? b.Gap(at) <= sphere.radius : b is SphereCollider other && a.Gap(b.transform.position) <= other.radius;

        internal static void Step()
        {
            var all = Colliders();
            var moving = all.Where(c => c.rigidbody != null && !c.rigidbody.isKinematic).ToList();
            var before = new Dictionary<Collider, Vector3>();
            foreach (var m in moving)
            {
                var body = m.rigidbody;
                before[m] = m.transform.position;
                if (body.useGravity)
                    body.velocity += Vector3.down * (9.81f * Time.deltaTime);
                m.transform.position += body.velocity * Time.deltaTime;
            }
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            foreach (var m in moving)
                foreach (var c in all)
                    if (c != m && !now.Contains((c, m)) && Touch(m, m.transform.position, c))
                    {
                        now.Add((m, c));
                        if (!touching.Contains((m, c)) && !touching.Contains((c, m)))
                            entered.Add((m, c));
                    }
            touching = now;
            // A body moving into a collider that has no Rigidbody stops where it was.
            foreach (var m in moving)
                if (all.Any(c => c.rigidbody == null && Touch(m, m.transform.position, c) && !Touch(m, before[m], c)))
                {
                    m.transform.position = before[m];
                    m.rigidbody.velocity = new Vector3();
                }
            foreach (var (a, b) in entered)
            {
                Engine.Send(a.gameObject, "OnCollisionEnter", new Collision { gameObject = b.gameObject });
                Engine.Send(b.gameObject, "OnCollisionEnter", new Collision { gameObject = a.gameObject });
            }
        }
    }
}
