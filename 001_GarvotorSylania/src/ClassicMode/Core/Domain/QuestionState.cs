/*
 * Tracks which of the four answers and which power-ups are available while one question is shown.
 * A new state enables every answer and the Bomb, DoubleGuess, Skip and ExtraTime power-ups. Each
 * power-up method then flips flags: Bomb, DoubleGuess and Skip each lock Bomb, DoubleGuess and
 * Skip, ExtraTime locks only itself, and AnotherChance reopens Bomb, DoubleGuess and ExtraTime
 * while keeping Skip off. Answers move between Enabled, Disabled and Incorrect through the public
 * methods.
 */
using System.Collections.Generic;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Domain;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public class QuestionState
    {
        public QuestionGroup QuestionGroup { get; private set; }
        
        /// <summary>
        /// Once constructed it always holds an entry for each of the four ordinals.
        /// </summary>
        public Dictionary<AnswerOrdinal, AnswerState> Answers { get; private set; }

        /// <summary>
        /// Maps each power-up to whether it can still be used on this question.
        /// </summary>
        public Dictionary<PowerUp, bool> PowerUps { get; private set; }

        private QuestionState(QuestionGroup questionGroup)
        {
            // Both dictionaries must exist before the Enable calls below write into them.
            PowerUps = new Dictionary<PowerUp, bool>();
            Answers = new Dictionary<AnswerOrdinal, AnswerState>();
            QuestionGroup = questionGroup;
            EnableAllPowerUps();
            EnableAllAnswers();
        }

        public static QuestionState Default(QuestionGroup questionGroup)
        {
            return new QuestionState(questionGroup);
        }
        
        public void BombAnswers(BombedAnswers bombedAnswers)
        {
            // Disables the two answers named in bombedAnswers; the other two keep their state.
            DisableAnswers(bombedAnswers.First, bombedAnswers.Second);
            DisablePowerUps(PowerUp.Bomb, PowerUp.DoubleGuess, PowerUp.Skip);
        }

        public void DoubleGuess()
        {
            DisablePowerUps(PowerUp.Bomb, PowerUp.DoubleGuess, PowerUp.Skip);
        }
        
        public void Skip()
        {
            DisablePowerUps(PowerUp.Bomb, PowerUp.DoubleGuess, PowerUp.Skip);
        }
        
        public void AnotherChance()
        {
            // Answers are left as they are; EnableAllAnswers has to be called separately to reopen
            // them.
            EnablePowerUps(PowerUp.Bomb, PowerUp.DoubleGuess, PowerUp.ExtraTime);
            DisablePowerUps(PowerUp.Skip);
        }
        
        public void ExtraTime()
        {
            DisablePowerUps(PowerUp.ExtraTime);
        }

        public void EnableAllAnswers()
        {
            Answers[AnswerOrdinal.First] = AnswerState.Enabled;
            Answers[AnswerOrdinal.Second] = AnswerState.Enabled;
            Answers[AnswerOrdinal.Third] = AnswerState.Enabled;
            Answers[AnswerOrdinal.Fourth] = AnswerState.Enabled;
        }

        public void MarkIncorrectAnswer(AnswerOrdinal ordinal)
        {
            // Overwrites any earlier state of that answer, including Disabled.
            Answers[ordinal] = AnswerState.Incorrect;
        }

        private void DisableAnswers(params AnswerOrdinal[] ordinals)
        {
            foreach (var ordinal in ordinals)
            {
                Answers[ordinal] = AnswerState.Disabled;
            }
        }

        private void EnableAllPowerUps()
        {
            EnablePowerUps(PowerUp.Bomb, PowerUp.DoubleGuess, PowerUp.Skip, PowerUp.ExtraTime);
        }
        
        private void EnablePowerUps(params PowerUp[] powerUps)
        {
            foreach (PowerUp powerUp in powerUps)
            {
                PowerUps[powerUp] = true;
            }     
        }

        private void DisablePowerUps(params PowerUp[] powerUps)
        {
            foreach (PowerUp powerUp in powerUps)
            {
                PowerUps[powerUp] = false;
            }
        }
    }
}
