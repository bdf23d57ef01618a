using System;
using System.Reflection;

namespace Player
{
    /// <summary>
    /// Stands for the Unity player: loads the game's assembly and looks its scene's entry script up by
    /// name, the way the main scene names it.
    /// </summary>
    public static class Program
    {
        public const string ContextTypeName = "Garvotor.Sylania.Shared.UnityDelivery.Context";

        public static int Main(string[] args)
        {
            var game = Assembly.Load("Game");
            var contextType = game.GetType(ContextTypeName);
            if (contextType == null)
            {
                Console.Error.WriteLine(ContextTypeName + " is not built yet: see Excluded.props.");
                return 1;
            }
            Console.WriteLine("Found " + contextType.FullName + "; the scene comes with the engine stand-in.");
            return 0;
        }
    }
}
