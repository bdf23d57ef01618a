/*
 * Plain data shapes for server messages, with public fields that a deserializer fills;
 * ContributionDto is the only one with behaviour. It turns its two status strings into
 * ContributionStatus values by lowercasing each string, uppercasing its first letter and parsing
 * the result as an enum name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ItemRequests.Core.Domain;

namespace ItemRequests.Core.Infrastructure.Message
{
    public class Response
    {
        public object body;
    }
    
    public class ItemRequestUpdatesDto
    {
        public List<ItemRequestDto> list;
    }
    
    public class ItemRequestDto
    {
        public string id;
        public string requester;
        public string itemId;
        public long createdAt;
        public List<ContributionDto> contributions;
        public int maxContributions;
        public string status;
        public string requesterName;
        public string tag;
        /// <summary>
        /// Milliseconds left, which the item-request listener adds to the current time. Zero or
        /// less marks an active request as expired.
        /// </summary>
        public long remainingTime;
    }

    public class ContributionDto
    {
        public string requesterStatus;
        public string contributorStatus;
        public string userId;
        public string id;
        
        public ContributionDto() {}

        public ContributionDto(string id, string userId, string requesterStatus, string contributorStatus)
        {
            this.userId = userId;
            this.id = id;
            this.requesterStatus = requesterStatus;
            this.contributorStatus = contributorStatus;
        }

        public Contribution ToDomainContribution() {
            return new Contribution(id, userId, StatusFromString(requesterStatus), StatusFromString(contributorStatus));
        }

        private static ContributionStatus StatusFromString(string status) {
            // Example: "FOO" and "foo" both become "Foo". A null status throws at ToLower, and a
            // string that names no member makes Enum.Parse throw.
            return (ContributionStatus)Enum.Parse(typeof(ContributionStatus), CapitalLetter(status.ToLower()));
        }

        private static string CapitalLetter(string input) {
            // An empty string is returned unchanged and then fails in Enum.Parse.
            if (!string.IsNullOrEmpty(input)) {
                var first = input.First();
                return first.ToString().ToUpper() + input.Substring(1);
            }
            return input;
        }
    }
    
    public class TimeToNextItemRequestDto
    {
        public long timeToNextItemRequestCreation;
    }
}
