/*
 * Defers loading the prefab Resources "Prefabs/" + PrefabsMapper.GetName<T>() and building an
 * instance from it until the instance is first needed. Instantiation, either sync or async, and
 * initialization are separate steps, and each runs at most once. Get instantiates if needed, then
 * on its first call runs the event subscriber and the optional post action. InstantiateAsync only
 * creates the instance, so a later Get still performs initialization.
 */
using System;
using Garvotor.Sylania.Shared.UnityDelivery;
using Functional.Maybe;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Loader.UnityDelivery
{
    public class LazyInit<T> : ILazyInitAsync where T : UnityEngine.Object
    {
        /// <summary>
        /// Receives the loaded prefab and returns the object kept as the instance.
        /// </summary>
        private readonly Func<T, T> lazyInstantation;
        private readonly Maybe<Action<T>> postInstantiation;
        private bool initialized;
        public bool Instantiated { get; private set; }

        private T instance;

        /// <summary>
        /// Leaves both delegates unset, and the base Instantiate and Initialize paths rely on them.
        /// </summary>
        protected LazyInit()
        {
        }

        public LazyInit(Func<T, T> funcInstantation, Action<T> postInstantiation = null)
        {
            lazyInstantation = funcInstantation;
            this.postInstantiation = postInstantiation.ToMaybe();
            initialized = false;
            Instantiated = false;
        }

        public virtual T Get()
        {
            return Get(_ => { });
        }

        /// <summary>
        /// Only the first call's subscribeToEvents is used; later callers' actions are ignored
        /// because Initialize returns early.
        /// </summary>
        public virtual T Get(Action<T> subscribeToEvents)
        {
            Instantiate();
            Initialize(subscribeToEvents);
            return instance;
        }

        public virtual void Instantiate()
        {
            if (IsInstantiated()) return;

            var name = PrefabsMapper.GetName<T>();
            var prefab = Resources.Load<T>("Prefabs/" + name);
            instance = lazyInstantation(prefab);

            Instantiated = true;
        }

        /// <summary>
        /// Polls once per frame until the load request is done, builds the instance, then emits a
        /// single Unit and completes. When the instance already exists, it returns a completed Unit
        /// immediately.
        /// </summary>
        public virtual IObservable<Unit> InstantiateAsync()
        {
            if (IsInstantiated()) return Observable.ReturnUnit();

            var name = PrefabsMapper.GetName<T>();
            var prefabLoading = Resources.LoadAsync<T>("Prefabs/" + name);

            return Observable.EveryUpdate()
                .Where(_ => prefabLoading.isDone)
                .Do(_ =>
                {
                    // The check keeps the existing instance if a synchronous Instantiate ran while
                    // the async load was pending.
                    if (!Instantiated) instance = lazyInstantation((T) prefabLoading.asset);
                    Instantiated = true;
                })
                .First()
                .AsUnitObservable();
        }

        private void Initialize(Action<T> subscribeToEvents)
        {
            if (IsInitialized()) return;

            subscribeToEvents(instance);
            // The post action runs after subscribeToEvents and receives the same instance.
            postInstantiation.Do(doAction => { doAction(instance); });
            initialized = true;
        }

        public virtual bool IsInstantiated()
        {
            return Instantiated;
        }

        private bool IsInitialized()
        {
            return initialized;
        }

        public Type GetViewType()
        {
            return typeof(T);
        }
    }
}
