/*
 * Holds a translator set through Configure and builds presenters with it. Configure must run
 * before Provide, otherwise instance is null and Provide throws a NullReferenceException.
 */
using Garvotor.Translation;

namespace Garvotor.Sylania.ItemRequest.Presentation.Popups
{
    public class ItemRequestRewardPresenterFactory
    {
        private static ItemRequestRewardPresenterFactory instance;
        private Translator translator;

        public static void Configure(Translator translator)
        {
            instance = new ItemRequestRewardPresenterFactory
            {
                translator = translator
            };
        }

        public static ItemRequestRewardPresenter Provide(ItemRequestRewardView view)
        {
            return new ItemRequestRewardPresenter(view, instance.translator);
        }
    }
}
