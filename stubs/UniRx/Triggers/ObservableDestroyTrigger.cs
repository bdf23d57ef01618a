// Stands in for UniRx.Triggers.ObservableDestroyTrigger, OnDestroyAsObservable and AddTo(GameObject/Component):
// what is tied to a GameObject is disposed when the engine stand-in destroys it.
using System;
using UniRx.Triggers;
using UnityEngine;

namespace UniRx.Triggers
{
    /// <summary>
    /// UniRx also watches a trigger whose object is not active in the hierarchy, because Unity
    /// sends OnDestroy only to objects that were once active. This stub adds no such watch, so
    /// whatever is tied here waits for OnDestroy alone.
    /// </summary>
    [DisallowMultipleComponent]
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        private readonly CompositeDisposable disposeOnDestroy = new CompositeDisposable();
        private Subject<Unit> onDestroy;
        private bool calledDestroy;

        private void OnDestroy()
        {
            if (calledDestroy)
            {
                return;
            }
            calledDestroy = true;
            disposeOnDestroy.Dispose();
            if (onDestroy != null)
            {
                onDestroy.OnNext(Unit.Default);
                onDestroy.OnCompleted();
            }
        }

        /// <summary>Sends once and completes when the object is destroyed (at once if it already was).</summary>
        public IObservable<Unit> OnDestroyAsObservable()
        {
            if (this == null || calledDestroy)
            {
                return Observable.Return(Unit.Default);
            }
            return onDestroy ?? (onDestroy = new Subject<Unit>());
        }

        public void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (calledDestroy)
            {
                disposable.Dispose();
                return;
            }
            disposeOnDestroy.Add(disposable);
        }
    }

    public static partial class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            if (gameObject == null)
            {
                return Observable.Return(Unit.Default);
            }
            return GetOrAddComponent<ObservableDestroyTrigger>(gameObject).OnDestroyAsObservable();
        }

        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            if (component == null || component.gameObject == null)
            {
                return Observable.Return(Unit.Default);
            }
            return component.gameObject.OnDestroyAsObservable();
        }

        internal static T GetOrAddComponent<T>(GameObject gameObject) where T : Component
        {
            var component = gameObject.GetComponent<T>();
            if (component == null)
            {
                component = gameObject.AddComponent<T>();
            }
            return component;
        }
    }
}

namespace UniRx
{
    public static partial class DisposableExtensions
    {
        /// <summary>Disposes the disposable when the GameObject is destroyed (at once if it already was).</summary>
        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null)
            {
                disposable.Dispose();
                return disposable;
            }
            ObservableTriggerExtensions.GetOrAddComponent<ObservableDestroyTrigger>(gameObject)
                .AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            return disposable.AddTo(component.gameObject);
        }
    }
}
