/*
 * Shows terms and conditions, taking one callback for accepting and one for the terms action.
 */
using System;

namespace Garvotor.Sylania.TermsAndConditions
{
    public interface TermsAndConditionsWidget
    {
        void Show(Action doOnAccept, Action doOnTerms);
    }
}
