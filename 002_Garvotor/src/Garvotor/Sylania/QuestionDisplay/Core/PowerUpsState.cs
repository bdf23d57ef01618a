/*
 * Tracks whether each of three power-ups is enabled. A new state, made only through Default,
 * starts with Bomb, DoubleGuess and Skip all set to true. Using any one of them through
 * BombAnswers, DoubleGuess or Skip sets all three to false.
 */
using System.Collections.Generic;
using Commons.Extensions;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.QuestionDisplay.Core
{
    public class PowerUpsState
    {
        public Dictionary<PowerUp, bool> PowerUps { get; private set; }

        /// <summary>
        /// Field initializers run before the constructor body, so this list is ready when
        /// EnableAllPowerUps iterates it; it is also the full key set of PowerUps.
        /// </summary>
        private readonly IEnumerable<PowerUp> availablePowerUps = new List<PowerUp>
        {
            PowerUp.Bomb,
            PowerUp.DoubleGuess,
            PowerUp.Skip,
        };

        private PowerUpsState()
        {
            PowerUps = new Dictionary<PowerUp, bool>();
            EnableAllPowerUps();
            EnableAllAnswers();
        }

        public static PowerUpsState Default()
        {
            return new PowerUpsState();
        }

        public void BombAnswers(BombedAnswers bombedAnswers)
        {
            // One use blocks every power-up: after DoubleGuess, for example, Bomb and Skip also
            // read false.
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

        public void MarkIncorrectAnswer(AnswerOrdinal ordinal)
        {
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

        private void EnableAllAnswers()
        {
            EnumEx.GetValues<AnswerOrdinal>().ForEach(EnableAnswer);
        }

        private void EnableAnswer(AnswerOrdinal ordinal)
        {
        }
    }
}
