/*
 * A set of deals with one shared id and an expiry date. DealService compares the id to decide
 * whether a saved set is new.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.Shop.Deals.Domain;

namespace Garvotor.Sylania.Shop.Deals
{
    public class Deals
    {
        public readonly String id;
        public readonly List<Deal> items;
        public DateTime expirationDate;
        public Deals(List<Deal> items, DateTime theExpirationDate, String id)
        {
            this.id = id;
            this.items = items;
            this.expirationDate = theExpirationDate;
        }
    }
}
