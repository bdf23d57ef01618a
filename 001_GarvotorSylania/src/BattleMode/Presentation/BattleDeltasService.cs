/*
 * Declares an empty BattleDeltasService class with no members.
 */
namespace Garvotor.Sylania.BattleMode.Presentation
{
    public class BattleDeltasService
    {
    }
}
