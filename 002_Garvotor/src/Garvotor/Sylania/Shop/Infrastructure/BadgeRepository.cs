/*
 * Stores a badge count for each id in PlayerPrefs; the count reads as 0 when nothing is saved.
 */
using UnityEngine;

namespace Garvotor.Sylania.Shop.Infrastructure
{
    public class BadgeRepository
    {
        /// <summary>
        /// Key prefix: the id "offers" is stored as "badges_offers".
        /// </summary>
        private const string BadgesKey = "badges_";

        public virtual int GetBadges(string id)
        {
            return PlayerPrefs.GetInt(GetKey(id), 0);
        }

        public virtual void SaveBadges(string id, int badges)
        {
            PlayerPrefs.SetInt(GetKey(id), badges);
            // Flushes the prefs to disk right away.
            PlayerPrefs.Save();
        }

        public virtual void ClearBadges(string id)
        {
            SaveBadges(id, 0);
        }
        
        private static string GetKey(string id)
        {
            return BadgesKey + id;
        }
    }
}
