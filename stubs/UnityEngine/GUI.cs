// Stand-in for Unity's immediate-mode GUI (GUI, GUIStyle, GUISkin): draws nothing, records every control
// drawn in a frame (see Hosting.DrawnControl) and answers the host's injected clicks.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine.Hosting;

namespace UnityEngine
{
    public class GUIStyleState
    {
        public Texture2D background;
    }

    public class GUIStyle
    {
        public string name = "";
        public GUIStyleState normal = new GUIStyleState();

        public GUIStyle() { }
        internal GUIStyle(string nome) { name = nome; }

        public static GUIStyle none { get; } = new GUIStyle("none");

        // Unity looks the name up in the current skin; styles carry nothing here but their name.
        public static implicit operator GUIStyle(string nome) => new GUIStyle(nome);

        internal string NomeVisivel => name != "" ? name : (normal.background != null ? normal.background.name : "");
    }

    // A skin is a plain asset here; its styles are known by name only.
    public class GUISkin : Object { }

    public static class GUI
    {
        public static Matrix4x4 matrix = Matrix4x4.identity;
        public static Color color = Color.white;
        public static GUISkin skin;

        private struct Grupo { public Vector2 deslocamento; public Rect recorte; }
        private static readonly Stack<Grupo> grupos = new Stack<Grupo>();
        private static Vector2 deslocamento;                 // absolute offset of the current group (GUI space)
        private static Rect recorte = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);  // current clip (GUI space)
        private static List<DrawnControl> desenhados = new List<DrawnControl>();
        internal static List<DrawnControl> ultimaTela = new List<DrawnControl>();
        private static bool pressaoTomada, cliqueTomado;

        // Per OnGUI call state, as Unity resets it before each script's OnGUI.
        internal static void Reiniciar()
        {
            matrix = Matrix4x4.identity;
            color = Color.white;
            skin = null;
            grupos.Clear();
            deslocamento = Vector2.zero;
            recorte = new Rect(-1e6f, -1e6f, 2e6f, 2e6f);
        }

        internal static void BeginFrame()
        {
            Reiniciar();
            desenhados = new List<DrawnControl>();
            pressaoTomada = cliqueTomado = false;
        }

        internal static void EndFrame() { ultimaTela = desenhados; }

        private static Rect NaTela(Rect r)
        {
            Vector3 a = matrix.MultiplyPoint(new Vector3(r.x, r.y, 0));
            Vector3 b = matrix.MultiplyPoint(new Vector3(r.xMax, r.yMax, 0));
            return MinMax(Mathf.Min(a.x, b.x), Mathf.Min(a.y, b.y), Mathf.Max(a.x, b.x), Mathf.Max(a.y, b.y));
        }

        private static Rect MinMax(float x0, float y0, float x1, float y1) => new Rect(x0, y0, x1 - x0, y1 - y0);

        private static Rect Intersecao(Rect a, Rect b)
        {
            float x0 = Mathf.Max(a.xMin, b.xMin), y0 = Mathf.Max(a.yMin, b.yMin);
            float x1 = Mathf.Min(a.xMax, b.xMax), y1 = Mathf.Min(a.yMax, b.yMax);
            return MinMax(x0, y0, Mathf.Max(x0, x1), Mathf.Max(y0, y1));
        }

        // Records the control; returns its screen rect and whether the pointer is on it (inside its clip too).
        private static bool Registrar(string tipo, string texto, GUIStyle estilo, Rect r, out Rect tela)
        {
            Rect abs = new Rect(deslocamento.x + r.x, deslocamento.y + r.y, r.width, r.height);
            tela = NaTela(abs);
            desenhados.Add(new DrawnControl { Kind = tipo, Text = texto ?? "", Style = estilo == null ? "" : estilo.NomeVisivel, Rect = tela, Alpha = color.a });
            Vector2 p = Input.atual.ponteiro;
            return tela.Contains(p) && NaTela(recorte).Contains(p);
        }

        private static string Nome(Texture t) => t != null ? t.name : "";

        public static void BeginGroup(Rect r)
        {
            grupos.Push(new Grupo { deslocamento = deslocamento, recorte = recorte });
            deslocamento += r.position;
            recorte = Intersecao(recorte, new Rect(deslocamento, r.size));
        }

        public static void EndGroup()
        {
            Grupo g = grupos.Pop();
            deslocamento = g.deslocamento;
            recorte = g.recorte;
        }

        // Content is offset by -scrollPosition and clipped to `position`; the position is clamped to the content.
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect)
        {
            scrollPosition.x = Mathf.Clamp(scrollPosition.x, 0, Mathf.Max(0, viewRect.width - position.width));
            scrollPosition.y = Mathf.Clamp(scrollPosition.y, 0, Mathf.Max(0, viewRect.height - position.height));
            Registrar("ScrollView", scrollPosition.y.ToString("0", CultureInfo.InvariantCulture), GUIStyle.none, position, out _);
            grupos.Push(new Grupo { deslocamento = deslocamento, recorte = recorte });
            Vector2 inicio = deslocamento + position.position;
            recorte = Intersecao(recorte, new Rect(inicio, position.size));
            deslocamento = inicio - scrollPosition;
            return scrollPosition;
        }

        public static void EndScrollView() => EndGroup();

        public static void Box(Rect r, string text) => Box(r, text, "box");
        public static void Box(Rect r, string text, GUIStyle style) => Registrar("Box", text, style, r, out _);

        public static void Label(Rect r, string text, GUIStyle style) => Registrar("Label", text, style, r, out _);
        public static void Label(Rect r, Texture image) => Label(r, image, "label");
        public static void Label(Rect r, Texture image, GUIStyle style) => Registrar("Label", Nome(image), style, r, out _);

        // True on the release frame of a click inside it, for the first control hit.
        public static bool Button(Rect r, string text, GUIStyle style) => Botao("Button", text, style, r);

        // True on every frame the pointer is held down inside it (first control hit).
        public static bool RepeatButton(Rect r, string text, GUIStyle style) => Botao("RepeatButton", text, style, r);

        private static bool Botao(string tipo, string texto, GUIStyle estilo, Rect r)
        {
            if (!Registrar(tipo, texto, estilo, r, out _)) return false;
            Input.Quadro q = Input.atual;
            if (q.mouseHeld && !pressaoTomada)
            {
                pressaoTomada = true;
                return tipo == "RepeatButton";
            }
            if (tipo == "Button" && q.mouseUp && !cliqueTomado)
            {
                cliqueTomado = true;
                return true;
            }
            return false;
        }

        // A press inside sets the value from the pointer's x: min + (x - rect.x) / rect.width * (max - min).
        public static float HorizontalSlider(Rect r, float value, float leftValue, float rightValue, GUIStyle slider, GUIStyle thumb)
        {
            bool sobre = Registrar("Slider", value.ToString("0.##", CultureInfo.InvariantCulture),
                new GUIStyle(slider.NomeVisivel + "/" + thumb.NomeVisivel), r, out Rect tela);
            if (sobre && Input.atual.mouseHeld && !pressaoTomada)
            {
                pressaoTomada = true;
                float t = Mathf.Clamp01((Input.atual.ponteiro.x - tela.x) / tela.width);
                value = leftValue + t * (rightValue - leftValue);
                desenhados[desenhados.Count - 1].Text = value.ToString("0.##", CultureInfo.InvariantCulture);
            }
            return value;
        }

        public static void SetNextControlName(string name) { }
        public static void FocusControl(string name) { }
    }
}
