// Stand-in for Unity's GameObject: components, tag, layer, activation, Find and SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool _activeSelf = true;
        /// <summary>Asset (host prefab and its children): not in the scene, gets no messages.</summary>
        internal bool ehAsset;
        /// <summary>Set by DontDestroyOnLoad: a root object so flagged survives scene loads.</summary>
        internal bool manterAoCarregar;
        string _tag = "Untagged";

        public Transform transform { get; }
        public GameObject gameObject => this;
        public string tag { get => _tag; set => _tag = value ?? "Untagged"; }
        public int layer { get; set; }

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool registrar)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            if (registrar) Motor.RegistrarHierarquia(this);
        }

        public bool activeSelf => _activeSelf;
        public bool activeInHierarchy => _activeSelf && (transform._parent == null || transform._parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            _activeSelf = value;
            Motor.Atualizar(this);
        }

        public bool CompareTag(string t) => _tag == t;

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            Motor.RegistrarComponente(c);
            Motor.AtualizarComponente(c);
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray();

        /// <summary>
        /// Only the whole name is compared here, while Unity also reads a name containing '/' as a
        /// path down the hierarchy.
        /// </summary>
        public static GameObject Find(string name) =>
            Motor.ObjetosDaCena().FirstOrDefault(g => g.activeInHierarchy && g.name == name);

        /// <summary>
        /// A tag nobody defined just gives an empty array here, where Unity throws for a tag that
        /// is not defined.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Motor.ObjetosDaCena().Where(g => g.activeInHierarchy && g._tag == tag).ToArray();

        /// <summary>Calls the method on every MonoBehaviour of this object (an IEnumerator result runs as a coroutine).</summary>
        public void SendMessage(string methodName, object value)
        {
            bool recebeu = false;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && c is MonoBehaviour && Motor.Enviar(c, methodName, value)) recebeu = true;
            if (!recebeu) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }
}
