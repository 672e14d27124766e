// Stands in for UniRx.Triggers: the destroy trigger behind AddTo and the pointer triggers behind
// OnPointerClick/Down/UpAsObservable (no pointer events are sent here, so they only complete when
// their object goes).
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UniRx.Triggers
{
    /// <summary>Disposes what was added to it when its GameObject is destroyed.</summary>
    [DisallowMultipleComponent]
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly List<IDisposable> listDisposable = new List<IDisposable>();
        bool bDestroyed;

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (bDestroyed)
                disposable.Dispose();
            else
                listDisposable.Add(disposable);
        }

        void OnDestroy()
        {
            bDestroyed = true;
            var arr = listDisposable.ToArray();
            listDisposable.Clear();
            foreach (var disposable in arr)
                disposable.Dispose();
        }
    }

    /// <summary>The pointer events of its GameObject as observables.</summary>
    [DisallowMultipleComponent]
    public class ObservablePointerTrigger : MonoBehaviour
    {
        /// <summary>
        /// No pointer handler interface is implemented here, so these subjects never emit, unlike
        /// UniRx's pointer triggers, which emit each event they receive.
        /// </summary>
        readonly Subject<PointerEventData> onPointerClick = new Subject<PointerEventData>();
        readonly Subject<PointerEventData> onPointerDown = new Subject<PointerEventData>();
        readonly Subject<PointerEventData> onPointerUp = new Subject<PointerEventData>();

        public IObservable<PointerEventData> OnPointerClickAsObservable() => onPointerClick;
        public IObservable<PointerEventData> OnPointerDownAsObservable() => onPointerDown;
        public IObservable<PointerEventData> OnPointerUpAsObservable() => onPointerUp;

        void OnDestroy()
        {
            onPointerClick.OnCompleted();
            onPointerDown.OnCompleted();
            onPointerUp.OnCompleted();
        }
    }

    public static class ObservableTriggerExtensions
    {
        /// <summary>
        /// A null component goes unchecked in this stub, whereas UniRx's extensions return an empty
        /// observable for it.
        /// </summary>
        static ObservablePointerTrigger GetTrigger(Component component)
        {
            var trigger = component.GetComponent<ObservablePointerTrigger>();
            if (trigger == null)
                trigger = component.gameObject.AddComponent<ObservablePointerTrigger>();
            return trigger;
        }

        public static IObservable<PointerEventData> OnPointerClickAsObservable(this UIBehaviour component) => GetTrigger(component).OnPointerClickAsObservable();
        public static IObservable<PointerEventData> OnPointerDownAsObservable(this UIBehaviour component) => GetTrigger(component).OnPointerDownAsObservable();
        public static IObservable<PointerEventData> OnPointerUpAsObservable(this UIBehaviour component) => GetTrigger(component).OnPointerUpAsObservable();
    }
}
