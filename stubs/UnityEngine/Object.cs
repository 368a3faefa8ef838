// Stand-in for Unity's Object: names, destruction at the end of the frame, Instantiate (deep clone with
// reference remapping), FindObjectOfType and the "destroyed object equals null" comparisons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = ++nextId;
        internal bool destroyed;
        string _name = "";

        public virtual string name { get => _name; set => _name = value ?? ""; }

        internal Object CopiaRasa() { Object c = (Object)MemberwiseClone(); c.id = ++nextId; return c; }

        static bool Dead(Object o) => (object)o == null || o.destroyed;

        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b)
        {
            bool da = Dead(a), db = Dead(b);
            if (da || db) return da && db;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other == null ? destroyed : other is Object o && this == o;
        public override int GetHashCode() => id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object o) => Destroy(o, 0f);
        public static void Destroy(Object o, float t)
        {
            if (Dead(o)) return;
            Motor.AgendarDestruicao(o, Time.time + t);
        }
        public static void DestroyImmediate(Object o) { if (!Dead(o)) Motor.Destruir(o); }

        public static void DontDestroyOnLoad(Object o)
        {
            // Unity keeps only root GameObjects, or components on them, across a scene load and
            // ignores the call for a child; this stub flags a child's GameObject as well.
            GameObject g = o as GameObject ?? (o as Component)?.gameObject;
            // Flags the object itself (a root when the scene changes keeps its children with it).
            if (g != null) g.manterAoCarregar = true;
        }

        public static Object FindObjectOfType(Type type) =>
            Motor.ObjetosDaCena().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components).FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) =>
            Clonagem.Clonar(original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            (T)Clonagem.Clonar(original, position, rotation);
    }

    /// <summary>Instantiate: deep copy of a GameObject hierarchy with its components.</summary>
    static class Clonagem
    {
        static readonly Dictionary<Type, FieldInfo[]> camposPorTipo = new Dictionary<Type, FieldInfo[]>();

        internal static Object Clonar(Object original, Vector3? pos, Quaternion? rot)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject go = original as GameObject ?? (original as Component)?.gameObject;
            if (go == null)
            {
                // Plain assets (materials, clips...): a shallow copy.
                Object copia = original.CopiaRasa();
                copia.name = original.name + "(Clone)";
                return copia;
            }

            var mapa = new Dictionary<Object, Object>();
            var pares = new List<(Component de, Component para)>();
            GameObject raiz = CriarCopia(go, null, mapa, pares);
            raiz.name = go.name + "(Clone)";
            foreach (var (de, para) in pares) CopiarCampos(de, para, mapa);

            if (pos.HasValue) raiz.transform.position = pos.Value;
            else raiz.transform.position = go.transform.position;
            if (rot.HasValue) raiz.transform.rotation = rot.Value;
            else raiz.transform.rotation = go.transform.rotation;
            raiz.transform.localScale = go.transform.localScale;

            Motor.RegistrarHierarquia(raiz);
            Motor.Atualizar(raiz);
            return mapa[original];
        }

        static GameObject CriarCopia(GameObject de, Transform pai, Dictionary<Object, Object> mapa, List<(Component, Component)> pares)
        {
            GameObject para = new GameObject(de.name, false);
            para.tag = de.tag;
            para.layer = de.layer;
            para._activeSelf = de._activeSelf;
            mapa[de] = para;
            Transform t = para.transform;
            mapa[de.transform] = t;
            t.localPosition = de.transform.localPosition;
            t.localRotation = de.transform.localRotation;
            t.localScale = de.transform.localScale;
            if (pai != null) { t._parent = pai; pai.children.Add(t); }
            foreach (Component c in de.components)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.gameObject = para;
                para.components.Add(n);
                mapa[c] = n;
                pares.Add((c, n));
            }
            foreach (Transform filho in de.transform.children.ToArray())
                if (!filho.destroyed) CriarCopia(filho.gameObject, t, mapa, pares);
            return para;
        }

        static FieldInfo[] Campos(Type tipo)
        {
            if (camposPorTipo.TryGetValue(tipo, out var campos)) return campos;
            var lista = new List<FieldInfo>();
            Assembly motor = typeof(Object).Assembly;
            for (Type t = tipo; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsLiteral || f.IsInitOnly) continue;
                    bool serializado = t.Assembly == motor
                        || (f.IsPublic && (f.Attributes & FieldAttributes.NotSerialized) == 0)
                        || f.IsDefined(typeof(SerializeField), true);
                    if (serializado) lista.Add(f);
                }
            return camposPorTipo[tipo] = lista.ToArray();
        }

        static void CopiarCampos(Component de, Component para, Dictionary<Object, Object> mapa)
        {
            if (de is Behaviour b) ((Behaviour)para)._enabled = b._enabled;
            foreach (FieldInfo f in Campos(de.GetType()))
                f.SetValue(para, Remapear(f.GetValue(de), mapa));
        }

        static object Remapear(object v, Dictionary<Object, Object> mapa)
        {
            switch (v)
            {
                case null: return null;
                case Object o: return mapa.TryGetValue(o, out var n) ? n : o;
                case string _: return v;
                case Array a:
                    Array copia = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) copia.SetValue(Remapear(a.GetValue(i), mapa), i);
                    return copia;
                case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    IList nova = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in l) nova.Add(Remapear(e, mapa));
                    return nova;
                // Plain objects of other types are returned as they are, so the clone shares them
                // with the original; Unity instead gives the clone its own copy of a serializable
                // class instance held in a serialized field.
                default: return v;
            }
        }
    }
}
