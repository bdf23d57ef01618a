/*
 * Conversation bit flags for pinned, single and group; combine them with OR.
 */
using System;
using UnityEngine;

namespace Quadevel.Core.Domain.Conversations
{
    [Flags]
    public enum ConversationFlags
    {
        None = 0x0,
        Pinned = 0x1,
        Single = 0x2,
        Group = 0x4,
    }
}
