/*
 * Marks a view that can be hidden and that reports its own view type.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Garvotor.Sylania.Shared.Presentation
{
    public interface Hideable
    {
        [SuppressMessage("ReSharper", "InconsistentNaming")]
        void Hide();
        Type GetViewType();
    }
}
