// Stand-in for UnityEngine.EventSystems: the pointer-event interfaces, PointerEventData, RaycastResult,
// UIBehaviour and an EventSystem that always exists. There is no pointer here: it is never over UI,
// nothing is selected and a raycast finds nothing.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public abstract class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem cur;

        /// <summary>The enabled event system; one is made (kept across scene loads) when there is none.</summary>
        public static EventSystem current
        {
            get
            {
                if (!cur)
                {
                    var go = new GameObject("EventSystem", typeof(EventSystem));
                    DontDestroyOnLoad(go);
                    cur = go.GetComponent<EventSystem>();
                }
                return cur;
            }
            set => cur = value;
        }

        public GameObject currentSelectedGameObject => null;
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();

        void OnEnable() { if (!cur) cur = this; }
        void OnDisable() { if (cur == this) cur = null; }
    }
}
