using System;
using System.Collections.Generic;

namespace Garvotor.Deeplink.Domain
{
    /// <summary>
    /// Routes a received link to the handler of the first prefix it starts with; a link no prefix matches is ignored.
    /// </summary>
    public class Deeplink
    {
        private readonly Dictionary<string, Action<DeeplinkInfo>> handlers;

        private Deeplink(Dictionary<string, Action<DeeplinkInfo>> handlers)
        {
            this.handlers = handlers;
        }

        public static Deeplink With(Dictionary<string, Action<DeeplinkInfo>> handlers)
        {
            return new Deeplink(handlers);
        }

        public void Handle(string deeplinkUri)
        {
            foreach (var handler in handlers)
            {
                if (deeplinkUri.StartsWith(handler.Key, StringComparison.Ordinal))
                {
                    handler.Value(new DeeplinkInfo(deeplinkUri));
                    return;
                }
            }
        }
    }
}
