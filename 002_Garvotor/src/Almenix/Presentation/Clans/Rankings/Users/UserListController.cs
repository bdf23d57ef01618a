/*
 * Shows a clan user ranking in a recycled scroll list, where a fixed pool of tile views is reused
 * and each tile is rebound to whichever ranking row its position now holds. OnCreate takes the
 * tile pool from RecyclerViewScroll and hooks its cycle events. LoadRanking stores the rows, sizes
 * the scroll and binds the visible tiles. CycleNext and CyclePrev rotate the pool so its order
 * keeps following the scroll. UserRankingItem is the row model, copied from a domain UserRanking.
 */
using System.Collections.Generic;
using System.Linq;
using Almenix.Core.Domain.Clans.Rankings;
using Almenix.Presentation.Navigations;
using Almenix.Utils;
using Functional.Maybe;
using UnityEngine;
using UserRankingItem = Almenix.Presentation.Clans.Rankings.Users.UserRankingItem;

namespace Almenix.Presentation.Clans.Rankings.Users
{
    public class UserListController : ScreenLifeCycle
    {
        public Commons.UI.RecyclerViewScroll RecyclerViewScroll;

        /// <summary>
        /// Pool of reusable tiles returned by Configure; CycleNext and CyclePrev rotate its order,
        /// so a tile's place in the pool and the row it shows drift apart after scrolling.
        /// </summary>
        private IList<global::Clans.Items.UsersRankingRecyclerViewItem> tiles =
            new List<global::Clans.Items.UsersRankingRecyclerViewItem>();

        private IList<UserRankingItem> ranking = new List<UserRankingItem>();

        public override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            tiles = RecyclerViewScroll.Configure<global::Clans.Items.UsersRankingRecyclerViewItem>();
            SetOnCycle();
        }

        public void SetOnClickItemAction(System.Action<UserRankingItem> action)
        {
            foreach (var item in tiles)
            {
                // Tiles start hidden here; BindViewItem turns on only the ones that receive a
                // ranking row.
                item.gameObject.SetActive(false);
                // The handler reads the ranking field when the click happens, not when it is
                // attached, so after a later LoadRanking a click resolves against the new rows.
                item.SetOnClick((itemView, position) => { action(ranking[position]); });
            }
        }

        public void LoadRanking(IList<UserRankingItem> ranking)
        {
            this.ranking = ranking;

            // The scroll size is the row count; the pooled tiles are then bound to rows 0, 1, 2
            // and so on by pool position, and the scroll is moved back to its start.
            RecyclerViewScroll.SetScrollSize(this.ranking.Count);
            BindRecycler();
            RecyclerViewScroll.ResetScrollPosition();
        }

        public void ConfigureIn(Transform transform)
        {
            gameObject.transform.SetParent(transform);
            gameObject.transform.localScale = Vector3.one;
            gameObject.transform.localPosition = Vector3.zero;
            gameObject.Stretch();
            gameObject.SetActive(true);
        }

        private void BindRecycler()
        {
            for (var i = 0; i < tiles.Count; i++)
            {
                BindViewItem(tiles[i], i);
            }
        }

        private void SetOnCycle()
        {
            RecyclerViewScroll.OnCycleNext += CycleNext;
            RecyclerViewScroll.OnCyclePrevious += CyclePrev;
        }

        private void CycleNext(int index)
        {
            // Scrolling forward: the first pooled tile is rebound to the newly exposed index and
            // moved to the end. Example: pool [A,B,C] and index 3 make A show row 3, and the pool
            // becomes [B,C,A].
            var tile = tiles.First();
            BindViewItem(tile, index);
            tiles.Remove(tile);
            tiles.Insert(tiles.Count, tile);
        }

        private void CyclePrev(int index)
        {
            // Mirror of CycleNext: the last tile takes the index coming into view and moves to the
            // front of the pool.
            var tile = tiles.Last();
            BindViewItem(tile, index);
            tiles.Remove(tile);
            tiles.Insert(0, tile);
        }

        private void BindViewItem(
            global::Clans.Items.UsersRankingRecyclerViewItem recyclerItem,
            int index)
        {
            // Indexes past the last row hide the tile instead of reading the list; with 8 tiles
            // and 5 rows, tiles 5 to 7 are hidden.
            if (index >= ranking.Count)
            {
                recyclerItem.gameObject.SetActive(false);
            }
            else
            {
                recyclerItem.gameObject.SetActive(true);
                recyclerItem.Bind(
                    ranking[index],
                    index);
            }
        }

        public override void OnPause()
        {
        }

        public override void OnResume(string referral)
        {
        }
    }

    public class UserRankingItem
    {
        public string Id { get; private set; }

        public string Name { get; private set; }

        public long Score { get; private set; }

        public bool Highlighted { get; private set; }

        public string ClanId { get; private set; }

        private string clanName;
        /// <summary>
        /// A null clan name from the source reads as an empty string.
        /// </summary>
        public string ClanName => clanName.ToMaybe().OrElse(string.Empty);

        /// <summary>
        /// A user counts as in a clan only when both the clan id and the clan name are non-empty.
        /// </summary>
        public bool HasClan => !string.IsNullOrEmpty(ClanId) && !string.IsNullOrEmpty(ClanName);

        public static UserRankingItem FromStandard(global::Almenix.Core.Domain.Clans.Rankings.UserRanking user)
        {
            return new UserRankingItem
            {
                Id = user.Id,
                Name = user.Name,
                Score = user.Score,
                ClanId = user.ClanId,
                clanName = user.ClanName
            };
        }

        public static UserRankingItem FromHighlighted(UserRanking user)
        {
            // Same copy as FromStandard plus Highlighted set to true, which the standard path
            // leaves false.
            var userRankingItem = FromStandard(user);
            userRankingItem.Highlighted = true;
            return userRankingItem;
        }
    }
}
