using Garvotor.Sylania.Bingo.Shared;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.Bingo
{
    /// <summary>
    /// The language bingo's questions are asked in: the player's game language.
    /// </summary>
    public class BingoGameLanguageServiceAdapter : BingoGameLanguageGateway
    {
        private readonly GameLanguageService gameLanguageService;

        public BingoGameLanguageServiceAdapter(GameLanguageService gameLanguageService)
        {
            this.gameLanguageService = gameLanguageService;
        }

        public string GetGameLanguage()
        {
            return gameLanguageService.GetGameLanguage();
        }
    }
}
