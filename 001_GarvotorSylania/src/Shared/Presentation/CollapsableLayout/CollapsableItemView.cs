/*
 * Reports an item's height as a float for the collapsable layout.
 */
namespace Garvotor.Sylania.Shared.Presentation.CollapsableLayout
{
    public interface CollapsableItemView
    {
        float GetHeight();
    }
}
