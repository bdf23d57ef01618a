/*
 * Visual layouts a news feed card can use.
 */
namespace Garvotor.Sylania.NewsFeed.Core.Domain
{
	public enum CardType
	{
		Classic,
		CaptionedImage,
		Banner
	}
}
