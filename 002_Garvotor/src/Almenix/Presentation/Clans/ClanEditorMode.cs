/*
 * Strategy for the clan editor, letting each mode supply its texts, initial clan, action, error
 * and cancel handling and analytics for a CreateClanRequest.
 */
using System;
using Almenix.Core.Domain.Clans;
using Almenix.Core.Domain.Clans.Events;
using UniRx;

namespace Almenix.Presentation.Clans
{
    interface ClanEditorMode
    {
        string Referral { get; }

        IObservable<ClanModel> GetClanModel();

        IObservable<Clan> DoAction(CreateClanRequest request);

        void HandleException(CreateClanRequest request, Exception exception);

        void OnCancelPressed();

        string GetActionButtonText();

        IObservable<AnalyticsEvent> GetActionAnalyticsEvent(CreateClanRequest request);

        string GetModeTitleText();
    }
}
