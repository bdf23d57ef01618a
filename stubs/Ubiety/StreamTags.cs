// Part of the stand-in for Ubiety: the stream-level stanzas the client itself sends while it opens a
// session (SASL PLAIN authentication and resource binding).
using System;
using System.Text;
using Ubiety.Core;
using Ubiety.Core.GenericTagExtensions;
using Ubiety.Registries;

namespace Ubiety.Infrastructure.Stanzas
{
    internal static class StreamTags
    {
        internal const string StreamNamespace = "http://etherx.jabber.org/streams";
        internal const string SaslNamespace = "urn:ietf:params:xml:ns:xmpp-sasl";
        internal const string BindNamespace = "urn:ietf:params:xml:ns:xmpp-bind";
        internal const string BindId = "bind_1";

        internal static string Header(string server)
        {
            return "<?xml version='1.0' encoding='UTF-8'?><stream:stream to='" + server
                   + "' xmlns='jabber:client' xmlns:stream='" + StreamNamespace + "' version='1.0'>";
        }

        internal static GenericTag PlainAuth(string user, string password)
        {
            string credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes("\0" + user + "\0" + password));
            GenericTag auth = TagRegistry.GetTag<GenericTag>("auth", SaslNamespace).WithText(credentials);
            auth.SetAttribute("mechanism", "PLAIN");
            return auth;
        }

        internal static Core.Iq.Iq Bind(string resource)
        {
            var iq = TagRegistry.GetTag<Core.Iq.Iq>("iq", "jabber:client");
            iq.Id = BindId;
            iq.IqType = Core.Iq.IqType.Set;
            GenericTag bind = TagRegistry.GetTag<GenericTag>("bind", BindNamespace);
            if (!string.IsNullOrEmpty(resource))
            {
                bind.AddChildTag(TagRegistry.GetTag<GenericTag>("resource", BindNamespace).WithText(resource));
            }
            iq.Payload = bind;
            return iq;
        }
    }
}
