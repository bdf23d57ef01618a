/*
 * Carries the won category and a UniRx Subject of video reward choices to the character won modal.
 * Apply passes the same Subject instance to Prepare, so the caller and the modal share it.
 */
using Garvotor.Sylania.ClassicMode.Presentation;
using Garvotor.Sylania.ClassicMode.UnityDelivery.Modals;
using Garvotor.Sylania.Shared.Core.Domain;
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UniRx;

namespace Garvotor.Sylania.ClassicMode.UnityDelivery.Modals
{
    public class CharacterWonBundle : ViewBundle<CharacterWonModal>
    {
        private readonly Category category;
        private readonly Subject<VideoReward.Core.Presentation.VideoRewardChoice> subject;

        /// <summary>
        /// The Subject is kept by reference, so the caller's subscriptions see whatever is pushed
        /// into it later.
        /// </summary>
        public CharacterWonBundle(Category category, Subject<VideoReward.Core.Presentation.VideoRewardChoice> subject)
        {
            this.category = category;
            this.subject = subject;
        }

        public void Apply(CharacterWonModal view)
        {
            view.Prepare(category, subject);
        }
    }
}
