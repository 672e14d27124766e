// Stand-in for UnityEngine.UI's graphics (Graphic, MaskableGraphic, Image, Text), Canvas raycasting and layout
// (GraphicRaycaster, GridLayoutGroup, LayoutRebuilder): they hold their values; nothing is drawn.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        static Material defaultMaterial;
        Material mat;
        /// <summary>Without a material of its own a graphic has the default UI material, one for all.</summary>
        public virtual Material material { get => mat ?? (defaultMaterial ??= new Material(Shader.Find("UI/Default"))); set => mat = value; }
        /// <summary>There are no pixel sizes here, so the size is left as it is.</summary>
        public virtual void SetNativeSize() { }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        float fill = 1;
        public Sprite sprite;
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Text : MaskableGraphic
    {
        public string text = "";
    }

    public class GraphicRaycaster : UIBehaviour
    {
        /// <summary>No pointer reaches a graphic here.</summary>
        public void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
    }

    public abstract class LayoutGroup : UIBehaviour { }

    public class GridLayoutGroup : LayoutGroup
    {
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
    }

    public static class LayoutRebuilder
    {
        /// <summary>Layout is not computed here.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
