/*
 * Demo driver that pushes generated chat items into a RecyclerChat and removes the last one, as
 * set by two inspector flags. Awake starts one coroutine that checks both flags once per frame.
 * InsertMiddle adds five items, one per end of frame, to the recycler and to a date-sorted local
 * list, then clears itself. Remove takes the last item the recycler reports, drops it from both,
 * and clears itself.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Presentation.Chat.View.Items;
using Quadevel.Presentation.Views.Recyclers.Chat;
using UnityEngine;

namespace Quadevel.Presentation.Views.Recyclers.Demo
{
    public class InitRecyclerChat : MonoBehaviour
    {
        public RecyclerChat RecyclerChat;
        public bool Remove = false;
        public bool InsertMiddle = false;

        /// <summary>
        /// Ordered by date through ListComparer, so two items with equal dates count as the same
        /// key and Add throws for the second.
        /// </summary>
        private readonly SortedList<ChatItem, ChatItem> items =
            new SortedList<ChatItem, ChatItem> (new ListComparer ());

        public class ListComparer : IComparer<ChatItem>
        {
            public int Compare (ChatItem x, ChatItem y)
            {
                return x.GetDate ().CompareTo (y.GetDate ());
            }
        }

        private void Awake ()
        {
            StartCoroutine (WaitScroll ());
        }

        private IEnumerator WaitScroll ()
        {
            while (true)
            {
                if (InsertMiddle)
                {
                    for (int i = 0; i < 5; i++)
                    {
                        var chatItem = ChatItemsGenerator.Get (1)[0];
                        items.Add (chatItem, chatItem);
                        RecyclerChat.Add (chatItem);
                        yield return new WaitForEndOfFrame ();
                    }

                    InsertMiddle = false;
                }

                if (Remove)
                {
                    var item = RecyclerChat.GetChatItems ().Last ();

                    items.Remove (item);

                    RecyclerChat.Remove (item.Id);

                    Remove = false;
                }


                yield return null;
            }
        }
    }
}
