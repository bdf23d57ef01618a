/*
 * Extends ChatView with a tile recycling layer: tile objects are bound to ChatItems, moved and
 * cycled as the scroll position changes, and sized through the scroll content. Geometry queries
 * give scroll position, limits and tile edges, while eval tiles are bound through ChatItemActions
 * and reported back when completed alongside current item sizes.
 */
using System.Collections.Generic;
using Functional.Maybe;
using Recyclers.Actions;
using Recyclers.Domain.Models;
using Recyclers.Infraestructure.Presenters;
using UnityEngine;

namespace Recyclers.Domain.Presentations
{
    public interface RecyclerChatView : ChatView
    {
        void FitContent();

        /// <summary>
        /// Tile capacity queries: limit reached, count, and whether an index exists or is shown.
        /// </summary>
        bool IsTileLimitReached();

        int GetTilesCount();

        bool TileIndexExists(int tileIndex);
        
        bool TileIndexIsShown(int tileIndex);
        
        float GetScrollPosition();
        
        float GetTopLimit();
        
        float GetBottomLimit();

        float GetScrollAnchoredPosition();

        float GetLastTileBottomPosition();
        
        float GetFirstTileTopPosition();

        void ShowContent();
        
        void HideContent();

        void SetScrollSize(float calcSize);
        
        float GetScrollSize();

        void GoToBottom();

        void StopScroll();

        /// <summary>
        /// Returns the id of the oldest visible tile and, through the out parameter, its distance
        /// from the border.
        /// </summary>
        string GetOldestTileVisibleId(out float distanceBetweenBorder);

        void UpdateContentSize(float chatItemSize);

        void EnableScroll();

        void GoTo(float position);
        
        void StopMovementAndResetStates();

        /// <summary>
        /// Scrolls to the bottom over a time that defaults to 0.7.
        /// </summary>
        void AutoScrollingToBottom(float time = 0.7f);
        
        /// <summary>
        /// Returns Maybe because the chat item may have no tile.
        /// </summary>
        Maybe<float> GetTileAnchoredPosition(string chatItemId);
        
        bool IsChatItemRendered(string chatItemId);

        bool HasFreeTiles();

        /// <summary>
        /// Returns whether the action could be bound to an eval tile.
        /// </summary>
        bool BindEvalTile(ChatItemAction action);

        IEnumerable<ChatItem> GetEvalTilesCompleted();
        IEnumerable<ChatItemSize> GetCurrentItemSizes();

        void InsertBeforeOf(ChatItem chatItemToPushOnePosition, ChatItem chatItemToInsert);
        
        void MoveTilePosition(ChatItem chatItem, float position, MoveTileFrom moveTileFrom);
        
        void InstantiateNewestItem(ChatItem chatItem);
        
        void RemoveTile(string chatItemId);
        
        void BindTile(ChatItem chatItem);
        
        /// <summary>
        /// Cycle calls place a tile for the item at posY; createIfNotExists, false by default,
        /// allows creating one.
        /// </summary>
        void CycleNext(ChatItem chatItem, float posY, bool createIfNotExists = false);
        
        void CyclePrevious(ChatItem chatItem, float posY, bool createIfNotExists = false);

        void SetChatItemPrefab(GameObject chatItemPrefab);

        void ShowScrollBar();

        void HideScrollBar();

        void SetAsConversationGroup();

        void SetAsConversationSingle();

        void SetUserNameColors(List<Color> userNameColors);

        void ReevaluateTileSizes();
        
        void MarkLayoutForRebuild();
    }
}
