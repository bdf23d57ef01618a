using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Configurations;
using Quadevel.Core.Utils;
using Quadevel.Core.Utils.Extensions;
using Quadevel.Presentation.Chat.Model;
using Quadevel.Presentation.Chat.View.Items;
using Quadevel.Presentation.Conversations.Model;
using Quadevel.Presentation.Utils;
using Functional.Maybe;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Quadevel.Presentation.Views.Recyclers.Chat
{
    public class RecyclerChat : MonoBehaviour
    {
        private const float DistanceToRecalcVisibility = 50f;
        private const float Outside = 6000f;
        private const float LoadingEndtime = 1.5f;
        private const int TilesLimit = 26;
        private const int NearTotopValue = 20;
        private const int FarFromBottomValue = 2;
        private const int SizeChecksCount = 10;
        private const float ItemSizeDiffTolerance = 0.01f;
        private const float FrameRateLimit = 16.7f;

        public RecyclerChatScrollRect RecyclerChatScroll;
        public GameObject tilePrefab;
        public RectTransform OutOfScreen;
        public GameObject LoadingPrefab;
        private readonly List<RecyclerChatItem> tiles = new List<RecyclerChatItem>();

        private readonly Queue<RecyclerChatItem> freeTiles = new Queue<RecyclerChatItem>();

        private readonly Subject<RecycleChatEvent> subject = new Subject<RecycleChatEvent>();

        private readonly Dictionary<RecyclerChatItem, Maybe<IChatItemAction>> evalTiles = new Dictionary<RecyclerChatItem, Maybe<IChatItemAction>>();

        private readonly SortedList<ChatItem, ChatItem> items = new SortedList<ChatItem, ChatItem>(new ChatListComparer());

        private readonly List<ChatItem> updatedChatItems = new List<ChatItem>();

        private readonly Queue<IChatItemAction> actionQueue = new Queue<IChatItemAction>();

        private readonly List<RecyclerChatItem> currentEvalItems = new List<RecyclerChatItem>();

        private readonly CompositeDisposable disposables = new CompositeDisposable();
        private readonly List<ChatItem> nextPageItems = new List<ChatItem>();
        private static readonly Dictionary<int, float> sizes = new Dictionary<int, float>();
        private float lastScrollPos = float.PositiveInfinity;
        private RectTransform scrollContent;
        private static int tilesCount;
        private DateTime? lastUpdate;
        private Maybe<UnreadSeparator> unreadSeparator = Maybe<UnreadSeparator>.Nothing;
        private ChatItem nextPageItemHead;
        private SpinnerController spinnerController;
        private static int evalTilesCount;
        private int prevFrameLastIndex;
        private float queueTimeInMillis;

        public Maybe<ConversationViewModel> Conversation { get; set; }

        public bool NewestItemVisible { get; private set; }

        public bool Ready { get; private set; }

        public bool FarFromBottom { get; private set; }

        private int FirstIndex { get; set; }

        private int LastIndex { get; set; }

        private float ScrollOrientation { get; set; }

        private bool OldestItemVisible { get; set; }

        private bool NearToTop { get; set; }

        public UniRx.IObservable<RecycleChatEvent> GetObservable()
        {
            return subject;
        }

        private void Awake()
        {
            QuadeVelLog.IgnoreClass<RecyclerChat>();
            RecyclerChatScroll.enabled = false;
            evalTilesCount = tilesCount = 0;
            scrollContent = RecyclerChatScroll.content;
            lastScrollPos = RecyclerChatScroll.content.localPosition.y;
            scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, 0);
            RecyclerChatScroll.ElasticAction += CheckOldestItemsLocation;
            RecyclerChatScroll.ElasticAction += () => subject.OnNext(RecycleChatEvent.ElasticEventChange());
            RecyclerChatScroll.viewport.gameObject.SetActive(false);
            ConfigureSpinner();
            disposables.Add(subject
                .Where((e) => Ready && e.IsOldestItemVisibleEvent() && e.NewValue)
                .Subscribe(_ => Relocate(0, 0)));
            disposables.Add(subject
                .Where((e) => Ready && e.IsNewestItemVisibleEvent() && e.NewValue)
                .Subscribe(_ => FitContent()));
        }

        private void CheckOldestItemsLocation()
        {
            if (!IsOldestItemVisible())
            {
                Relocate(0, 0);
            }
        }

        private void OnDestroy()
        {
            if (disposables.IsDisposed)
            {
                return;
            }

            disposables.Dispose();
            disposables.Clear();
        }

        public void ShowLoadingSpinner()
        {
            spinnerController.ShowAndBlockScreen();
        }

        private void HideLoadingSpinner()
        {
            spinnerController.Hide();
        }

        private void ConfigureSpinner()
        {
            spinnerController = Instantiate(LoadingPrefab).GetComponent<SpinnerController>();
            spinnerController.transform.SetParent(transform);
            spinnerController.gameObject.ScaleOne();
            spinnerController.gameObject.Stretch();
            spinnerController.BlockScreenColor = new Color(0, 0, 0, 0.2f);
            spinnerController.Container.SetActive(false);
        }

        private void LoadingChecker()
        {
            if (Ready && !IsLoadingPage())
            {
                return;
            }

            var evaluateQueueIsEmpty = currentEvalItems.Count.Equals(0) && actionQueue.Count.Equals(0);
            if (!evaluateQueueIsEmpty)
            {
                lastUpdate = null;
                return;
            }

            if (lastUpdate.HasValue)
            {
                if (lastUpdate.Value.AddSeconds(LoadingEndtime) >= DateTime.UtcNow)
                {
                    return;
                }

                if (!Ready && items.Count > 0)
                {
                    SetAsReady();
                }
                else if (IsLoadingPage())
                {
                    LoadPage();
                }

                lastUpdate = null;
                return;
            }

            if (nextPageItems.Count.Equals(Configuration.GetServerPageSize()))
            {
                LoadPage();
            }
            else
            {
                lastUpdate = DateTime.UtcNow;
            }
        }

        private void LoadPage()
        {
            if (nextPageItems.Count == 0 || nextPageItemHead == null)
            {
                nextPageItemHead = null;
                return;
            }

            RecyclerChatScroll.StopMovement();
            RecyclerChatScroll.enabled = false;
            var currentHeadItem = tiles.First().Model;
            var currentHeadHeight = 0f;
            var thisRect = RecyclerChatScroll.GetComponent<RectTransform>();
            foreach (var tile in tiles)
            {
                if (tile.Model is DateSeparator)
                {
                    continue;
                }

                var rect = tile.RectTransform.RectRelativeTo(thisRect);
                if (!rect.Overlaps(thisRect.rect))
                {
                    continue;
                }

                currentHeadItem = tile.Model;
                currentHeadHeight = thisRect.rect.position.y + rect.position.y;
                currentHeadHeight += currentHeadItem.Height;
                break;
            }

            var newItems = 0;

            foreach (var item in nextPageItems)
            {
                if (ContainsItem(item))
                {
                    continue;
                }

                UpdateContentSize(item.Height);
                items.Add(item, item);
                newItems++;
            }


            var chatItemIndex = GetChatItem(currentHeadItem.Id)
                .SelectOrElse(
                    item => items.IndexOfValue(item),
                    () => { return (newItems - 1); });

            var accumulatedHeight = 0f;
            for (var i = 0; i <= chatItemIndex; i++)
            {
                accumulatedHeight += chatItems.ElementAt(i).Height;
            }

            nextPageItems.Clear();
            nextPageItemHead = null;
            CycleMessages(chatItemIndex, accumulatedHeight * -1 + currentHeadHeight);
            RecyclerChatScroll.GoTo(accumulatedHeight);
            InstantiateUnReadSeparator();
            RecyclerChatScroll.StopMovementAndResetStates();
            RecyclerChatScroll.enabled = true;
        }

        private bool IsShown(RectTransform rectTransform)
        {
            var thisRect = RecyclerChatScroll.GetComponent<RectTransform>();
            var rect = rectTransform.RectRelativeTo(thisRect);
            return rect.Overlaps(thisRect.rect);
        }
        private void SetAsReady()
        {
            Ready = true;
            InstantiateUnReadSeparator();
            ShowNewestMessagesWithoutAnim();
            RecyclerChatScroll.viewport.gameObject.SetActive(true);
            HideLoadingSpinner();
            RecyclerChatScroll.enabled = true;
        }

        public Maybe<ChatItem> FindNextItem(ChatItem item)
        {
            return items.Values.OrderBy(i => i.GetDate()).FirstOrDefault(i => i.GetDate() > item.GetDate()).ToMaybe();
        }

        public Maybe<ChatItem> FindPreviousItem(ChatItem item)
        {
            return items.Values.OrderByDescending(i => i.GetDate()).FirstOrDefault(i => i.GetDate() < item.GetDate()).ToMaybe();
        }

        public Maybe<ChatItem> FindNewestItem()
        {
            var item = items.Values.LastOrDefault();
            return item != null ? item.ToMaybe() : Maybe<ChatItem>.Nothing;
        }

        public bool ContainsItem(ChatItem item)
        {
            return items.ContainsKey(item);
        }

        ///     Sometimes the item comes with a just past time so It's added at the end of the list. But it may be more recent
        ///     and then it needs to be relocated inside the list.
        public bool Add(ChatItem item)
        {
            if (ContainsItem(item))
            {
                return false;
            }

            if (IsForNextPage(item))
            {
                actionQueue.Enqueue(new PageItem(item, AddToPage));
            }
            else
            {
                actionQueue.Enqueue(new AddItem(item, DoAdd));
            }

            return true;
        }

        private bool IsForNextPage(ChatItem item)
        {
            return IsLoadingPage() && nextPageItemHead.GetDate() > item.GetDate();
        }

        private void InstantiateUnReadSeparator()
        {
            GetNewestMessageRead()
                .Where(_ => Ready && !IsLoadingPage())
                .Do(_ => unreadSeparator.Do(DoMoveItem))
                ;
        }

        public void UpdateUnreadSeparator(UnreadSeparator unreadSep)
        {
            unreadSeparator
                .Do(i =>
                {
                    unreadSep.Height = i.Height;
                    unreadSeparator = unreadSep.ToMaybe();
                    InstantiateUnReadSeparator();

                })
                .DoWhenAbsent(() => { actionQueue.Enqueue(new UnreadItem(unreadSep, DoUpdateUnreadSeparator)); });
        }

        public void Remove(string itemId)
        {
            GetChatItem(itemId)
                .Do(Remove);
        }

        public void Remove(ChatItem item)
        {
            actionQueue.Enqueue(new RemoveItem(item, RemoveItem));
        }

        /// <summary>
        /// Returns the last MessageView that was read from the current conversation.
        /// </summary>
        /// <returns>If there's one, otherwise it return Nothing<MessageView></returns>
        public Maybe<MessageView> GetNewestMessageRead()
        {
            var newestMessageRead = chatItems.OfType<MessageView>().Where(m => m.IsRead || m.WasSentBy(Configuration.GetLoggedUser())).OrderByDescending(m => m.SentAt)
                .FirstOrDefault();
            return newestMessageRead == null ? Maybe<MessageView>.Nothing : newestMessageRead.ToMaybe();
        }

        public void UpdateMessage(MessageView messageView)
        {
            SizeCheckerNeeded(messageView);
            actionQueue.Enqueue(new UpdateMessage(messageView, DoUpdateMessage));
        }

        public void ReplaceId(MessageView message, string oldId)
        {
            actionQueue.Enqueue(new ReplaceId(message, oldId, DoReplaceId));
        }

        private static void SizeCheckerNeeded(ChatItem item)
        {
            item.SizeChecksRemaining = SizeChecksCount;
        }

        private void QueueChecker()
        {
            queueTimeInMillis += Time.deltaTime;
            //Solo se permite actualizar lista tambien durante un tiempo en 60FPS
            while (actionQueue.Count > 0 && queueTimeInMillis < FrameRateLimit)
            {
                var chatItemAction = actionQueue.Dequeue();
                if (!chatItemAction.EvalNeeded())
                {
                    chatItemAction.Execute();
                    continue;
                }

                var hash = chatItemAction.ChatItem.GetHashCode();
                if (sizes.ContainsKey(hash))
                {
                    chatItemAction.ChatItem.Height = sizes[hash];
                    chatItemAction.Execute();
                    continue;
                }

                var eval = GetEvalTile(chatItemAction);
                eval.Bind(chatItemAction.ChatItem, Conversation);
                currentEvalItems.Add(eval);
            }
            queueTimeInMillis = 0;

            for (var i = 0; i < currentEvalItems.Count; i++)
            {
                var tile = currentEvalItems[i];
                if (!tile.Ready)
                {
                    continue;
                }

                var rectSize = tile.RectTransform.rect;
                sizes[tile.Model.GetHashCode()] = tile.Model.Height = rectSize.height;
                tile.Clear();
                evalTiles[tile].Value.Execute();
                evalTiles[tile] = Maybe<IChatItemAction>.Nothing;
                currentEvalItems.RemoveAt(i);
            }
        }

        public IList<ChatItem> GetChatItems()
        {
            return chatItems;
        }

        /// <summary>
        /// If found returns a Recycle.Item otherwise Nothing.
        /// </summary>
        private Maybe<RecyclerChatItem> GetRecyclerChatItemOf(ChatItem chatItem)
        {
            return GetRecyclerChatItemOf(chatItem.Id);
        }

        /// <summary>
        /// If found returns a Recycle.Item otherwise Nothing.
        /// </summary>
        private Maybe<RecyclerChatItem> GetRecyclerChatItemOf(string chatItemId)
        {
            return tiles.FirstMaybe(t => t.Model != null && t.Model.Id == chatItemId || SameOldId(chatItemId, t.Model));
        }

        private void UpdateContentSize(float chatItemSize)
        {
            scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, scrollContent.sizeDelta.y + chatItemSize);
        }

        private void ContentSizeChecker()
        {
            var calculatedSize = 0f;
            // ReSharper disable once ReturnValueOfPureMethodIsNotUsed
            calculatedSize = chatItems.Aggregate(calculatedSize, (size, item) => size + item.Height);
            if (Math.Abs(calculatedSize - scrollContent.sizeDelta.y) > ItemSizeDiffTolerance)
            {
                scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, calculatedSize);
            }
        }

        private void DoReplaceId(MessageView newMessageView, string oldId)
        {
            GetChatItem(oldId).Select(oldChatItem => oldChatItem as MessageView)
                .Do(currentMessage =>
                {
                    currentMessage.RepalceId(newMessageView);
                    GetRecyclerChatItemOf(currentMessage).Do(item => { item.Bind(currentMessage); });//Por si no se le pasa la hora (Correccion en arquitectura del controller)
                })
                .DoWhenAbsent(() =>
                {
                    updatedChatItems.Add(newMessageView);
                });
        }

        private void DoUpdateMessage(MessageView newMessageView)
        {
            GetChatItem(newMessageView.Id).Select(currentChatItem => currentChatItem as MessageView)
                .Do(currentMessage =>
                {
                    currentMessage.Update(newMessageView);
                    GetRecyclerChatItemOf(currentMessage).Do(item => { item.Bind(currentMessage); });//Por si no se le pasa la hora (Correccion en arquitectura del controller)
                })
                .DoWhenAbsent(() =>
                {
                    updatedChatItems.Add(newMessageView);
                });
        }

        private void AddToPage(ChatItem chatItem)
        {
            nextPageItems.Add(chatItem);
        }

        private void DoUpdateUnreadSeparator(ChatItem chatItem)
        {
            var unread = (UnreadSeparator)chatItem;
            unreadSeparator = unread.ToMaybe();
            InstantiateUnReadSeparator();
        }

        private void DoAdd(ChatItem chatItem)
        {
            GetUpdatedChatItem(chatItem.Id).Do(chatItemUpdated =>
                                    {
                                        chatItemUpdated.Height = chatItem.Height;
                                        var chatItemUpdatedItem = chatItemUpdated as MessageView;
                                        var newChatItem = chatItem as MessageView;
                                        if (chatItemUpdatedItem != null && (!chatItemUpdatedItem.HeaderEvaluated && newChatItem.HeaderEvaluated))
                                        {
                                            if (newChatItem.IsHeader)
                                            {
                                                chatItemUpdatedItem.SetAsHeader();
                                            }
                                            else
                                            {
                                                chatItemUpdatedItem.SetAsNotHeader();
                                            }
                                        }
                                        chatItem = chatItemUpdated;
                                        updatedChatItems.Remove(chatItemUpdated);
                                    });

            if (ContainsItem(chatItem))
            {
                return;
            }

            items.Add(chatItem, chatItem);
            var chatItemIndex = items.IndexOfValue(chatItem);
            var lastIndex = items.Count - 1;
            var visibleItem = chatItemIndex >= FirstIndex && chatItemIndex < LastIndex;
            var tilesMissing = tiles.Count < TilesLimit;

            var relocateIndex = chatItemIndex + 1;
            if (tilesMissing || visibleItem || LastIndex.Equals(lastIndex - 1))
            {
                if (chatItemIndex.Equals(lastIndex))
                {
                    InstantiateNewestItem(chatItem);
                }
                else
                {
                    var previousItem = chatItems.ElementAt(relocateIndex);
                    GetRecyclerChatItemOf(previousItem)
                        .Do(t =>
                        {
                            UpdateContentSize(chatItem.Height);
                            var index = tiles.IndexOf(t);
                            RecyclerChatItem tile;
                            if (freeTiles.Count > 0)
                            {
                                ++LastIndex;
                                tile = freeTiles.Dequeue();
                            }
                            else if (tilesMissing)
                            {
                                ++LastIndex;
                                tile = CreateTile();
                                InstantiateTile(tile, 0, Outside);
                            }
                            else
                            {
                                tile = tiles.Last();
                                tiles.Remove(tile);
                            }

                            tiles.Insert(index, tile);
                            tile.Bind(chatItem, Conversation);
                            var y = t.RectTransform.anchoredPosition.y;
                            tile.RectTransform.gameObject.StretchTop();
                            tile.RectTransform.anchoredPosition = new Vector2(0, y);
                            var posY = y - chatItem.Height;
                            Relocate(relocateIndex, posY);

                        })
                        .DoWhenAbsent(() =>
                        {
                            UpdateContentSize(chatItem.Height);
                        });
                }
            }
            else
            {
                UpdateContentSize(chatItem.Height);
            }
        }

        private Maybe<ChatItem> GetChatItem(string itemId)
        {
            return chatItems.FirstMaybe(chatItem => chatItem.Id.Equals(itemId) || SameOldId(itemId, chatItem));
        }

        private Maybe<ChatItem> GetUpdatedChatItem(string itemId)
        {
            return updatedChatItems.FirstMaybe(chatItem => chatItem.Id.Equals(itemId) || SameOldId(itemId, chatItem));
        }

        private static bool SameOldId(string itemId, ChatItem chatItem)
        {
            if (chatItem == null)
            {
                return false;
            }

            var messageView = chatItem as MessageView;
            return messageView != null && messageView.OldId != null && messageView.OldId.Equals(itemId);
        }

        private void InstantiateNewestItem(ChatItem newChatItem)
        {
            var tile = freeTiles.Count > 0
                ? freeTiles.Dequeue()
                : tiles.Count < TilesLimit ? CreateTile() : tiles.First();
            tile.Bind(newChatItem, Conversation);
            tiles.Remove(tile);
            UpdateContentSize(newChatItem.Height);

            var lastTile = tiles.LastOrDefault();
            var position = lastTile != null
                ? lastTile.RectTransform.anchoredPosition.y - lastTile.GetModelHeight()
                : 0f;
            InstantiateTile(tile, 0, position);
            tiles.Add(tile);
            FirstIndex = Mathf.Max(0, items.Count - tiles.Count);
            LastIndex = items.Count - 1;
            if (Ready && IsContentBiggerThanViewport() && lastTile != null && IsShown(lastTile.RectTransform))
            {
                AutoScrollingToBottom();
            }
        }

        private void FitContent()
        {
            var lastTile = tiles.Last();
            var posX = lastTile.RectTransform.anchoredPosition.y * -1 + lastTile.GetModelHeight();
            scrollContent.sizeDelta = new Vector2(scrollContent.sizeDelta.x, posX);
            CycleNewestMessages();
        }

        /// <summary>
        /// Show the newest messages
        /// </summary>
        public void ShowNewestMessages()
        {
            ShowNewestMessagesWithoutAnim();
        }

        private void ShowNewestMessagesWithoutAnim()
        {
            ContentSizeChecker();
            RecyclerChatScroll.GoToBottom();
            CycleNewestMessages();
        }

        private void AutoScrollingToBottom(float time = 0.7f)
        {
            if (IsContentBiggerThanViewport())
            {
                RecyclerChatScroll.AutoScrollingToBottom(time);
            }
        }

        public bool IsContentBiggerThanViewport()
        {
            return scrollContent.sizeDelta.y > RecyclerChatScroll.viewport.rect.height;
        }

        private void Relocate(int relocateIndex, float fromPosition)
        {
            for (int i = relocateIndex; i <= Mathf.Min(items.Count - 1, LastIndex); i++)
            {
                var previousItem = chatItems.ElementAt(i);
                GetRecyclerChatItemOf(previousItem)
                    .Do(movedTile =>
                    {
                        movedTile.RectTransform.gameObject.StretchTop();
                        movedTile.RectTransform.anchoredPosition = new Vector2(0, fromPosition);
                        fromPosition -= movedTile.GetModelHeight();
                    });
            }
        }

        private RecyclerChatItem GetEvalTile(IChatItemAction chatItemAction)
        {
            RecyclerChatItem tile = null;
            foreach (var key in evalTiles)
            {
                if (!key.Value.IsNothing())
                {
                    continue;
                }

                tile = key.Key;
                evalTiles[tile] = chatItemAction.ToMaybe();
                break;
            }

            if (tile == null)
            {
                tile = Instantiate(tilePrefab).GetComponent<RecyclerChatItem>();
                tile.Initialize(true, InstantiateOutSide);
                tile.RectTransform.name = "eval-item-" + (++evalTilesCount).ToString("00");
                InstantiateOutSide(tile.RectTransform);
                evalTiles[tile] = chatItemAction.ToMaybe();
            }
            return tile;
        }

        private RecyclerChatItem CreateTile()
        {
            var newTile = Instantiate(tilePrefab).GetComponent<RecyclerChatItem>();
            newTile.Initialize(false, InstantiateOutSide);
            newTile.RectTransform.name = "item-" + (++tilesCount).ToString("00");
            newTile.RectTransform.SetParent(OutOfScreen);
            newTile.RectTransform.localScale = Vector3.one;
            newTile.RectTransform.localPosition = Vector3.zero;
            return newTile;
        }

        private void InstantiateOutSide(RectTransform rectTransform)
        {
            rectTransform.SetParent(OutOfScreen);
            rectTransform.gameObject.ScaleOne();
            rectTransform.gameObject.StretchTop();
            rectTransform.localPosition = new Vector3(0, 300f * evalTilesCount + Outside, 0);
        }

        private bool IsScrolling()
        {
            return Mathf.Abs(lastScrollPos - RecyclerChatScroll.content.localPosition.y) > DistanceToRecalcVisibility;
        }

        private void InstantiateTile(IRecyclerChatItem tile, float posX, float posY)
        {
            tile.RectTransform.SetParent(scrollContent);
            tile.RectTransform.gameObject.StretchTop();
            tile.RectTransform.anchoredPosition = new Vector2(posX, posY);
        }

        private void Update()
        {
            LoadingChecker();
            QueueChecker();
            ChatItemSizeChecker();

            if (tiles.Count < TilesLimit)
            {
                return;
            }

            if (NewestItemVisible != IsNewestItemVisible() || (prevFrameLastIndex != LastIndex && NewestItemVisible))
            {
                NewestItemVisible = !NewestItemVisible;
                subject.OnNext(RecycleChatEvent.NewestItemVisibleChange(NewestItemVisible));
            }

            if (OldestItemVisible != IsOldestItemVisible())
            {
                OldestItemVisible = !OldestItemVisible;
                subject.OnNext(RecycleChatEvent.OldestItemVisibleChange(OldestItemVisible));
            }

            NearToTop = IsNearToTop();
            if (NearToTop)
            {
                subject.OnNext(RecycleChatEvent.NearToTopChange(NearToTop));
            }

            if (IsScrolling())
            {
                if (FarFromBottom != IsFarFromBottom())
                {
                    FarFromBottom = !FarFromBottom;
                    subject.OnNext(RecycleChatEvent.FarFromBottomChange(FarFromBottom));
                }

                ScrollOrientation = lastScrollPos - RecyclerChatScroll.content.localPosition.y;
                lastScrollPos = RecyclerChatScroll.content.localPosition.y;
                var lastTile = tiles.Last();
                var resultPosY = lastTile.RectTransform.anchoredPosition.y * -1 - lastTile.GetModelHeight();
                var viewportHeight = RecyclerChatScroll.viewport.rect.height;
                var fixPosition = resultPosY - viewportHeight;
                if (scrollContent.anchoredPosition.y > fixPosition)
                {
                    CycleNext(Mathf.Abs(scrollContent.anchoredPosition.y - fixPosition));
                }
                else
                {
                    var firstTile = tiles.First();
                    var posY = firstTile.RectTransform.anchoredPosition.y * -1;
                    const float p = 0.1f;
                    var viewportTenPercent = RecyclerChatScroll.viewport.rect.height * p;
                    var fixFirstItem = posY + viewportTenPercent;
                    if (scrollContent.anchoredPosition.y <= fixFirstItem)
                    {
                        CyclePrevious(Mathf.Abs(fixFirstItem - scrollContent.anchoredPosition.y));
                    }
                }
            }

            prevFrameLastIndex = LastIndex;
        }

        private bool IsNearToTop()
        {
            return FirstIndex <= NearTotopValue;
        }

        private bool IsFarFromBottom()
        {
            if (LastIndex < items.Count - FarFromBottomValue)
            {
                return true;
            }

            if (tiles.Count <= FarFromBottomValue)
            {
                return false;
            }

            var tile = tiles.ElementAtOrDefault(tiles.Count - FarFromBottomValue);
            if (tile == null)
            {
                return false;
            }

            return !IsShown(tile.RectTransform);
        }

        /// <summary>
        /// After an Item is instantiated, but before the SizeChecksRemaining reaches 0, Unity or the Layout Group may resize it.
        /// This action changes the size of all the chat and relocates.
        /// </summary>
        private void ChatItemSizeChecker()
        {
            tiles.Where(tile => tile.SizeChecksRemaining > 0 && tile.Ready && tile.Model != null).ForEach(tile =>
                            GetChatItem(tile.Model.Id).Do(chatItem => CheckItemSize(tile, chatItem))
                          );
        }

        private void CheckItemSize(IRecyclerChatItem tile, ChatItem chatItem)
        {
            var calculatedHeight = tile.RectTransform.rect.height;
            if (!(calculatedHeight > 0))
            {
                return;
            }

            var diff = calculatedHeight - chatItem.Height;
            if (Math.Abs(diff) > ItemSizeDiffTolerance)
            {
                UpdateContentSize(diff);

                chatItem.Height = calculatedHeight;
                var relocateIndex = items.IndexOfValue(chatItem);
                var posY = tile.RectTransform.anchoredPosition.y - chatItem.Height;
                Relocate(relocateIndex + 1, posY);
            }
            chatItem.SizeChecksRemaining--;
        }

        private bool IsNewestItemVisible()
        {
            return LastIndex == items.Count - 1;
        }

        private bool IsOldestItemVisible()
        {
            return FirstIndex == 0;
        }

        /// <summary>
        /// Recycles items between index and index + tiles.Count
        /// </summary>
        /// <param name="index">List index</param>
        /// <param name="fromPosition">Initial Position y</param>
        private void CycleMessages(int index, float fromPosition)
        {
            FirstIndex = index;
            LastIndex = Mathf.Min(index + tiles.Count, items.Count - 1);
            for (; index < LastIndex; index++)
            {
                var chatItem = chatItems.ElementAt(index);
                GetRecyclerChatItemOf(chatItem)
                    .Do(movedTile =>
                    {
                        movedTile.RectTransform.gameObject.StretchTop();
                        movedTile.RectTransform.anchoredPosition = new Vector2(0, fromPosition);
                        fromPosition -= movedTile.GetModelHeight();
                        tiles.Remove(movedTile);
                        //Al cambiarlo de lugar se debe cambiar tambien la referencia en la listas
                        tiles.Add(movedTile);
                    })
                    .DoWhenAbsent(() =>
                    {
                        var tile = freeTiles.Count > 0 ? freeTiles.Dequeue() : tiles.First();
                        tile.Bind(chatItem, Conversation);
                        tile.RectTransform.gameObject.StretchTop();
                        tile.RectTransform.anchoredPosition = new Vector2(0, fromPosition);
                        fromPosition -= tile.GetModelHeight();
                        tiles.Remove(tile);
                        tiles.Add(tile);
                    });
            }
        }

        private void CycleNewestMessages()
        {
            if (items.Count == 0)
            {
                return;
            }
            LastIndex = FirstIndex = items.Count - 1;
            var fromPosition = scrollContent.sizeDelta.y * -1;

            while (FirstIndex >= 0 && FirstIndex >= items.Count - tilesCount)
            {
                var tile = freeTiles.Count > 0 ? freeTiles.Dequeue() : tiles.Last();
                tile.Bind(chatItems.ElementAt(FirstIndex), Conversation);
                tiles.Remove(tile);
                fromPosition += tile.GetModelHeight();
                tile.RectTransform.gameObject.StretchTop();
                tile.RectTransform.anchoredPosition = new Vector2(0, fromPosition);
                tiles.Insert(0, tile);
                FirstIndex--;
            }
        }

        private void CycleNext(float distance)
        {
            var lastTile = tiles.Last();
            var fromPosition = lastTile.RectTransform.anchoredPosition.y - lastTile.GetModelHeight();
            for (var j = LastIndex + 1; j < items.Count && distance > 0; j++)
            {
                var tile = freeTiles.Count > 0 ? freeTiles.Dequeue() : tiles.First();
                tile.Bind(chatItems.ElementAt(j), Conversation);
                tiles.Remove(tile);
                tile.RectTransform.gameObject.StretchTop();
                tile.RectTransform.anchoredPosition = new Vector2(0, fromPosition);
                tiles.Add(tile);
                FirstIndex++;
                LastIndex = j;
                fromPosition -= chatItems.ElementAt(j).Height;
                distance -= chatItems.ElementAt(j).Height;
            }
        }

        private void InstantiateNext()
        {
            if (LastIndex >= items.Count - 1)
            {
                return;
            }
            var lastTile = tiles.Last();
            var fromPosition = lastTile.RectTransform.anchoredPosition.y - lastTile.GetModelHeight();
            ++LastIndex;
            var tile = freeTiles.Count > 0 ? freeTiles.Dequeue() : tiles.First();
            tile.Bind(chatItems.ElementAt(LastIndex), Conversation);
            tiles.Remove(tile);
            tile.RectTransform.gameObject.StretchTop();
            tile.RectTransform.anchoredPosition = new Vector2(0, fromPosition);
            tiles.Add(tile);
        }

        private void CyclePrevious(float distance)
        {
            var firstTile = tiles.First();
            var fromPosition = firstTile.RectTransform.anchoredPosition.y;
            for (var j = FirstIndex - 1; j >= 0 && distance > 0; j--)
            {
                var tile = freeTiles.Count > 0 ? freeTiles.Dequeue() : tiles.Last();
                tile.Bind(chatItems.ElementAt(j), Conversation);
                tiles.Remove(tile);
                fromPosition += tile.GetModelHeight();
                distance -= chatItems.ElementAt(j).Height;
                tile.RectTransform.gameObject.StretchTop();
                tile.RectTransform.anchoredPosition = new Vector2(0, fromPosition);
                tiles.Insert(0, tile);
                LastIndex--;
                FirstIndex = j;
            }
        }

        private void InstantiatePrevious()
        {
            if (FirstIndex <= 0)
            {
                return;
            }
            var firstTile = tiles.First();
            var fromPosition = firstTile.RectTransform.anchoredPosition.y;
            --FirstIndex;
            var tile = freeTiles.Count > 0 ? freeTiles.Dequeue() : tiles.Last();
            tile.Bind(chatItems.ElementAt(FirstIndex), Conversation);
            tiles.Remove(tile);
            tile.RectTransform.gameObject.StretchTop();
            tile.RectTransform.anchoredPosition = new Vector2(0, fromPosition + tile.GetModelHeight());
            tiles.Insert(0, tile);
        }

        private void RemoveItem(ChatItem item)
        {
            GetChatItem(item.Id)
                .Do(chatItem =>
                {
                    var relocateIndex = items.IndexOfValue(chatItem);
                    items.RemoveAt(relocateIndex);
                    UpdateContentSize(-chatItem.Height);
                    GetRecyclerChatItemOf(chatItem)
                        .Do(tile =>
                        {
                            tiles.Remove(tile);
                            var fromPosition = tile.RectTransform.anchoredPosition.y;
                            tile.Clear();
                            freeTiles.Enqueue(tile);
                            InstantiateTile(tile, 0, Outside);
                            LastIndex = Mathf.Max(0, LastIndex - 1);
                            Relocate(relocateIndex, fromPosition);
                            if (IsNewestItemVisible())
                            {
                                InstantiatePrevious();
                            }
                            else
                            {
                                InstantiateNext();
                            }
                        })
                        .DoWhenAbsent(() =>
                        {
                            LastIndex = Mathf.Min(LastIndex, items.Count - 1);
                        });
                });
        }

        /// <summary>
        /// Moves an item inside the list if it's necessary.
        /// </summary>
        /// <param name="item"></param>
        private void DoMoveItem(ChatItem item)
        {
            GetChatItem(item.Id).Do((chatItem) =>
            {
                var currIndex = items.IndexOfValue(chatItem);
                GetRecyclerChatItemOf(chatItem).Do(tile =>
                {
                    // Si se trata de la misma fecha solo se actualiza el contenido del item, caso contrario se lo reubica
                    if (chatItem.GetDate().Equals(item.GetDate()))
                    {
                        tile.Bind(item);
                        items.RemoveAt(currIndex);
                        items.Add(item, item);
                    }
                    else
                    {
                        items.Remove(chatItem);
                        tiles.Remove(tile);
                        LastIndex = Mathf.Max(0, LastIndex - 1);
                        var fromPosition = tile.RectTransform.anchoredPosition.y;
                        tile.Clear();
                        freeTiles.Enqueue(tile);
                        InstantiateTile(tile, 0, Outside);
                        Relocate(currIndex, fromPosition);
                        if (IsNewestItemVisible())
                        {
                            InstantiatePrevious();
                        }
                        else
                        {
                            InstantiateNext();
                        }
                        DoAdd(chatItem);
                    }

                }).DoWhenAbsent(() =>
                                            {
                                                items.RemoveAt(currIndex);
                                                UpdateContentSize(-chatItem.Height);
                                                LastIndex = Mathf.Min(LastIndex, items.Count - 1);
                                                DoAdd(item);
                                            });
            }).DoWhenAbsent(() => DoAdd(item));
        }

        public void HideLoading()
        {
            HideLoadingSpinner();
        }

        public bool HasMessageOnView(long midnight)
        {
            return this.chatItems.Any(i => i is MessageView && i.GetDate() >= midnight && !(i.GetDate() > DateUtils.GetNextMidnight(midnight)));
        }

        private IList<ChatItem> chatItems { get { return items.Values; } }

        public void NextPageRequested()
        {
            nextPageItemHead = GetHeadItem();
            nextPageItems.Clear();
        }

        private ChatItem GetHeadItem()
        {
            return chatItems.Select(chatItem => new
            {
                chatItem,
                chatItemType = chatItem.GetType()
            })
                .Where(a => a.chatItemType != typeof(UnreadSeparator) && a.chatItemType != typeof(DateSeparator))
                                    .Select(a => a.chatItem).FirstOrDefault();
        }

        public Maybe<MessageView> GetOldestMessage()
        {
            var chatItem = chatItems.FirstOrDefault(c => c is MessageView);
            return chatItem != null ? ((MessageView)chatItem).ToMaybe() : Maybe<MessageView>.Nothing;
        }

        public bool IsLoadingPage()
        {
            return nextPageItemHead != null;
        }

        public void OnVisible()
        {
        }

        public void RemoveUnreadSeparator()
        {
            unreadSeparator.Do(RemoveItem);
            unreadSeparator = Maybe<UnreadSeparator>.Nothing;
        }

        /// <summary>
        /// Si el contenido de la lista es mayor al tamaño del viewport muestra los mensajes mas recientes.
        /// </summary>
        public void TryToShowNewestMessages()
        {
            if (IsContentBiggerThanViewport())
            {
                ShowNewestMessages();
            }
        }
    }
}
