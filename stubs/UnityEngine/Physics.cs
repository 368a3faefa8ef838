// Stand-in for Unity's physics, reduced to axis-aligned boxes: Rigidbody, colliders, collisions, triggers and rays.
// Each 0.02 s step: gravity and velocity move non-kinematic bodies; a body is pushed out of solid colliders along the
// axis of least overlap (upwards when it is sunk less than 0.05 into a box's top) and loses its velocity on that axis; the first overlap of a pair (re-armed when they separate)
// sends OnCollisionEnter or OnTriggerEnter to the MonoBehaviours of both sides.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Force = 0, Impulse = 1, Acceleration = 5 }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool useGravity = true;
        public bool isKinematic;
        public float mass = 1f;

        public void AddForce(Vector3 force) => AddForce(force, ForceMode.Force);
        public void AddForce(Vector3 force, ForceMode mode)
        {
            if (isKinematic) return;
            switch (mode)
            {
                case ForceMode.Force: velocity += force / mass * Time.fixedDeltaTime; break;
                case ForceMode.Acceleration: velocity += force * Time.fixedDeltaTime; break;
                case ForceMode.Impulse: velocity += force / mass; break;
                default: velocity += force; break;
            }
        }

        /// <summary>
        /// Sets the position at once; Unity's Rigidbody.MovePosition instead moves the body during
        /// the next physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>The Rigidbody on this object or the nearest parent.</summary>
        public Rigidbody attachedRigidbody
        {
            get
            {
                for (Transform t = transform; t != null; t = t._parent)
                {
                    var rb = t.gameObject.GetComponent<Rigidbody>();
                    if (rb != null) return rb;
                }
                return null;
            }
        }

        internal virtual Vector3 MeiaLocal => Vector3.zero;
        internal virtual Vector3 CentroLocal => Vector3.zero;

        /// <summary>World axis-aligned box (scale and rotation applied).</summary>
        internal void Caixa(out Vector3 min, out Vector3 max)
        {
            // Every collider, whatever its shape or rotation, becomes the axis-aligned box
            // enclosing its rotated local box, so spheres, capsules and rotated boxes collide and
            // take rays as larger boxes, unlike Unity, which tests their true shapes.
            Vector3 c = transform.TransformPoint(CentroLocal);
            Vector3 s = transform.lossyScale, m = MeiaLocal;
            m = new Vector3(Math.Abs(s.x * m.x), Math.Abs(s.y * m.y), Math.Abs(s.z * m.z));
            Quaternion r = transform.rotation;
            Vector3 ax = r * new Vector3(m.x, 0, 0), ay = r * new Vector3(0, m.y, 0), az = r * new Vector3(0, 0, m.z);
            Vector3 e = new Vector3(Math.Abs(ax.x) + Math.Abs(ay.x) + Math.Abs(az.x),
                                    Math.Abs(ax.y) + Math.Abs(ay.y) + Math.Abs(az.y),
                                    Math.Abs(ax.z) + Math.Abs(ay.z) + Math.Abs(az.z));
            min = c - e;
            max = c + e;
        }

        internal bool Conta => !destroyed && enabled && !gameObject.ehAsset && gameObject.activeInHierarchy;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override Vector3 CentroLocal => center;
        internal override Vector3 MeiaLocal => size / 2f;
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        internal override Vector3 CentroLocal => center;
        internal override Vector3 MeiaLocal
        {
            get
            {
                // A sphere stays round: the largest scale axis sets its size.
                Vector3 s = transform.lossyScale;
                float k = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                return new Vector3(radius * k / Div(s.x), radius * k / Div(s.y), radius * k / Div(s.z));
            }
        }
        static float Div(float v) => v == 0f ? 1f : Math.Abs(v);
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>0 = X, 1 = Y, 2 = Z.</summary>
        public int direction = 1;
        internal override Vector3 CentroLocal => center;
        internal override Vector3 MeiaLocal
        {
            get
            {
                Vector3 m = new Vector3(radius, radius, radius);
                m[direction] = Math.Max(height / 2f, radius);
                return m;
            }
        }
    }

    public struct ContactPoint
    {
        public Vector3 point { get; internal set; }
        public Vector3 normal { get; internal set; }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
        public ContactPoint[] contacts { get; internal set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>
        /// Unity's DefaultRaycastLayers leaves out the Ignore Raycast layer (layer 2); -1 here
        /// makes default rays and linecasts hit every layer.
        /// </summary>
        public const int DefaultRaycastLayers = -1;
        public static Vector3 gravity { get; set; } = new Vector3(0, -9.81f, 0);

        /// <summary>Pairs in contact (by collider ids); a pair sends Enter again only after separating.</summary>
        static readonly HashSet<(int, int)> contatos = new HashSet<(int, int)>();
        const float folga = 0.01f, degrau = 0.05f;

        static (int, int) Par(Collider a, Collider b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);

        internal static void Passo()
        {
            float dt = Time.fixedDeltaTime;
            var colliders = Motor.ComponentesDaCena().OfType<Collider>().Where(c => c.Conta).ToList();
            var corpos = Motor.ComponentesDaCena().OfType<Rigidbody>().Where(r => r.gameObject.activeInHierarchy).ToList();
            var donos = colliders.ToDictionary(c => c, c => c.attachedRigidbody);

            foreach (Rigidbody rb in corpos)
            {
                if (rb.isKinematic) continue;
                if (rb.useGravity) rb.velocity += gravity * dt;
                rb.transform.position += rb.velocity * dt;
            }

            var vistos = new HashSet<(int, int)>();
            var eventos = new List<(Collider a, Collider b, Vector3 normalParaA, Vector3 ponto, bool gatilho)>();
            foreach (Rigidbody rb in corpos)
                foreach (Collider a in colliders)
                {
                    if (donos[a] != rb) continue;
                    foreach (Collider b in colliders)
                    {
                        Rigidbody rbB = donos[b];
                        if (rbB == rb || b.gameObject == a.gameObject) continue;
                        var par = Par(a, b);
                        a.Caixa(out Vector3 amin, out Vector3 amax);
                        b.Caixa(out Vector3 bmin, out Vector3 bmax);
                        // Penetration on each axis (negative = gap).
                        Vector3 pen = Vector3.Min(amax, bmax) - Vector3.Max(amin, bmin);
                        if (pen.x < -folga || pen.y < -folga || pen.z < -folga) continue;
                        vistos.Add(par);
                        if (pen.x <= 0 || pen.y <= 0 || pen.z <= 0) continue; // touching: keeps the contact

                        Vector3 ca = (amin + amax) / 2f, cb = (bmin + bmax) / 2f;
                        int eixo = pen.x <= pen.y && pen.x <= pen.z ? 0 : pen.y <= pen.z ? 1 : 2;
                        // Step offset: a body barely sunk into the top of a box stands on it (so it runs across
                        // the joint of two floor boxes instead of hitting the next one's side).
                        if (pen.y <= degrau && ca.y > cb.y) eixo = 1;
                        float sinal = ca[eixo] >= cb[eixo] ? 1f : -1f;
                        Vector3 normal = Vector3.zero;
                        normal[eixo] = sinal;
                        Vector3 ponto = (Vector3.Max(amin, bmin) + Vector3.Min(amax, bmax)) / 2f;
                        ponto[eixo] = sinal > 0 ? bmax[eixo] : bmin[eixo];
                        bool gatilho = a.isTrigger || b.isTrigger;

                        if (!gatilho && !rb.isKinematic)
                        {
                            Vector3 desloc = Vector3.zero;
                            desloc[eixo] = sinal * pen[eixo];
                            rb.transform.position += desloc;
                            Vector3 v = rb.velocity;
                            if (v[eixo] * sinal < 0) { v[eixo] = 0; rb.velocity = v; }
                        }

                        if (contatos.Add(par))
                        {
                            bool algumDinamico = !rb.isKinematic || (rbB != null && !rbB.isKinematic);
                            if (gatilho || algumDinamico) eventos.Add((a, b, normal, ponto, gatilho));
                        }
                    }
                }

            contatos.IntersectWith(vistos);
            // Only Enter messages are sent; Unity also sends OnCollisionStay, OnCollisionExit,
            // OnTriggerStay and OnTriggerExit, which this stub never calls.
            foreach (var (a, b, normal, ponto, gatilho) in eventos)
            {
                if (gatilho)
                {
                    Enviar(a, "OnTriggerEnter", b);
                    Enviar(b, "OnTriggerEnter", a);
                }
                else
                {
                    Enviar(a, "OnCollisionEnter", Colisao(b, a, normal, ponto));
                    Enviar(b, "OnCollisionEnter", Colisao(a, b, -normal, ponto));
                }
            }
        }

        static Collision Colisao(Collider outro, Collider este, Vector3 normal, Vector3 ponto) => new Collision
        {
            collider = outro,
            contacts = new[] { new ContactPoint { point = ponto, normal = normal } }
        };

        /// <summary>Sends to the MonoBehaviours of the collider's object (and of its Rigidbody's object if another).</summary>
        static void Enviar(Collider receptor, string mensagem, object arg)
        {
            if (receptor.destroyed) return;
            var objs = new List<GameObject> { receptor.gameObject };
            GameObject dono = receptor.attachedRigidbody?.gameObject;
            if (dono != null && dono != receptor.gameObject) objs.Add(dono);
            foreach (GameObject g in objs)
                foreach (Component c in g.components.ToArray())
                    if (c is MonoBehaviour mb && !mb.destroyed && mb.ligado) Motor.Enviar(mb, mensagem, arg);
        }

        // ---- rays ----
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers) =>
            Raycast(origin, direction, out _, maxDistance, layerMask);

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            hitInfo = default;
            Vector3 d = direction.normalized;
            float melhor = maxDistance;
            bool achou = false;
            foreach (Collider c in Motor.ComponentesDaCena().OfType<Collider>())
            {
                if (!c.Conta || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                c.Caixa(out Vector3 min, out Vector3 max);
                if (Dentro(origin, min, max)) continue;
                if (Raio(origin, d, min, max, out float t) && t <= melhor)
                {
                    melhor = t;
                    achou = true;
                    hitInfo = new RaycastHit { collider = c };
                }
            }
            return achou;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers) => Linecast(start, end, out _, layerMask);
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers) =>
            Raycast(start, end - start, out hitInfo, (end - start).magnitude, layerMask);

        static bool Dentro(Vector3 p, Vector3 min, Vector3 max) =>
            p.x > min.x && p.x < max.x && p.y > min.y && p.y < max.y && p.z > min.z && p.z < max.z;

        /// <summary>Slab test: distance to the box entry.</summary>
        static bool Raio(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t)
        {
            float tmin = 0f, tmax = float.PositiveInfinity;
            t = 0f;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-8f)
                {
                    if (o[i] < min[i] || o[i] > max[i]) return false;
                    continue;
                }
                float t1 = (min[i] - o[i]) / d[i], t2 = (max[i] - o[i]) / d[i];
                if (t1 > t2) (t1, t2) = (t2, t1);
                if (t1 > tmin) tmin = t1;
                tmax = Math.Min(tmax, t2);
                if (tmin > tmax) return false;
            }
            t = tmin;
            return true;
        }
    }
}
