using Garvotor.Sylania.QuestionDisplay.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.QuestionDisplay
{
    /// <summary>
    /// The question screen's language is the game language the player chose.
    /// </summary>
    public class GameLanguageAdapter : GameLanguageGateway
    {
        private readonly GameLanguageService gameLanguageService;

        public GameLanguageAdapter(GameLanguageService gameLanguageService)
        {
            this.gameLanguageService = gameLanguageService;
        }

        public string GetGameLanguage()
        {
            return gameLanguageService.GetGameLanguage();
        }
    }
}
