/*
 * Declares a presenter with no state or behaviour beyond its constructor.
 */
namespace Garvotor.Sylania.Bingo.Presentation.Widgets
{
    public class CategoryPickerWidgetPresenter
    {
        public CategoryPickerWidgetPresenter()
        {
        }
    }
}
