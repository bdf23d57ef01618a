/*
 * Keeps the chat's items in a list, each paired with a child GameObject of content that Show fills
 * with text labels. Updates and id replacements that come before their message are parked in
 * updatesBeforeAdded and applied when AddItem gets a matching id or old id. Lookups by id also
 * match a message's old id, so a message keeps its row after ReplaceId gives it a new one. Items
 * stay in arrival order, and every date-ordered query sorts anew on each call.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Functional.Maybe;
using Quadevel.Core;
using Quadevel.Core.Configurations;
using Quadevel.Core.Infrastructure.Factories;
using Quadevel.Core.Utils.Extensions;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View.Items;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Chat.View
{
    /// <summary>
    /// The chat room's rows in their plainest form: one child of the content per item, named by its
    /// id; a message shows its body and, once the server acknowledged it, the time it was delivered.
    /// </summary>
    public class MessagesList : MonoBehaviour, MessagesView
    {
        [SerializeField] private RectTransform content = null;
        [SerializeField] private GameObject loading = null;

        private readonly List<ChatItem> items = new List<ChatItem>();
        /// <summary>
        /// Each item in items has exactly one row here; Remove drops the row and the item together.
        /// </summary>
        private readonly Dictionary<ChatItem, GameObject> rows = new Dictionary<ChatItem, GameObject>();
        /// <summary>
        /// Messages whose update found no row yet; AddItem takes out at most one matching entry per
        /// call.
        /// </summary>
        private readonly List<MessageView> updatesBeforeAdded = new List<MessageView>();

        public void AddItem(ChatItem item)
        {
            // An ack can come before the row of the message it acknowledges: the row shows it once added.
            var earlier = updatesBeforeAdded.FirstOrDefault(update => update.Id == item.Id || update.OldId == item.Id);
            if (earlier != null)
            {
                updatesBeforeAdded.Remove(earlier);
                // The parked MessageView is added in place of the incoming item, so the row starts
                // from the later state.
                item = earlier;
            }
            // Checked after the swap, so an item whose id or old id is already listed adds
            // nothing.
            if (ContainsItem(item))
            {
                return;
            }
            items.Add(item);
            var row = new GameObject(item.Id, typeof(RectTransform));
            row.transform.SetParent(content, false);
            rows[item] = row;
            Show(item);
        }

        public void UpdateMessage(MessageView messageView)
        {
            // With no matching row, the update waits in updatesBeforeAdded until AddItem sees the
            // message.
            Find(messageView.Id).Select(item => (MessageView)item).Match(item =>
            {
                item.Update(messageView);
                Show(item);
            }, () => updatesBeforeAdded.Add(messageView));
        }

        public void ReplaceId(MessageView messageView, string oldId)
        {
            // Looked up by the old id; if absent, the message with its new id is parked, and
            // AddItem later matches it by either id.
            Find(oldId).Select(item => (MessageView)item).Match(item =>
            {
                item.RepalceId(messageView);
                Show(item);
            }, () => updatesBeforeAdded.Add(messageView));
        }

        public void DeleteMessage(MessageView messageView)
        {
            Remove(messageView.Id);
        }

        public void Remove(string item)
        {
            Find(item).Do(found =>
            {
                // Unity's Destroy removes the row's GameObject at the end of the frame.
                Destroy(rows[found]);
                rows.Remove(found);
                items.Remove(found);
            });
        }

        public void Clear()
        {
            // Copied first because Remove changes items while the loop runs.
            items.ToList().ForEach(item => Remove(item.Id));
        }

        public void UpdateUnreadSeparator(UnreadSeparator unreadSeparator)
        {
            // At most one unread separator is kept: the earlier one goes before the new one is
            // added.
            RemoveUnreadSeparator();
            AddItem(unreadSeparator);
        }

        public void RemoveUnreadSeparator()
        {
            items.OfType<UnreadSeparator>().ToList().ForEach(separator => Remove(separator.Id));
        }

        public bool HasMessageOnView(long midnight)
        {
            // Each message's local-day midnight, as UTC milliseconds, is compared with the given
            // value; a message at 15:00 local time matches the midnight of that same local day.
            return items.Any(item => item is MessageView && item.GetDate().ConvertToDateTime().Date.ConvertToUnixTimestamp() == midnight);
        }

        public Maybe<ChatItem> FindNextItem(ChatItem item)
        {
            // Only strictly later dates count, so items sharing the given item's date are skipped.
            return items.OrderBy(i => i.GetDate()).FirstOrDefault(i => i.GetDate() > item.GetDate()).ToMaybe();
        }

        public Maybe<ChatItem> FindPreviousItem(ChatItem item)
        {
            return items.OrderByDescending(i => i.GetDate()).FirstOrDefault(i => i.GetDate() < item.GetDate()).ToMaybe();
        }

        public bool IsNearFromBottom()
        {
            return true;
        }

        public Maybe<ChatItem> FindNewestItem()
        {
            return items.OrderBy(i => i.GetDate()).LastOrDefault().ToMaybe();
        }

        public void ShowLoading()
        {
            loading.SetActive(true);
        }

        public bool ContainsItem(ChatItem item)
        {
            // The same reference, or any item answering to this id or old id, counts as present.
            return items.Contains(item) || Find(item.Id).IsSomething();
        }

        public Maybe<MessageView> GetOldestMessage()
        {
            return items.OfType<MessageView>().OrderBy(m => m.GetDate()).FirstOrDefault().ToMaybe();
        }

        public bool IsVisible()
        {
            return isActiveAndEnabled;
        }

        public Maybe<MessageView> GetNewestMessageRead()
        {
            // Own messages count as read; the newest is chosen by SentAt, not by GetDate as the
            // other queries use.
            return items.OfType<MessageView>().Where(m => m.IsRead || m.WasSentBy(Configuration.GetLoggedUser()))
                .OrderByDescending(m => m.SentAt).FirstOrDefault().ToMaybe();
        }

        private Maybe<ChatItem> Find(string id)
        {
            // A MessageView also answers to its previous id, so callers holding the id from before
            // ReplaceId still find it.
            return items.FirstOrDefault(item => item.Id == id || item is MessageView && ((MessageView)item).OldId == id).ToMaybe();
        }

        private void Show(ChatItem item)
        {
            var row = rows[item];
            // Renamed on every call because ReplaceId can change the item's id.
            row.name = item.Id;
            var message = item as MessageView;
            if (message != null)
            {
                Label(row, "body").text = message.Body;
                // A DeliveredAt of 0 or less leaves the ack label empty; a delivered time shows as
                // local HH:mm.
                Label(row, "ack").text = message.Message.DeliveredAt > 0
                    ? message.Message.DeliveredAt.GetDateTime().ToString("HH:mm", CultureInfo.InvariantCulture)
                    : string.Empty;
            }
            else if (item is DateSeparator)
            {
                // The day row's label reads today, yesterday, a weekday or a short date, by how
                // far its local date lies from now.
                Label(row, "date").text = item.GetDate().GetDateTime().EvaluateLastDays(Factory.ProvideI18nTexts());
            }
        }

        private static Text Label(GameObject row, string name)
        {
            // Reuses a child of that name, so repeated Show calls update the labels instead of
            // adding more.
            var child = row.transform.Find(name);
            if (child == null)
            {
                child = new GameObject(name, typeof(RectTransform), typeof(Text)).transform;
                child.SetParent(row.transform, false);
            }
            return child.GetComponent<Text>();
        }
    }
}
