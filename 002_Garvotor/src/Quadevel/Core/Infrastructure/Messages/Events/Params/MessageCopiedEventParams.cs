/*
 * Describes which kind of message was copied, as one of four fixed type strings: text, audio,
 * image or video.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class MessageCopiedEventParams
	{
		private const string Text = "text";
		private const string Audio = "audio";
		private const string Image = "image";
		private const string Video = "video";

		private readonly string messageType;

		/// <summary>
		/// The constructor is private, so the static factories are the only way to build an
		/// instance and the stored type is always one of the four constants.
		/// </summary>
		private MessageCopiedEventParams(string messageType)
		{
			this.messageType = messageType;
		}

		public static MessageCopiedEventParams GetTextCopiedParam()
		{
			return new MessageCopiedEventParams(Text);
		}

		public static MessageCopiedEventParams GetAudioCopiedParam()
		{
			return new MessageCopiedEventParams(Audio);
		}

		public static MessageCopiedEventParams getImageCopiedParam()
		{
			return new MessageCopiedEventParams(Image);
		}

		public static MessageCopiedEventParams GetVideoCopiedParam()
		{
			return new MessageCopiedEventParams(Video);
		}

		public string GetMessageType()
		{
			return messageType;
		}

		public override string ToString()
		{
			return string.Format("[MessageCopiedEventParams messageType='{0}']",
				messageType);
		}

	}
}
