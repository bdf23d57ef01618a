using Garvotor.Sylania.Inventory.Core.Domain;

namespace Garvotor.Sylania.Inventory.Core.Actions
{
    /// <summary>
    /// Whether the player has a life left to start a game.
    /// </summary>
    public class HasEnoughLives
    {
        private const int LivesToPlay = 1;
        private readonly HasEnoughCurrency hasEnoughCurrency;

        public HasEnoughLives(HasEnoughCurrency hasEnoughCurrency)
        {
            this.hasEnoughCurrency = hasEnoughCurrency;
        }

        public virtual bool Execute()
        {
            return hasEnoughCurrency.Execute(Currency.Lives, LivesToPlay);
        }
    }
}
