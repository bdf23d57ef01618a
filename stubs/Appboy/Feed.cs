// Stands in for the Braze (Appboy) SDK for Unity's news feed models (Appboy.Models, Appboy.Models.Cards):
// a feed read from the JSON text the feed callback carries, and its cards. The stand-in reads this
// shape: {"cards":[{"type":"classic"|"captioned_image"|"banner","id","created","extras":{},"title",
// "description","image","url"}]}; a card of another type stays a plain Card.
using System.Collections.Generic;
using System.Linq;
using Appboy.Models.Cards;
using Newtonsoft.Json.Linq;

namespace Appboy.Models
{
    public class Feed
    {
        public Feed(string json)
        {
            var cards = JObject.Parse(json)["cards"] as JArray ?? new JArray();
            Cards = cards.OfType<JObject>().Select(Card.From).ToList();
        }

        public List<Card> Cards { get; private set; }
    }
}

namespace Appboy.Models.Cards
{
    public class Card
    {
        protected Card(JObject json)
        {
            ID = (string)json["id"];
            Created = (long?)json["created"] ?? 0;
            var extras = json["extras"] as JObject;
            Extras = extras == null ? null : extras.Properties().ToDictionary(property => property.Name, property => (string)property.Value);
        }

        public string ID { get; private set; }

        /// <summary>Seconds since 1970-01-01.</summary>
        public long Created { get; private set; }

        public Dictionary<string, string> Extras { get; private set; }

        internal static Card From(JObject json)
        {
            switch ((string)json["type"])
            {
                case "classic":
                    return new ClassicCard(json);
                case "captioned_image":
                    return new CaptionedImageCard(json);
                case "banner":
                    return new BannerCard(json);
                default:
                    return new Card(json);
            }
        }

        public override string ToString()
        {
            return GetType().Name + " " + ID;
        }
    }

    public class ClassicCard : Card
    {
        internal ClassicCard(JObject json) : base(json)
        {
            Title = (string)json["title"];
            Description = (string)json["description"];
            ImageUrl = (string)json["image"];
            Url = (string)json["url"];
        }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public string ImageUrl { get; private set; }

        public string Url { get; private set; }
    }

    public class CaptionedImageCard : Card
    {
        internal CaptionedImageCard(JObject json) : base(json)
        {
            Title = (string)json["title"];
            Description = (string)json["description"];
            ImageUrl = (string)json["image"];
            Url = (string)json["url"];
        }

        public string Title { get; private set; }

        public string Description { get; private set; }

        public string ImageUrl { get; private set; }

        public string Url { get; private set; }
    }

    public class BannerCard : Card
    {
        internal BannerCard(JObject json) : base(json)
        {
            ImageUrl = (string)json["image"];
            Url = (string)json["url"];
        }

        public string ImageUrl { get; private set; }

        public string Url { get; private set; }
    }
}
