using Garvotor.Sylania.Bingo.Core;
using UniRx;

namespace Garvotor.Sylania.Bingo.Presentation.Widgets
{
    /// <summary>
    /// The carousel on the bingo card that spins to the category of the next question.
    /// </summary>
    public interface CategoryPickerWidget
    {
        IObservable<Unit> SpinToCategory(BingoCategory category);
    }
}
