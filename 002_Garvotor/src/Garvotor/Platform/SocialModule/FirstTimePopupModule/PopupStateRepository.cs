/*
 * Stores PopupState records keyed by a string id; Get wraps its result in a Maybe, so a missing
 * record is expressed without null.
 */
using Functional.Maybe;

namespace Garvotor.Platform.SocialModule.FirstTimePopupModule
{
    public interface PopupStateRepository
    {
        void Save(PopupState popupState);

        Maybe<PopupState> Get(string id);

        void Delete(string id);
    }
}
