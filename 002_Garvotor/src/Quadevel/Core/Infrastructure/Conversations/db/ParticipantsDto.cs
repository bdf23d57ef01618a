/*
 * Serializable wrapper around a list of participant records; the list is null until assigned.
 */
using System;
using System.Collections.Generic;
using Ubiety.Core;

namespace Quadevel.Core.Infrastructure.Conversations.db
{
    [Serializable]
    public class ParticipantsDto
    {
        public List<ParticipantDto> Participants;
    }
}
