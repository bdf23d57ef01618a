/*
 * Chat option event callbacks: viewing the options and clicking one.
 */
using Quadevel.Core.Infrastructure.Events.Params;

namespace Quadevel.Core.Infrastructure.Events
{
    public interface IChatOptionEvents
    {
        void OnViewChatOptions(ViewChatOptionsEventParam viewChatOptionsEventParam);

        void OnOptionClick(OptionClickEventParams optionClickEventParams);
    }
}
