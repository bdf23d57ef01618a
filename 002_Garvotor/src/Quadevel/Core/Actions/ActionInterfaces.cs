/*
 * Generic single-method contracts for actions and functions: the last type argument is the result,
 * wrapped in Maybe or IObservable, and the others are parameters, so IFuncMaybe<T1, T2> maps a T1
 * to a Maybe<T2>.
 */
using System;
using UnityEngine;
using UniRx;
using Functional.Maybe;

namespace Quadevel.Core.Actions
{
    /// <summary>
    /// T is contravariant, so an IActionable&lt;object&gt; can be used where an
    /// IActionable&lt;string&gt; is expected.
    /// </summary>
    public interface IActionable<in T>
    {
        void Execute(T param);
    }

    public interface IActionable<T1, T2>
    {
        void Execute(T1 param1, T2 param2);
    }

    public interface IFuncMaybe<T>
    {
        Maybe<T> Execute();
    }

    public interface IFuncMaybe<T1, T2>
    {
        Maybe<T2> Execute(T1 param);
    }

    public interface IFuncMaybe<T1, T2, T3>
    {
        Maybe<T3> Execute(T1 param1, T2 param2);
    }

    public interface IFuncObservable<T>
    {
        IObservable<T> Execute();
    }

    public interface IFuncObservable<T1, T2>
    {
        IObservable<T2> Execute(T1 param);
    }

    public interface IFuncObservable<T1, T2, T3>
    {
        IObservable<T3> Execute(T1 param1, T2 param2);
    }

    /// <summary>
    /// Unlike the Startable in Almenix.Core.Processors, Start returns a Stopable.
    /// </summary>
    public interface Startable
    {
        Stopable Start();
    }
}
