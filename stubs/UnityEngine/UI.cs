// Stand-in for the Unity engine's UI, event-system and scene-management types (not Unity itself);
// only the members that src/ and the start use.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour { }
    public class MaskableGraphic : Graphic { }
    public class Image : MaskableGraphic { public Sprite sprite; }
    public class Text : MaskableGraphic { public string text = ""; }
    public class Selectable : Behaviour { public bool interactable = true; }
    public class Button : Selectable { }
    public class Toggle : Selectable { public ToggleGroup group; }
    public class ToggleGroup : Behaviour { }
    public class ScrollRect : Behaviour { public RectTransform content; }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public GameObject pointerEnter;
        public Vector2 delta;
    }

    public interface IPointerClickHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler { void OnPointerUp(PointerEventData eventData); }
}

namespace UnityEngine.SceneManagement
{
    /// <summary>Named by a script's using line only; Player.NewScene empties the one scene.</summary>
    public static class SceneManager { }
}
