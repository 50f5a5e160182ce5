// Stand-in for Unity's UI package (UnityEngine.UI), its events (UnityEngine.Events) and the pointer
// events (UnityEngine.EventSystems): components that keep what the scripts set, for the host to show.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        private List<UnityAction> _listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { _listeners.Add(call); }
        public void Invoke() { foreach (UnityAction a in _listeners.ToArray()) a(); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() { return isActiveAndEnabled; }
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public GameObject pointerDrag;
        public GameObject pointerPress;
        public GameObject pointerEnter;
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
    public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
    }

    public class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Sliced, Tiled, Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1f;
        public Material material;
        /// <summary>
        /// Takes the sprite rect's pixel size as is, without the pixels-per-unit scaling Unity
        /// applies.
        /// </summary>
        public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// Unlike Unity's Button, this one handles no pointer clicks, so onClick runs only when code
    /// calls Invoke on it.
    /// </summary>
    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        /// <summary>
        /// A plain field here: setting it moves no content, whereas Unity's property scrolls the
        /// content.
        /// </summary>
        public float horizontalNormalizedPosition;
    }

    public class LayoutElement : UIBehaviour { public bool ignoreLayout; }

    public class CanvasGroup : Component
    {
        public float alpha = 1f;
        public bool blocksRaycasts = true, interactable = true;
    }

    public class GraphicRaycaster : UIBehaviour { }

    public struct UIVertex
    {
        public Vector3 position;
        public Color color;
    }

    public class VertexHelper
    {
        private List<UIVertex> _vertices = new List<UIVertex>();
        private List<int> _indices = new List<int>();
        public int currentVertCount { get { return _vertices.Count; } }
        public int currentIndexCount { get { return _indices.Count; } }
        public void GetUIVertexStream(List<UIVertex> stream) { stream.Clear(); foreach (int i in _indices) stream.Add(_vertices[i]); }
        public void SetUIVertex(UIVertex vertex, int i) { _vertices[i] = vertex; }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public Camera worldCamera;
        public bool overrideSorting;
        public int sortingOrder;
    }

    public static class RectTransformUtility
    {
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 world = cam != null ? cam.ScreenToWorldPoint(screenPoint) : (Vector3)screenPoint;
            localPoint = rect.InverseTransformPoint(world);
            // Always returns true here, whereas Unity returns false when the screen ray misses the
            // rectangle's plane.
            return true;
        }
    }
}
