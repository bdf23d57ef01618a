/*
 * Combines the local and remote contact searches for one query into a single stream, with local
 * results first.
 */
using System;
using Quadevel.Core.Domain.Contacts;
using UniRx;

namespace Quadevel.Core.Actions.Contacts
{
    public class SearchContacts
    {
        readonly SearchLocalContacts searchLocalContacts;
        readonly SearchRemoteContacts searchRemoteContacts;

        public SearchContacts(SearchLocalContacts searchLocalContacts, SearchRemoteContacts searchRemoteContacts)
        {
            this.searchLocalContacts = searchLocalContacts;
            this.searchRemoteContacts = searchRemoteContacts;
        }

        public IObservable<Contact> Execute(string query)
        {
            // Concat subscribes to the remote search only after the local stream completes, and
            // Distinct then drops any contact equal, by Contact's own equality, to one already
            // emitted.
            return searchLocalContacts.Execute(query).Concat(searchRemoteContacts.Execute(query)).Distinct();
        }
    }
}
