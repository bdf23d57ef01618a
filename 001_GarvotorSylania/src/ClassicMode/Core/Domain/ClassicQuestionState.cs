using System.Collections.Generic;
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.ClassicMode.Core.Actions.Messages;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    /// <summary>
    /// Per-question availability of the four answers and the power-ups, starting with everything
    /// enabled.
    /// </summary>
    public class ClassicQuestionState
    {
        public QuestionGroup QuestionGroup { get; private set; }
        public Dictionary<AnswerOrdinal, AnswerState> Answers { get; private set; }
        public Dictionary<PowerUp, bool> PowerUps { get; private set; }

        private ClassicQuestionState(QuestionGroup questionGroup)
        {
            PowerUps = new Dictionary<PowerUp, bool>();
            Answers = new Dictionary<AnswerOrdinal, AnswerState>();
            QuestionGroup = questionGroup;
            EnableAllPowerUps();
            EnableAllAnswers();
        }

        public static ClassicQuestionState Default(QuestionGroup questionGroup)
        {
            return new ClassicQuestionState(questionGroup);
        }

        /// <summary>
        /// Removes the two answers reported in bombedAnswers and blocks Bomb, DoubleGuess and
        /// Skip; ExtraTime stays available.
        /// </summary>
        public void BombAnswers(BombedAnswers bombedAnswers)
        {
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

        /// <summary>
        /// Re-enables the power-ups the question offered again and blocks Skip; a
        /// second chance can be taken only once per question.
        /// </summary>
        public void AnotherChance()
        {
            EnablePowerUps(PowerUp.Bomb, PowerUp.DoubleGuess, PowerUp.ExtraTime);
            // Answers are left as they are, so options bombed or marked Incorrect stay unavailable
            // during the second chance.
            DisablePowerUps(PowerUp.Skip);
        }

        public void ExtraTime()
        {
            // ExtraTime is never re-enabled by the other actions except AnotherChance, so it can
            // be used once per attempt.
            DisablePowerUps(PowerUp.ExtraTime);
        }

        /// <summary>
        /// Overwrites all four entries, clearing both Incorrect and Disabled states.
        /// </summary>
        public void EnableAllAnswers()
        {
            Answers[AnswerOrdinal.First] = AnswerState.Enabled;
            Answers[AnswerOrdinal.Second] = AnswerState.Enabled;
            Answers[AnswerOrdinal.Third] = AnswerState.Enabled;
            Answers[AnswerOrdinal.Fourth] = AnswerState.Enabled;
        }
        
        /// <summary>
        /// Incorrect is kept separate from Disabled so an answer already guessed wrong can be told
        /// apart from a bombed one.
        /// </summary>
        public void MarkIncorrectAnswer(AnswerOrdinal ordinal)
        {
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
            foreach (var powerUp in powerUps)
            {
                PowerUps[powerUp] = true;
            }
        }

        private void DisablePowerUps(params PowerUp[] powerUps)
        {
            foreach (var powerUp in powerUps)
            {
                PowerUps[powerUp] = false;
            }
        }
    }
}
