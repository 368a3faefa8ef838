// Stand-in for Unity's uGUI (UnityEngine.UI: Button, Text, Image, RectTransform) and UnityEngine.Events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<UnityAction> ouvintes = new List<UnityAction>();
        public void AddListener(UnityAction a) => ouvintes.Add(a);
        public void Invoke() { foreach (UnityAction a in ouvintes.ToArray()) a(); }
    }
}

namespace UnityEngine
{
    // Unity's RectTransform is a Transform subclass; here it is a component holding the layout values
    // the game reads and writes (the rect is centred on the pivot: size = sizeDelta).
    public class RectTransform : Component
    {
        public Vector2 anchoredPosition;
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    public abstract class UIBehaviour : MonoBehaviour { }

    public abstract class Graphic : UIBehaviour
    {
        public RectTransform rectTransform =>
            GetComponent<RectTransform>() ?? gameObject.AddComponent<RectTransform>();
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class Image : MaskableGraphic { }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        private readonly ButtonClickedEvent _onClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick => _onClick;
    }
}
