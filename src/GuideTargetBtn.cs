/*
 * Acts as a proxy over another control. SetAsTarget copies that control's pivot, size and position
 * onto this object every frame. Each pointer and drag handler passes its event on to the control's
 * Button and, for press, release and drag events, to its LongPressDrag when present. FormGuide
 * places this proxy over the control it highlights and watches btnSelf for clicks.
 */
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GuideTargetBtn : MonoBehaviour, IPointerClickHandler, IPointerEnterHandler, IPointerExitHandler,IPointerDownHandler, IPointerUpHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    public RectTransform rectTransform;
    /// <summary>
    /// This is the component whose enabled flag SetEnable toggles; FormGuide subscribes to its
    /// clicks.
    /// </summary>
    public UIBehaviour btnSelf;
    public Button btnSrc;
    
    private LongPressDrag btnDragSrc;
    /// <summary>
    /// An optional callback set through SetDragEnd that runs before the drag source's OnEndDrag.
    /// </summary>
    private System.Action OnDragEnd;
    private System.IDisposable dispFollow;

    public void SetDragEnd(System.Action _OnDragEnd)
    {
        OnDragEnd = _OnDragEnd;
    }
    
    public void SetAsTarget(Button _btnSrc)
    {
        // The previous target is no longer followed. Hidden when there is no button to forward to.
        dispFollow?.Dispose();
        gameObject.SetActive(_btnSrc != null);
        if (_btnSrc == null)
            return;
        this.btnSrc = _btnSrc;
        // LongPressDrag is looked up on the same object as the button. Without one, only the
        // Button receives events.
        this.btnDragSrc = _btnSrc.GetComponent<LongPressDrag>();
        RectTransform srcTrans = btnSrc.GetComponent<RectTransform>();
        
        // Copies pivot, size and position every frame so the proxy tracks a moving target. AddTo
        // ends this when the target or the proxy is destroyed.
        dispFollow = Observable.EveryUpdate().Subscribe(_ =>
        {
            rectTransform.pivot = srcTrans.pivot;
            rectTransform.sizeDelta = srcTrans.sizeDelta;
            transform.position = srcTrans.position;
        }).AddTo(srcTrans).AddTo(this);
    }

    public void SetEnable(bool bEnable)
    {
        btnSelf.enabled = bEnable;
    }
    
    public void OnPointerClick(PointerEventData eventData)
    {
        if (btnSrc != null)
        {
            // The same event data is passed on unchanged, so the control reacts as if it had been
            // pressed directly.
            btnSrc.OnPointerClick(eventData);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (btnSrc != null)
        {
            btnSrc.OnPointerEnter(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (btnSrc != null)
        {
            btnSrc.OnPointerDown(eventData);
        }

        // The drag source also needs press and release, because they start and stop its hold
        // timer.
        if (btnDragSrc != null)
        {
            btnDragSrc.OnPointerDown(eventData);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        if (btnSrc != null)
        {
            btnSrc.OnPointerUp(eventData);
        }

        if (btnDragSrc != null)
        {
            btnDragSrc.OnPointerUp(eventData);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (btnSrc != null)
        {
            btnSrc.OnPointerExit(eventData);
        }
    }
    
    public void OnDrag(PointerEventData eventData)
    {
        if (btnDragSrc != null)
        {
            btnDragSrc.OnDrag(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        if (btnDragSrc != null)
        {
            btnDragSrc.OnBeginDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (btnDragSrc != null)
        {
            // OnDragEnd runs only when a drag source exists.
            OnDragEnd?.Invoke();
            btnDragSrc.OnEndDrag(eventData);
        }
    }
}
