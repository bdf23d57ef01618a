/*
 * Decides whether a context-menu entry applies to a conversation by testing the conversation's
 * flags against three masks held by the item. A view model is first reduced to a flag set (pinned
 * or not, single or group). The entry is unlocked only when the any-of, all-of and none-of tests
 * all pass. Static factories build the common mask combinations, and the click action is only
 * stored here for the caller to run.
 */
using Quadevel.Presentation.Conversations.Model;
using System;

namespace Quadevel.Core.Domain.Conversations
{
    public class ConversationContextMenuItem
    {
        /// <summary>
        /// Any-of mask: at least one of these bits must be present in the conversation's flags.
        /// </summary>
        private readonly ConversationFlags orFlags;
        /// <summary>
        /// All-of mask: every bit here must be present.
        /// </summary>
        private readonly ConversationFlags andFlags;
        /// <summary>
        /// None-of mask, tested by EvaluateNot.
        /// </summary>
        private readonly ConversationFlags notFlags;

        public ConversationContextMenuItem(string id,
                                           string labelKey,
                                           ConversationFlags orFlags,
                                           ConversationFlags andFlags,
                                           ConversationFlags notFlags,
                                           Action<ConversationViewModel> onClickAction)
        {
            Id = id;
            LabelKey = labelKey;
            OnClickAction = onClickAction;
            this.orFlags = orFlags;
            this.andFlags = andFlags;
            this.notFlags = notFlags;
        }

        public string Id { get; private set; }

        public string LabelKey { get; private set; }

        public Action<ConversationViewModel> OnClickAction { get; private set; }

        public static ConversationContextMenuItem ForAll(string id, string labelKey, Action<ConversationViewModel> onClickAction)
        {
            return new ConversationContextMenuItem(id,
                                                   labelKey,
                                                   ConversationFlags.Single | ConversationFlags.Group,
                                                   ConversationFlags.None,
                                                   ConversationFlags.None,
                                                   onClickAction);
        }

        /// <summary>
        /// A pinned single conversation (Single|Pinned) passes the any-of test but fails the
        /// none-of test because Pinned is present, so the item is hidden.
        /// </summary>
        public static ConversationContextMenuItem ForAllExceptPinnedConversation(string id, string labelKey, Action<ConversationViewModel> onClickAction)
        {
            return new ConversationContextMenuItem(id,
                                                   labelKey,
                                                   ConversationFlags.Single | ConversationFlags.Group,
                                                   ConversationFlags.None,
                                                   ConversationFlags.Pinned,
                                                   onClickAction);
        }

        public static ConversationContextMenuItem ForPinnedConversation(string id, string labelKey, Action<ConversationViewModel> onClickAction)
        {
            return new ConversationContextMenuItem(id,
                                                   labelKey,
                                                   ConversationFlags.Pinned,
                                                   ConversationFlags.None,
                                                   ConversationFlags.None,
                                                   onClickAction);
        }

        public static ConversationContextMenuItem ForConversationSigle(string id, string labelKey, Action<ConversationViewModel> onClickAction)
        {
            return new ConversationContextMenuItem(id,
                                                   labelKey,
                                                   ConversationFlags.Single,
                                                   ConversationFlags.None,
                                                   ConversationFlags.None,
                                                   onClickAction);
        }

        public static ConversationContextMenuItem ForConversationGroup(string id, string labelKey, Action<ConversationViewModel> onClickAction)
        {
            return new ConversationContextMenuItem(id,
                                                   labelKey,
                                                   ConversationFlags.Group,
                                                   ConversationFlags.None,
                                                   ConversationFlags.None,
                                                   onClickAction);
        }

        public bool IsUnlockedFor(ConversationViewModel model)
        {
            // Only Pinned and one of Single or Group are derived. Any ConversationType other than
            // exactly "SINGLE" (case matters) counts as Group, and a null type throws on the
            // Equals call.
            ConversationFlags conversationFlags = model.IsPinned ? ConversationFlags.Pinned : ConversationFlags.None;
            conversationFlags |= model.ConversationType.Equals("SINGLE") ? ConversationFlags.Single : ConversationFlags.Group;

            return IsUnlockedFor(conversationFlags);
        }

        public bool IsUnlockedFor(ConversationFlags conversationFlags)
        {
            return EvaluateOr(conversationFlags) && EvaluateAnd(conversationFlags) && EvaluateNot(conversationFlags);
        }

        private bool EvaluateOr(ConversationFlags conversationFlags)
        {
            // A mask at or below zero means no condition of that kind, so the test passes.
            if (orFlags <= 0)
            {
                return true;
            }

            // Example: orFlags Single|Group with conversation Group|Pinned leaves Group, which is
            // non-zero, so the test passes.
            return (orFlags & conversationFlags) != 0;
        }

        private bool EvaluateAnd(ConversationFlags conversationFlags)
        {
            if (andFlags <= 0)
            {
                return true;
            }

            // ~conversationFlags keeps the bits the conversation lacks, and any andFlags bit among
            // them fails the test. Example: andFlags Pinned|Group with conversation Group leaves
            // Pinned, so the result is false.
            return (andFlags & ~conversationFlags) == 0;
        }

        private bool EvaluateNot(ConversationFlags conversationFlags)
        {
            if (notFlags <= 0)
            {
                return true;
            }

            // True when at least one none-of bit is missing from the conversation. With a
            // single-bit mask, the item is hidden whenever that bit is set. Example: notFlags
            // Pinned with conversation Single|Pinned gives 0, so the result is false.
            return ((notFlags & (notFlags & ~conversationFlags)) != 0);
        }
    }
}
