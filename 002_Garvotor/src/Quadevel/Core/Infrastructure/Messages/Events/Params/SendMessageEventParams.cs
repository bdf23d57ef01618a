/*
 * Captures the details of a sent message for an event: message type, conversation type, referral,
 * image source and conversation id. Instances come only from the static factories, each fixing the
 * message type and, for media, the source.
 */
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class SendMessageEventParams
	{
		private const string Image = "image";
		private const string Camera = "camera";
		private const string Gallery = "gallery";
		private const string Text = "text";
		private const string Video = "video";
		private const string Audio = "audio";

		private readonly string messageType;
		private readonly string conversationType;
		private readonly string referral;
		private readonly string imageSource;
		private readonly string conversationId;

		private SendMessageEventParams(string conversationId, string messageType, string conversationType, string referral)
		{
			this.conversationId = conversationId;
			this.messageType = messageType;
			this.conversationType = conversationType;
			this.referral = referral;
		}

		/// <summary>
		/// Extends the four-value constructor with an image source; factories that use the shorter
		/// overload leave imageSource null.
		/// </summary>
		private SendMessageEventParams(string conversationId,string messageType, string conversationType, string referral, string imageSource) :
			this(conversationId, messageType, conversationType, referral)
		{
			this.imageSource = imageSource;
		}

		public static SendMessageEventParams GetSendImageParamFromCamera(string conversationType, string referral)
		{
			// Image, video and audio factories take no conversation id and store an empty string,
			// so only GetSendTextParam carries a real one.
			return new SendMessageEventParams(string.Empty, Image, conversationType, referral, Camera);
		}

		public static SendMessageEventParams GetSendImageParamFromGallery(string conversationType, string referral)
		{
			return new SendMessageEventParams(string.Empty, Image, conversationType, referral, Gallery);
		}

		public static SendMessageEventParams GetSendTextParam(string conversationId, string conversationType, string referral)
		{
			return new SendMessageEventParams(conversationId, Text, conversationType, referral);
		}

		public static SendMessageEventParams GetSendVideoParam(string conversationType, string referral)
		{
			// Video also records camera as its source, the same value the camera image factory
			// uses, so GetImageSource returns camera for it.
			return new SendMessageEventParams(string.Empty, Video, conversationType, referral, Camera);
		}

		public static SendMessageEventParams GetSendAudioParam(string conversationType, string referral)
		{
			// Audio uses the shorter constructor, so like text its image source is null.
			return new SendMessageEventParams(string.Empty, Audio, conversationType, referral);
		}

		public string GetMessageType()
		{
			return messageType;
		}

		public string GetConversationType()
		{
			return conversationType;
		}

		public string GetReferral()
		{
			return referral;
		}

		public string GetImageSource()
		{
			return imageSource;
		}

		public override string ToString()
		{
			// The text leaves out imageSource, so two instances differing only in source print the
			// same.
			return string.Format("[SendMessageEventParams conversationId='{0}' messageType='{1}' conversationType='{2}' referral='{3}']",
				conversationId,
				messageType,
				conversationType,
				referral);
		}

		public string GetConversationId()
		{
			return conversationId;
		}
	}
}
