/*
 * Tracks outgoing Iq stanzas until their responses arrive. QueueAndSend stores the Iq and then
 * tries to send it. A failed send is only logged, and the Iq stays stored, so Retry later resends
 * every stored Iq. Response handlers use IqWasSent and Remove to drop answered requests.
 */
using Quadevel.Core.Infrastructure.Utils;
using Quadevel.Core.Infrastructure.XMPP.Queue;
using Quadevel.Core.Utils;
using System;
using UniRx;
using Ubiety.Common;
using Ubiety.Core.Iq;
using Ubiety.States;

namespace Quadevel.Core.Infrastructure.XMPP
{
    public class IqSender
    {
        private readonly IqRepository iqRepository;

        public IqSender(IqRepository iqRepository)
        {
            this.iqRepository = iqRepository;
        }

        public void QueueAndSend(Iq iq)
        {
            // Storing first sets the id before the write and keeps the Iq even when the send
            // fails.
            PutInQueue(iq);
            SendIq(iq);
        }

        public void Remove(Iq id)
        {
            iqRepository.Remove(id);
        }

        private void SendIq(Iq iq)
        {
            try
            {
                StanzaSender.Send(iq);
            }
            catch (StanzaSender.CanNotSendStanzaException)
            {
                QuadeVelLog.Info(this, "Can not send Iq :" + iq);
            }
           
        }

        private void PutInQueue(Iq iq)
        {
            if (string.IsNullOrEmpty(iq.Id))
            {
                iq.Id = StringUtils.nextGUID();
            }
            iqRepository.Put(iq);
        }

        public bool IqWasSent(Iq iq)
        {
            return iqRepository.Exists(iq.Id);
        }

        public void Retry()
        {
            // Each stored Iq is sent again, and a failure is logged again and leaves the Iq
            // stored.
            iqRepository.FindAll().Subscribe(SendIq);
        }

    }
}
