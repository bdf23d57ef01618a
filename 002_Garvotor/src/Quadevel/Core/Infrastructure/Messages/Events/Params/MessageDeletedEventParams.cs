/*
 * Describes which kind of message was deleted with the same four type strings, public here, and
 * gives the class value equality on that type.
 */
using System;
namespace Quadevel.Core.Infrastructure.Messages.Events.Params
{
	public class MessageDeletedEventParams : IEquatable<MessageDeletedEventParams>
	{
		public const string Text = "text";
		public const string Audio = "audio";
		public const string Image = "image";
		public const string Video = "video";

		private readonly string messageType;

		/// <summary>
		/// Only the four static factories call this, so messageType is always one of the public
		/// constants.
		/// </summary>
		private MessageDeletedEventParams(string messageType)
		{
			this.messageType = messageType;
		}

		public static MessageDeletedEventParams GetTextDeletedParam()
		{
			return new MessageDeletedEventParams(Text);
		}

		public static MessageDeletedEventParams GetAudioDeletedParam()
		{
			return new MessageDeletedEventParams(Audio);
		}

		public static MessageDeletedEventParams GetImageDeletedParam()
		{
			return new MessageDeletedEventParams(Image);
		}

		public static MessageDeletedEventParams GetVideoDeletedParam()
		{
			return new MessageDeletedEventParams(Video);
		}

		public string GetMessageType()
		{
			return messageType;
		}

		public override string ToString()
		{
			return string.Format("[MessageDeletedEventParams messageType='{0}']",
				messageType);
		}

		public bool Equals(MessageDeletedEventParams other)
		{
			if (ReferenceEquals(null, other)) return false;
			if (ReferenceEquals(this, other)) return true;
			// Equality rests on an ordinal match of the type strings: two results of
			// GetTextDeletedParam are equal though they are distinct objects.
			return string.Equals(messageType, other.messageType);
		}

		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// The exact runtime type must match, so a subclass instance never equals a base
			// instance with the same type string.
			if (obj.GetType() != GetType()) return false;
			return Equals((MessageDeletedEventParams)obj);
		}

		public override int GetHashCode()
		{
			// Hashes only messageType, matching Equals; a null type hashes to 0.
			return messageType != null ? messageType.GetHashCode() : 0;
		}
	}
}
