/*
 * Gives presenters a Hideable view by type, or all registered views.
 */
using System.Collections.Generic;

namespace Garvotor.Sylania.Shared.Presentation.Navigation
{
    public interface PresenterContext
    {
        T Provide<T>() where T : Hideable;

        List<Hideable> GetAll();
    }
}
