/*
 * Immutable holder for the conversation type of a gallery click event, exposed by a getter and
 * shown in ToString.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class GalleryClickEventParams
	{
		private readonly string conversationType;

		public GalleryClickEventParams(string conversationType)
		{
			this.conversationType = conversationType;
		}

		public string GetConversationType()
		{
			return conversationType;
		}

		public override string ToString()
		{
			return string.Format("[GalleryClickEventParams conversationType='{0}']",
				conversationType);
		}
	}
}
