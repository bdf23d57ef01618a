/*
 * Keeps the set of read item request IDs in PlayerPrefs as one comma-joined string. Put merges new
 * IDs into the stored list and Delete strips IDs from it. Each does its read-modify-write on the
 * main thread, fire-and-forget, so it works on the list stored when the action runs, not when the
 * method is called. GetAll parses the string only when subscribed, then emits one list and
 * completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core.Domain;
using UniRx;
using UnityEngine;

namespace ItemRequests.Core.Infrastructure
{
    public class InMemoryItemRequestReadRepository: ItemRequestReadRepository
    {
        private const string ItemRequestReadKey = "ItemRequestRead";
        
        public void Put(IEnumerable<string> itemRequestIds)
        {
            Observable.Start(
                () =>
                {
                    // Example: with "a,b" stored, Put(["b","c"]) writes "a,b,c", because
                    // duplicates are skipped.
                    var updated = Insert(itemRequestIds);
            
                    PlayerPrefs.SetString(ItemRequestReadKey, string.Join(",", updated.ToArray()));
                    PlayerPrefs.Save();
                }, Scheduler.MainThread).Subscribe();
        }

        public IObservable<List<string>> GetAll()
        {
            return Observable
                .Create<List<string>>(observer =>
                {
                    observer.OnNext(GetList());
                    observer.OnCompleted();
                    return Disposable.Empty;
                })
                .SubscribeOn(Scheduler.MainThread);
        }

        public void Clear()
        {
            Observable.Start(
                () =>
                {
                    PlayerPrefs.SetString(ItemRequestReadKey, null);
                    PlayerPrefs.Save();
                }, Scheduler.MainThread).Subscribe();
        }

        public void Delete(IEnumerable<string> itemRequestIds)
        {
            Observable.Start(
                () =>
                {
                    var result = Remove(itemRequestIds);
            
                    // Deleting every ID writes an empty string, which GetList reads back as an
                    // empty list. IDs that are not stored are ignored.
                    PlayerPrefs.SetString(ItemRequestReadKey, string.Join(",", result.ToArray()));
                    PlayerPrefs.Save();
                }, Scheduler.MainThread).Subscribe();
        }

        /// <summary>
        /// First-insertion order is kept, and new IDs are appended at the end.
        /// </summary>
        private static List<string> Insert(IEnumerable<string> itemRequestIds)
        {
            var list = GetList();
            foreach (var itemRequestId in itemRequestIds) {
                if (!list.Contains(itemRequestId))
                {
                    list.Add(itemRequestId);
                }
            }
            return list;
        }

        private static List<string> Remove(IEnumerable<string> itemRequestIds)
        {
            var list = GetList();
            foreach (var itemRequestId in itemRequestIds) {
                list.Remove(itemRequestId);
            }
            return list;
        }
        
        /// <summary>
        /// IDs must not contain commas, because the split would turn one such ID into two entries.
        /// </summary>
        private static List<string> GetList()
        {
            var idsString = PlayerPrefs.GetString(ItemRequestReadKey);
            return string.IsNullOrEmpty(idsString) ? new List<string>() : idsString.Split(',').ToList();
        }
    }
}
