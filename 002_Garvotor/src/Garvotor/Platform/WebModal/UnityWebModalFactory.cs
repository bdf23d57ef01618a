/*
 * Supplies the IWebModal that UnityWebModal opens URLs with, a new DefaultWebModal on each call.
 */
namespace Garvotor.Platform.WebModal
{
    public class UnityWebModalFactory
    {
        public static IWebModal CreateModal()
        {
            return DefaultWebModal.Create();
        }
    }
}
