/*
 * Filters the stored contacts by the words of a query and returns the matches ranked by how much
 * of the query each display name contains. A contact is kept when its diacritic-free display name
 * contains at least one query word, ignoring case. The kept list is sorted by the total length of
 * the words each name contains, longest total first, and is then emitted as a stream.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Quadevel.Core.Domain.Contacts;
using UniRx;

namespace Quadevel.Core.Actions.Contacts
{
    public class SearchLocalContacts
    {
        readonly IContactRepository contactRepository;

        public SearchLocalContacts(IContactRepository contactRepository)
        {
            this.contactRepository = contactRepository;
        }

        public virtual IObservable<Contact> Execute(string query)
        {
            return GetFoundContactsSorted(query).ToObservable();
        }

        ICollection<Contact> GetFoundContactsSorted(string query)
        {
            // '@' and '.' become spaces, so "ann.lee@x" searches for "ann", "lee" and "x";
            // consecutive separators leave empty words in the array.
            string[] wordsToSearch = query.Replace("@", " ").Replace(".", " ").Split(' ');
            var foundContacts = contactRepository.FindAll()
                                                 .Where(c => MatchWithWords(c, wordsToSearch))
                                                 .ToList();
            // A name containing "ann" and "lee" scores 6 and comes before one containing only
            // "ann", which scores 3.
            foundContacts.Sort((c1, c2) =>
            {
                int wordLength1 = 0, wordLength2 = 0;

                foreach (var word in wordsToSearch)
                {
                    if (c1.DisplayNameWithoutDiacritics.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                        wordLength1 += word.Length;
                    if (c2.DisplayNameWithoutDiacritics.IndexOf(word, StringComparison.OrdinalIgnoreCase)>= 0)
                        wordLength2 += word.Length;
                }

                return wordLength2 - wordLength1;
            });

            return foundContacts;
        }

        static bool MatchWithWords(Contact contact, IEnumerable<string> wordsToSearch)
        {
            // An empty word is found in every name but adds zero length, so requiring a sum above
            // zero keeps empty words from matching every contact.
            int matchCount = wordsToSearch.Where(word => contact.DisplayNameWithoutDiacritics.IndexOf(word, StringComparison.OrdinalIgnoreCase) >= 0)
                                          .Sum(word => word.Length);
            return matchCount > 0;
        }
    }
}
