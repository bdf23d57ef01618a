/*
 * One enable check for each power-up feature: bomb, double guess, skip and extra time.
 */
namespace Garvotor.Sylania.Inventory.Core.Domain
{
    public interface FeaturesService
    {
        bool IsBombEnabled();
        bool IsDoubleGuessEnabled();
        bool IsSkipQuestionEnabled();
        bool IsExtraTimeEnabled();
    }
}
