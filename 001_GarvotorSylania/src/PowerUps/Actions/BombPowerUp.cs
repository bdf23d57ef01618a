/*
 * Pays for a bomb power-up and, only when the payment succeeds, picks two wrong answers to remove,
 * leaving the correct answer and one randomly chosen wrong answer. The answer list holds every
 * AnswerOrdinal value and is read once in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;
using Functional.Maybe;

namespace Garvotor.Sylania.PowerUps.Actions {

    public class BombPowerUp {
        private readonly Random random;
        private readonly PowerUpService powerUpService;
        private readonly ICollection<AnswerOrdinal> answerOrdinals;

        public BombPowerUp() {
        }

        public BombPowerUp(Random random, PowerUpService powerUpService) {
            this.random = random;
            this.powerUpService = powerUpService;
            answerOrdinals = EnumEx.GetValues<AnswerOrdinal>().ToList();
        }

        public virtual Maybe<BombedAnswers> Execute(AnswerOrdinal correctAnswer, Category category, GameMode gameMode, string stepType = null) {
            PaymentReceipt paymentResult = powerUpService.UsePowerUp(PowerUp.Bomb, category, gameMode, stepType);
            return paymentResult.Succeed() ? ExecuteBomb(correctAnswer) : Maybe<BombedAnswers>.Nothing;
        }

        private Maybe<BombedAnswers> ExecuteBomb(AnswerOrdinal correctAnswer) {
            // The upper bound is exclusive, so with four ordinals this gives 0 to 2, one index
            // into the three wrong answers.
            var incorrectAnswerIndex = random.Next(0, answerOrdinals.Count() - 1);
            // The index in the second filter counts within the wrong answers only. For example,
            // with the correct answer second of four and a draw of 2, the fourth ordinal survives
            // and the first and third are bombed.
            var incorrectAnswers = answerOrdinals
                .Where(ordinal => ordinal != correctAnswer)
                .Where((ordinal, index) => index != incorrectAnswerIndex)
                .ToList();
            // Needs at least two wrong answers left after the filters, which means at least four
            // ordinals.
            return new BombedAnswers(incorrectAnswers.ElementAt(0), incorrectAnswers.ElementAt(1)).ToMaybe();
        }
    }
}
