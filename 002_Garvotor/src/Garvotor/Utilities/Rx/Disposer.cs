/*
 * Collects disposables so they can be released together. Add returns the same Disposer so calls
 * can be chained.
 */
using System;
using System.Collections.Generic;


namespace Garvotor.Utilities.Rx
{
    public class Disposer : IDisposable
    {
        private readonly List<IDisposable> disposables = new List<IDisposable>();

        public static Disposer Create()
        {
            return new Disposer();
        }

        public Disposer Add(IDisposable disposable)
        {
            disposables.Add(disposable);
            return this;
        }
        
        public void Dispose()
        {
            // Null entries are skipped. Clearing the list afterwards makes a second Dispose do
            // nothing and lets the Disposer collect again.
            foreach (var disposable in disposables)
            {
                disposable?.Dispose();
            }
            disposables.Clear();
        }
    }
}
