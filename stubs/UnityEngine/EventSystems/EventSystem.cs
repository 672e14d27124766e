// Stand-in for UnityEngine.EventSystems: the pointer-event interfaces, PointerEventData, RaycastResult,
// UIBehaviour and an EventSystem that always exists. There is no pointer here: it is never over UI,
// nothing is selected, a raycast finds nothing and no pointer event is sent (the interfaces only mark
// the scripts that take them).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public interface IPointerClickHandler { }
    public interface IPointerDownHandler { }
    public interface IPointerUpHandler { }
    public interface IPointerEnterHandler { }
    public interface IPointerExitHandler { }
    public interface IBeginDragHandler { }
    public interface IDragHandler { }
    public interface IEndDragHandler { }

    public abstract class UIBehaviour : MonoBehaviour { }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public struct RaycastResult { }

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
        }

        public GameObject currentSelectedGameObject => null;
        public bool IsPointerOverGameObject() => false;
        public bool IsPointerOverGameObject(int pointerId) => false;
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults) => raycastResults.Clear();

        void OnEnable() { if (!cur) cur = this; }
        void OnDisable() { if (cur == this) cur = null; }
    }
}
