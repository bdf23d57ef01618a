/*
 * Builds roulette presenters and the classic wheel's slot list. CreateRoulette gives the shared
 * sound player to a widget before wrapping it in a presenter. CreateCategoryCollection puts the
 * crown first and then each Category name, in the order Enum.GetNames returns them. Each slot's
 * index serves as both its id and its wheel position.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Model;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.View;

namespace Garvotor.Sylania.Shared.UnityDelivery.Widgets.Roulette.Infrastructure
{
    /// <summary>
    /// Builds roulette presenters over widgets, sharing the game's sound player, and the slots of
    /// the classic game's wheel: the crown and the six categories.
    /// </summary>
    public class RouletteFactory
    {
        private const string Crown = "Crown";

        private readonly SoundPlayer soundPlayer;

        public RouletteFactory(SoundPlayer soundPlayer)
        {
            this.soundPlayer = soundPlayer;
        }

        public virtual RouletteWidgetPresenter CreateRoulette(RouletteWidget widget)
        {
            // Setup comes first, so the widget has its sound player before the presenter can start
            // a spin.
            widget.Setup(soundPlayer);
            return new RouletteWidgetPresenter(widget);
        }

        public virtual RouletteSlotsConfiguration CreateCategoryCollection()
        {
            var names = new List<string> { Crown };
            names.AddRange(Enum.GetNames(typeof(Category)));
            // The crown gets 0 and each category takes the next index, for example 1 for the first
            // name. Amount 0 makes UnityRouletteWidget leave the slot's amount text empty.
            var slots = names.Select((name, index) => new RouletteSlot(index, index, name, 0)).ToList();
            return new RouletteSlotsConfiguration(slots);
        }
    }
}
