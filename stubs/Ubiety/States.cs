// Stands in for Ubiety's States: what the client does with each stanza while it opens a session
// (features, SASL PLAIN, resource binding) and once it runs, with the chat module's stanza processors
// (the running state its Factory builds).
using System;
using System.Collections.Generic;
using Quadevel.Core.Domain.Proccessors;
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Core.Infrastructure.XMPP;
using Ubiety.Common;
using Ubiety.Infrastructure;
using Ubiety.Infrastructure.Stanzas;

namespace Ubiety.States
{
    public abstract class State
    {
        public abstract void Execute(TagDefinition tag);
    }

    public class DisconnectState : State
    {
        public override void Execute(TagDefinition tag)
        {
        }
    }

    /// <summary>
    /// Waits for the server's features: authenticates first, then binds the resource.
    /// </summary>
    internal class ServerFeaturesState : State
    {
        public override void Execute(TagDefinition tag)
        {
            if (tag.LocalName == "error" && tag.Namespace == StreamTags.StreamNamespace)
            {
                StreamError.Fail(tag);
                return;
            }
            if (tag.LocalName != "features")
            {
                return;
            }
            if (!ProtocolState.Authenticated)
            {
                if (!OffersPlain(tag) || (ProtocolState.Settings.AuthenticationTypes & MechanismType.Plain) == 0)
                {
                    ProtocolState.Error("The server offers no authentication mechanism this client has.", ErrorType.AuthenticationFailed, ErrorSeverity.Fatal);
                    return;
                }
                ProtocolState.State = new SaslState();
                JID id = ProtocolState.Settings.Id;
                ProtocolState.Socket.Write(StreamTags.PlainAuth(id.User, ProtocolState.Settings.Password));
            }
            else if (tag.HasChild("bind"))
            {
                ProtocolState.State = new BindingState();
                ProtocolState.Socket.Write(StreamTags.Bind(ProtocolState.Settings.Id.Resource));
            }
        }

        private static bool OffersPlain(TagDefinition features)
        {
            TagDefinition mechanisms = features.GetChild("mechanisms");
            List<TagDefinition> offered = mechanisms == null ? null : mechanisms.GetChilds("mechanism");
            return offered != null && offered.Exists(m => m.Text == "PLAIN");
        }
    }

    internal class SaslState : State
    {
        public override void Execute(TagDefinition tag)
        {
            if (tag.LocalName == "success")
            {
                ProtocolState.Authenticated = true;
                ProtocolState.State = new ServerFeaturesState();
                ProtocolState.Restart();
            }
            else if (tag.LocalName == "failure")
            {
                ProtocolState.Error("The server refused the credentials.", ErrorType.AuthenticationFailed, ErrorSeverity.Fatal);
            }
        }
    }

    /// <summary>
    /// Waits for the answer to the bind iq; then the session runs.
    /// </summary>
    internal class BindingState : State
    {
        public override void Execute(TagDefinition tag)
        {
            if (tag.LocalName != "iq" || tag.GetAttribute("id") != StreamTags.BindId)
            {
                return;
            }
            if (tag.GetAttribute("type") != "result")
            {
                ProtocolState.Error("The server refused to bind the resource.", ErrorType.AuthenticationFailed, ErrorSeverity.Fatal);
                return;
            }
            ProtocolState.State = Factory.GetRunningState();
            StanzaUtils.Presence();
            ProtocolState.Client.RaiseConnected();
        }
    }

    internal static class StreamError
    {
        internal static void Fail(TagDefinition error)
        {
            ProtocolState.Error("Stream error: " + error, ErrorType.XmlError, ErrorSeverity.Disconnect);
        }
    }

    /// <summary>
    /// The session is open: every stanza goes to each processor whose filter takes it.
    /// </summary>
    public class RunningState : State
    {
        private readonly List<StanzaProccessor> processors;

        public RunningState(List<StanzaProccessor> processors)
        {
            this.processors = processors;
        }

        public override void Execute(TagDefinition tag)
        {
            if (tag.LocalName == "error" && tag.Namespace == StreamTags.StreamNamespace)
            {
                StreamError.Fail(tag);
                return;
            }
            foreach (StanzaProccessor processor in processors)
            {
                if (processor == null)
                {
                    continue;
                }
                try
                {
                    if (processor.Filter(tag))
                    {
                        processor.ProccessStanza(tag);
                    }
                }
                catch (Exception e)
                {
                    ProtocolState.Error(processor.GetType().Name + ": " + e.Message, ErrorType.StanzaHandling, ErrorSeverity.Information);
                }
            }
        }
    }
}
