// Stand-in for Unity's Input (keys, virtual buttons/axes, mouse button 0 and touches), fed by the host.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
        UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }

    public enum TouchPhase { Began, Moved, Stationary, Ended }

    public struct Touch
    {
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        // One frame of input: what the host queued becomes current at BeginFrame.
        internal class Quadro
        {
            public readonly HashSet<KeyCode> teclas = new HashSet<KeyCode>();
            public readonly Dictionary<string, float> botoes = new Dictionary<string, float>();
            public readonly List<Touch> toques = new List<Touch>();
            public bool mouseHeld, mouseUp;
            public Vector2 ponteiro;          // IMGUI coordinates (top-left origin)
        }

        internal static Quadro proximo = new Quadro();
        internal static Quadro atual = new Quadro();

        internal static void BeginFrame()
        {
            atual = proximo;
            proximo = new Quadro();
            Advertisements.Advertisement.AvancarQuadro();
        }
        internal static void EndFrame() { atual = new Quadro(); }

        public static bool GetKeyDown(KeyCode k) => atual.teclas.Contains(k);
        /// <summary>
        /// Both read the same queued names, so a button counts as down in every frame the host
        /// queues it, and an unknown name gives false. Unity throws for an unknown name.
        /// </summary>
        public static bool GetButtonDown(string nome) => atual.botoes.ContainsKey(nome);
        public static bool GetButton(string nome) => atual.botoes.ContainsKey(nome);
        public static float GetAxis(string nome) => atual.botoes.TryGetValue(nome, out float v) ? v : 0f;

        public static bool GetMouseButtonUp(int b) => b == 0 && atual.mouseUp;

        public static int touchCount => atual.toques.Count;
        public static Touch GetTouch(int i) => atual.toques[i];
    }
}
