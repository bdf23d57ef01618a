/*
 * Reward popup contract whose single operation sets its description text.
 */
using Garvotor.Sylania.Inventory.Core.Actions.Messages;
using Garvotor.Sylania.ItemRequest.Core;
using Garvotor.Sylania.Shared.Core.Service;
using UniRx;

namespace Garvotor.Sylania.ItemRequest.Presentation.Popups
{
    public interface ItemRequestRewardView
    {
        void SetDescription(string message);
    }
}
