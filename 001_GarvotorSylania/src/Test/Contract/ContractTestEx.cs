/*
 * Coroutine helpers for Unity tests over observables. WaitForNext waits on the observable's yield
 * instruction. WaitForError waits for a value or an error and fails the test unless an error
 * arrived.
 */
using System;
using System.Collections;
using NUnit.Framework;
using UniRx;
using UnityEngine;

namespace Garvotor.Sylania.Test.Contract
{
    public static class ContractTestEx
    {
        public static IEnumerator WaitForNext<T>(this IObservable<T> observable)
        {
            yield return observable.ToYieldInstruction();
        }

        public static IEnumerator WaitForError<T>(this IObservable<T> observable)
        {
            var completed = false;
            var failed = false;
            // The first value counts as success, so an observable that emits and then fails still
            // fails the assertion.
            observable.Subscribe(_ => { completed = true; }, error => { failed = true; });
            yield return new WaitUntil(() => completed || failed);
            if (!failed)
                Assert.Fail("Expected: fail, Got: success");
        }
    }
}
