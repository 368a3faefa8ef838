// Stand-in for Unity's Component, Behaviour and MonoBehaviour (enabled, coroutines, print).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        /// <summary>OnEnable sent and OnDisable not yet (active object and enabled).</summary>
        internal bool ligado;
        internal bool acordado, iniciado;

        public bool enabled
        {
            get => _enabled;
            set { if (_enabled == value) return; _enabled = value; Motor.AtualizarComponente(this); }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Iniciar(this, routine);

        public static void print(object message) => Debug.Log(message);
    }
}
