/*
 * Carries a world position and a score to a UnityBingoFlyingMessage: Apply passes both to Prepare,
 * which the message's Show calls before it sets its text and placement.
 */
using Garvotor.Sylania.Shared.Presentation.Navigation;
using UnityEngine;

namespace Garvotor.Sylania.Bingo.UnityDelivery
{
    public class BingoFlyingMessageBundle : ViewBundle<UnityBingoFlyingMessage>
    {
        private readonly Vector3 position;
        private readonly int score;

        public BingoFlyingMessageBundle(Vector3 position, int score)
        {
            this.position = position;
            this.score = score;
        }

        public void Apply(UnityBingoFlyingMessage view)
        {
            view.Prepare(position, score);
        }
    }
}
