/*
 * Registry of Hideable views: Provide looks one up by type as a Maybe, GetAll lists them, Add
 * registers one.
 */
using System.Collections.Generic;
using Functional.Maybe;

namespace Garvotor.Sylania.Shared.Presentation.Navigation
{
    public interface HideableContext
    {
        Maybe<T> Provide<T>() where T : class, Hideable;
        List<Hideable> GetAll();
        void Add(Hideable hideable);
    }
}
