/*
 * Turns a confirmed amount into a translated singular-or-plural message and pushes it to the
 * reward view. It keeps no state beyond its view and translator, so each Update fully replaces the
 * description.
 */
using Garvotor.Translation;
using ItemRequests.Core.Domain;

namespace Garvotor.Sylania.ItemRequest.Presentation.Popups
{
    public class ItemRequestRewardPresenter
    {
        private const string TidClanLifeNumberReceived = "TID_clan_life_number_received";
        private readonly Translator translator;
        private readonly ItemRequestRewardView view;

        public ItemRequestRewardPresenter(ItemRequestRewardView view, Translator translator)
        {
            this.view = view;
            this.translator = translator;
        }

        public void Update(int amountConfirmed)
        {
            var message = translator.TranslateSingularOrPlural(TidClanLifeNumberReceived, amountConfirmed);
            view.SetDescription(message);
        }
    }
}
