/*
 * Shows one quest with its description and emits a QuestAction, either COLLECT or GO.
 */
using System;
using Garvotor.Sylania.Quests.Core.Domain;
using Garvotor.Sylania.Quests.UnityDelivery;
using UniRx;

// ReSharper disable once CheckNamespace
namespace Garvotor.Sylania.Quests.Presentation
{
    public interface QuestView
    {
        IObservable<QuestAction> Show(Quest quest, string description);
    }
}
