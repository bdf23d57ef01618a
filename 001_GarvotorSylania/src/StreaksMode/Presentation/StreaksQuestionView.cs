/*
 * Raises an event carrying the Challenge to start, and another when hidden.
 */
using System;
using Garvotor.Sylania.StreaksMode.Core.Domain;

namespace Garvotor.Sylania.StreaksMode.Presentation
{
    public interface StreaksQuestionView
    {
        event Action<Challenge> OnStartChallenge;
        event Action OnHide;
    }
}
