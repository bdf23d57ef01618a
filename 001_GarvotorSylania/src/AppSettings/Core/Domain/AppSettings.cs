namespace Garvotor.Sylania.AppSettings.Core.Domain
{
    /// <summary>
    /// The game's settings from the server: what a new player starts with, each mode's prices and rewards, the
    /// progress rewards, the minishop, the features unlocked by level and the starting Elo rating.
    /// </summary>
    public class AppSettings
    {
        public readonly InitialBundle InitialBundle;
        public readonly ClassicModeConfig ClassicMode;
        public readonly StreaksModeConfig StreaksMode;
        public readonly BattleModeConfig BattleMode;
        public readonly PayToRefillLivesConfig PayToRefillLives;
        public readonly UserProgressConfig UserProgress;
        public readonly MinishopConfig Minishop;
        public readonly FeaturesConfig Features;
        public readonly EloSettings EloSettings;

        public AppSettings(InitialBundle initialBundle, ClassicModeConfig classicMode, StreaksModeConfig streaksMode, BattleModeConfig battleMode, PayToRefillLivesConfig payToRefillLives, UserProgressConfig userProgress, MinishopConfig minishop, FeaturesConfig features, EloSettings eloSettings)
        {
            InitialBundle = initialBundle;
            ClassicMode = classicMode;
            StreaksMode = streaksMode;
            BattleMode = battleMode;
            PayToRefillLives = payToRefillLives;
            UserProgress = userProgress;
            Minishop = minishop;
            Features = features;
            EloSettings = eloSettings;
        }
    }
}
