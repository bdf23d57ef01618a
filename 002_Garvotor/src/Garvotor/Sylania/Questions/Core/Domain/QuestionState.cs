/*
 * Tracks, for one question, whether each answer ordinal is enabled, disabled or marked incorrect,
 * and whether each power-up can still be used. Default starts with every AnswerOrdinal enabled and
 * all three listed power-ups enabled. Using any power-up switches all of them off.
 */
using Commons.Extensions;
using Garvotor.Sylania.Shared.Core;
using System.Collections.Generic;

namespace Garvotor.Sylania.Questions.Core.Domain
{

    public class QuestionState
    {

        /// <summary>
        /// The field initializer runs before the constructor body, so this list is already filled
        /// when EnableAllPowerUps iterates it.
        /// </summary>
        private readonly IEnumerable<PowerUp> availablePowerUps = new List<PowerUp>(){
            PowerUp.Bomb,
            PowerUp.DoubleGuess,
            PowerUp.Skip
        };


        private QuestionState()
        {
            PowerUps = new Dictionary<PowerUp, bool>();
            Answers = new Dictionary<AnswerOrdinal, AnswerState>();
            EnableAllPowerUps();
            EnableAllAnswers();
        }

        public Dictionary<AnswerOrdinal, AnswerState> Answers
        {
            get;
            private set;
        }

        public Dictionary<PowerUp, bool> PowerUps
        {
            get;
            private set;
        }

        public static QuestionState Default()
        {
            return new QuestionState();
        }

        /// <summary>
        /// Disables exactly the two ordinals named by the bombed answers; every other answer keeps
        /// its current state.
        /// </summary>
        public void BombAnswers(BombedAnswers bombedAnswers)
        {
            Answers[bombedAnswers.First] = AnswerState.Disabled;
            Answers[bombedAnswers.Second] = AnswerState.Disabled;
            DisableAllPowerUps();
        }

        public void DoubleGuess()
        {
            DisableAllPowerUps();
        }

        public void Skip()
        {
            DisableAllPowerUps();
        }

        /// <summary>
        /// Unlike the power-up methods, marking a wrong answer leaves the power-ups unchanged.
        /// </summary>
        public void MarkIncorrectAnswer(AnswerOrdinal ordinal)
        {
            Answers[ordinal] = AnswerState.Incorrect;
        }

        private void EnableAllPowerUps()
        {
            availablePowerUps.ForEach(EnablePowerUp);
        }

        private void EnablePowerUp(PowerUp powerUp)
        {
            PowerUps[powerUp] = true;
        }

        private void DisableAllPowerUps()
        {
            availablePowerUps.ForEach(DisablePowerUp);
        }

        private void DisablePowerUp(PowerUp powerUp)
        {
            PowerUps[powerUp] = false;
        }

        /// <summary>
        /// Walks every AnswerOrdinal value, so adding a value to that enum also adds an enabled
        /// entry here.
        /// </summary>
        private void EnableAllAnswers()
        {
            EnumEx.GetValues<AnswerOrdinal>().ForEach(EnableAnswer);
        }

        private void EnableAnswer(AnswerOrdinal ordinal)
        {
            Answers[ordinal] = AnswerState.Enabled;
        }

    }
}
