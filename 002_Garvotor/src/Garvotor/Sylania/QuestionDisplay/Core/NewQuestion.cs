/*
 * Carries a question together with its game mode and whether power-ups may be used. The
 * constructor is private, so instances come only from WithPowerups or WithoutPowerups, which set
 * that flag to true or false.
 */
using Garvotor.Sylania.Questions.Core.Domain;
using Garvotor.Sylania.Shared.Core;

namespace Garvotor.Sylania.QuestionDisplay.Core
{
    public class NewQuestion
    {
        private NewQuestion(Question question, GameMode gameMode, bool powerUpsAllowed)
        {
            Question = question;
            GameMode = gameMode;
            PowerUpsAllowed = powerUpsAllowed;
        }

        public Question Question { get; private set; }
        public GameMode GameMode { get; private set; }
        public bool PowerUpsAllowed { get; private set; }

        public static NewQuestion WithPowerups(Question question, GameMode gameMode)
        {
            return new NewQuestion(question, gameMode, true);
        }

        public static NewQuestion WithoutPowerups(Question question, GameMode gameMode)
        {
            return new NewQuestion(question, gameMode, false);
        }
    }
}
