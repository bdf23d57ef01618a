/*
 * Maps types to prefab names: RegisterPrefabs loads type-name pairs, and GetName looks up the name
 * for T.
 */
using System;
using Garvotor.Collections;
using UniRx;
using Object = UnityEngine.Object;

namespace Garvotor.Sylania.Shared.UnityDelivery
{
    public interface IPrefabsMapper
    {
        string GetName<T>() where T : class;
        void RegisterPrefabs(Map<Type, string> values);
    }
}
