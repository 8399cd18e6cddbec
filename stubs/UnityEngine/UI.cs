// Part of the plain stand-in for the Unity engine: UnityEngine.UI widgets. They hold their values;
// nothing is drawn or laid out.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color { get; set; } = Color.white;
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }
        /// <summary>
        /// This is empty here, where Unity marks the graphic for a mesh rebuild.
        /// </summary>
        public virtual void SetVerticesDirty() { }
        protected virtual void OnPopulateMesh(VertexHelper vh) { }
    }

    public class Text : Graphic
    {
        protected string m_Text = string.Empty;
        public virtual string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == (value ?? string.Empty)) return;
                m_Text = value ?? string.Empty;
                SetVerticesDirty();
            }
        }
        public Font font { get; set; }
        public int fontSize { get; set; } = 14;
        public FontStyle fontStyle { get; set; }
        /// <summary>
        /// This estimates half a font size per character, so 10 characters at size 14 give 70.
        /// Unity measures the real glyphs.
        /// </summary>
        public virtual float preferredWidth { get { return m_Text.Length * fontSize * 0.5f; } }
        public void FontTextureChanged() { }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
        float m_FillAmount = 1f;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// The value is stored as given, unlike Unity's Slider, which clamps it to its minValue and
        /// maxValue.
        /// </summary>
        public float value { get; set; }
    }

    public class Scrollbar : Selectable
    {
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
        float m_Value;
    }

    public class InputField : Selectable
    {
        public Text textComponent { get; set; }
    }

    public class ScrollRect : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        public RectTransform content { get; set; }
        public Scrollbar verticalScrollbar { get; set; }
        public MovementType movementType { get; set; } = MovementType.Elastic;
        /// <summary>
        /// Stopping and dragging do nothing here, whereas Unity's ScrollRect moves its content.
        /// </summary>
        public void StopMovement() { }
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : MonoBehaviour
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
    }

    // Lays its active children out from the top down in sibling order, each as high as its LayoutElement's
    // minHeight, with the spacing between them (centred pivots), after the frame's updates as Unity's layout does.
    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal void Layout()
        {
            float top = 0f;
            foreach (Transform child in transform)
            {
                if (!child.gameObject.activeSelf) continue;
                LayoutElement element = child.GetComponent<LayoutElement>();
                float height = element != null ? Math.Max(element.minHeight, 0f) : 0f;
                child.localPosition = new Vector3(child.localPosition.x, top - height / 2, child.localPosition.z);
                top -= height + spacing;
            }
        }
    }

    public class LayoutElement : MonoBehaviour
    {
        public float minHeight { get; set; } = -1f;
    }

    public class GraphicRaycaster : MonoBehaviour
    {
    }

    public static class DefaultControls
    {
        public struct Resources
        {
        }

        public static GameObject CreateImage(Resources resources)
        {
            var go = new GameObject("Image");
            go.AddComponent<Image>();
            return go;
        }
    }

    public struct UIVertex
    {
        public Vector3 position;
    }

    public class VertexHelper
    {
        readonly List<UIVertex> m_Vertices = new List<UIVertex>();
        public int currentVertCount { get { return m_Vertices.Count; } }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Vertices[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Vertices[i] = vertex; }
    }
}
