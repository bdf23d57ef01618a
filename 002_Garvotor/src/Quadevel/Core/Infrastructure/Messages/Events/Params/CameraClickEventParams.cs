/*
 * Immutable holder for the conversation type of a camera click event, exposed by a getter and
 * shown in ToString.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class CameraClickEventParams
	{
		private readonly string conversationType;

		public CameraClickEventParams(string conversationType)
		{
			this.conversationType = conversationType;
		}

		public string GetConversationType()
		{
			return conversationType;
		}

		public override string ToString()
		{
			return string.Format("[CameraClickEventParams conversationType='{0}']",
				conversationType);
		}
	}
}
