/*
 * Covers streaks-mode lives, gold and crowns: lives and gold each have a check and a spending
 * call, crowns only an add.
 */
namespace Garvotor.Sylania.StreaksMode.Core
{
    
    public interface StreaksInventoryGateway
    {
        bool HasEnoughLives();
        bool HasEnoughGold(int amount);
        void LoseOneLife();
        void UseGold(int amount);
        void AddCrowns(int amount);
    }
}
