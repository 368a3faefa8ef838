// Stand-in for Unity's player loop: scene object lists, lifecycle messages by reflection, destruction and the frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    internal static class Motor
    {
        /// <summary>Live scene objects and components in creation order (assets are not here).</summary>
        static readonly List<GameObject> objetos = new List<GameObject>();
        static readonly List<Component> componentes = new List<Component>();
        static readonly List<(Object alvo, float quando)> destruicoes = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> metodos = new Dictionary<(Type, string), MethodInfo>();
        static float acumuladoFisica;

        internal static IEnumerable<GameObject> ObjetosDaCena() => objetos.Where(g => !g.destroyed);
        internal static IEnumerable<Component> ComponentesDaCena() => componentes.Where(c => !c.destroyed);

        // ---- registration ----
        internal static void RegistrarHierarquia(GameObject g)
        {
            if (g.ehAsset) return;
            objetos.Add(g);
            foreach (Component c in g.components) componentes.Add(c);
            foreach (Transform t in g.transform.children) RegistrarHierarquia(t.gameObject);
        }

        internal static void RegistrarComponente(Component c)
        {
            if (!c.gameObject.ehAsset) componentes.Add(c);
        }

        internal static void TornarAsset(GameObject g)
        {
            g.ehAsset = true;
            objetos.Remove(g);
            foreach (Component c in g.components) componentes.Remove(c);
            foreach (Transform t in g.transform.children) TornarAsset(t.gameObject);
        }

        // ---- messages ----
        static MethodInfo Metodo(Type tipo, string nome)
        {
            if (metodos.TryGetValue((tipo, nome), out var m)) return m;
            for (Type t = tipo; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(x => x.Name == nome && x.GetParameters().Length <= 1)
                    .OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
            return metodos[(tipo, nome)] = m;
        }

        /// <summary>Calls a message on one component by reflection; an IEnumerator result runs as a coroutine.
        /// Returns false when the component has no such method.</summary>
        internal static bool Enviar(Component c, string mensagem, object arg)
        {
            MethodInfo m = Metodo(c.GetType(), mensagem);
            if (m == null) return false;
            object r;
            try { r = m.Invoke(c, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Excecao(e.InnerException); return true; }
            if (r is IEnumerator e2 && c is MonoBehaviour mb) mb.StartCoroutine(e2);
            return true;
        }

        /// <summary>As in Unity, an exception in a script is logged and the frame goes on.</summary>
        internal static void Excecao(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
        }

        // ---- activation ----
        /// <summary>Sends Awake/OnEnable/OnDisable so every component of g's hierarchy matches its state.</summary>
        internal static void Atualizar(GameObject g)
        {
            if (g.ehAsset || g.destroyed) return;
            foreach (Component c in g.components.ToArray()) AtualizarComponente(c);
            foreach (Transform t in g.transform.children.ToArray()) Atualizar(t.gameObject);
        }

        internal static void AtualizarComponente(Component c)
        {
            if (!(c is Behaviour b) || c.gameObject.ehAsset || c.destroyed) return;
            bool ativo = c.gameObject.activeInHierarchy;
            if (ativo && !b.acordado)
            {
                b.acordado = true;
                Enviar(b, "Awake", null);
                if (b.destroyed || !c.gameObject.activeInHierarchy) return;
            }
            if (!ativo && b is MonoBehaviour mb) Coroutine.PararTodas(mb);
            bool deve = ativo && b._enabled;
            if (deve == b.ligado) return;
            b.ligado = deve;
            Enviar(b, deve ? "OnEnable" : "OnDisable", null);
        }

        // ---- destruction ----
        internal static void AgendarDestruicao(Object o, float quando)
        {
            if (!destruicoes.Any(d => ReferenceEquals(d.alvo, o) && d.quando <= quando)) destruicoes.Add((o, quando));
        }

        internal static void Destruir(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (Transform t in g.transform.children.ToArray()) Destruir(t.gameObject);
                foreach (Component c in g.components.ToArray()) if (!(c is Transform)) Destruir(c);
                g.destroyed = true;
                g.transform.destroyed = true;
                g.transform._parent?.children.Remove(g.transform);
            }
            else if (o is Component c)
            {
                // A Transform is kept silently here, where Unity refuses to destroy one and logs
                // an error.
                if (c is Transform) return;
                if (c is Behaviour b && !c.gameObject.ehAsset)
                {
                    if (b.ligado) { b.ligado = false; Enviar(b, "OnDisable", null); }
                    if (b is MonoBehaviour mb) Coroutine.PararTodas(mb);
                    if (b.acordado) Enviar(b, "OnDestroy", null);
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else o.destroyed = true;
        }

        static void DestruicoesPendentes()
        {
            while (true)
            {
                var vencidas = destruicoes.Where(d => d.quando <= Time.time).ToList();
                if (vencidas.Count == 0) break;
                destruicoes.RemoveAll(d => d.quando <= Time.time);
                foreach (var d in vencidas) Destruir(d.alvo);
            }
        }

        /// <summary>Scene change: destroys every scene object not kept by DontDestroyOnLoad.</summary>
        internal static void LimparCena()
        {
            foreach (GameObject g in objetos.ToArray())
                if (!g.destroyed && g.transform._parent == null && !g.manterAoCarregar) Destruir(g);
            Compactar();
        }

        static void Compactar()
        {
            objetos.RemoveAll(g => g.destroyed);
            componentes.RemoveAll(c => c.destroyed);
        }

        // ---- the frame ----
        static void ParaCada(string mensagem, Func<MonoBehaviour, bool> filtro)
        {
            foreach (Component c in componentes.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.ligado && filtro(mb)) Enviar(mb, mensagem, null);
        }

        internal static void Quadro()
        {
            Time.AvancarQuadro();
            Input.BeginFrame();

            foreach (Component c in componentes.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed && mb.ligado && !mb.iniciado)
                {
                    mb.iniciado = true;
                    Enviar(mb, "Start", null);
                }

            acumuladoFisica += Time.deltaTime;
            while (acumuladoFisica >= Time.fixedDeltaTime - 1e-6f)
            {
                acumuladoFisica -= Time.fixedDeltaTime;
                Time.emFixo = true;
                ParaCada("FixedUpdate", mb => mb.iniciado);
                Physics.Passo();
                Time.emFixo = false;
            }
            // No LateUpdate is ever sent in this loop, unlike Unity, which calls it after Update
            // and the coroutines.
            ParaCada("Update", mb => mb.iniciado);
            Coroutine.Retomar();

            Renderer.VerificarVisibilidade();

            GUI.BeginFrame();
            // OnGUI runs once per frame here, where Unity calls it once for each GUI event, layout
            // and repaint among them.
            ParaCada("OnGUI", mb => { if (mb.iniciado) GUI.Reiniciar(); return mb.iniciado; }); // each script starts with a fresh GUI state, as in Unity
            GUI.EndFrame();

            Input.EndFrame();

            // Pending destroys run after OnGUI here, where Unity carries out Destroy after the
            // Update loop and before rendering.
            DestruicoesPendentes();
            Compactar();
            SceneManager.CargaPendente();
        }
    }
}
