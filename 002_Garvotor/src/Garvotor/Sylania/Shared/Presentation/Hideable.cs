/*
 * View that can hide itself and report its view type.
 */
using System;

namespace Garvotor.Sylania.Shared.Presentation
{
    public interface Hideable
    {
        void Hide();
        Type GetViewType();
    }
}
