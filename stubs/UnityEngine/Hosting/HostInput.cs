// Stand-in for the device side of Unity's player (second part of the driver): injected input (clicks,
// drags, keys, buttons, swipes, uGUI clicks) and the recorded screen.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine.UI;

namespace UnityEngine.Hosting
{
    public class DrawnControl
    {
        public string Kind;   // Label, Button, RepeatButton, Box, Slider, ScrollView
        public string Text;   // text, or texture name
        public string Style;
        public Rect Rect;     // screen rectangle (top-left origin)
        public float Alpha;   // GUI.color's alpha when drawn

        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "{0} \"{1}\" [{2}] at ({3:0},{4:0}) {5:0}x{6:0}", Kind, Text, Style, Rect.x, Rect.y, Rect.width, Rect.height)
            + (Alpha < 1f ? string.Format(CultureInfo.InvariantCulture, " alfa {0:0.##}", Alpha) : "");
    }

    public static partial class Host
    {
        // Frame 1 = press at (x, y), frame 2 = release there; runs both frames.
        public static void Click(float x, float y)
        {
            Input.Quadro q = Input.proximo;
            q.ponteiro = new Vector2(x, y);
            q.mouseHeld = true;
            Frame();
            q = Input.proximo;
            q.ponteiro = new Vector2(x, y);
            q.mouseUp = true;
            Frame();
        }

        // Press held at (x, y) for `frames` frames, touch 0 Moved by (0, dy) each frame; runs them.
        public static void Drag(float x, float y, float dy, int frames)
        {
            for (int i = 0; i < frames; i++)
            {
                Input.Quadro q = Input.proximo;
                q.ponteiro = new Vector2(x, y);
                q.mouseHeld = true;
                q.toques.Add(new Touch { phase = TouchPhase.Moved, position = new Vector2(x, UnityEngine.Screen.height - y), deltaPosition = new Vector2(0, dy) });
                Frame();
            }
        }

        public static void Key(KeyCode k) => Input.proximo.teclas.Add(k);

        public static void Button(string name, float axis = 0) => Input.proximo.botoes[name] = axis;

        // Touch 0: Began at the screen centre, Moved to centre + (dx, dy), Ended there (bottom-left origin).
        public static void Swipe(float dx, float dy)
        {
            Vector2 c = new Vector2(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
            Vector2 fim = c + new Vector2(dx, dy);
            Input.proximo.toques.Add(new Touch { phase = TouchPhase.Began, position = c });
            Frame();
            Input.proximo.toques.Add(new Touch { phase = TouchPhase.Moved, position = fim, deltaPosition = fim - c });
            Frame();
            Input.proximo.toques.Add(new Touch { phase = TouchPhase.Ended, position = fim });
            Frame();
        }

        // Invokes onClick of an enabled, interactable uGUI Button on an active object named `name`.
        public static bool ClickUI(string name)
        {
            UI.Button b = Motor.ObjetosDaCena().Where(g => g.activeInHierarchy && g.name == name)
                .SelectMany(g => g.GetComponents<UI.Button>()).FirstOrDefault(x => x.enabled && x.interactable);
            if (b == null) return false;
            b.onClick.Invoke();
            return true;
        }

        public static IReadOnlyList<DrawnControl> Screen => GUI.ultimaTela;

        // The enabled texts ("name: text") and images ("name [imagem]") of the active objects.
        public static IEnumerable<string> UITexts =>
            Motor.ObjetosDaCena().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.GetComponents<Graphic>()).Where(t => t.enabled)
                .Select(t => t.gameObject.name + (t is Text texto ? ": " + texto.text : " [imagem]")).ToList();
    }
}
