/*
 * Immutable record of a chat item's id with its current height and position, all set once in the
 * constructor.
 */
namespace Recyclers.Domain.Models
{
    public class ChatItemSize
    {
        public ChatItemSize(string id, float currentHeight, float position)
        {
            Id = id;
            CurrentHeight = currentHeight;
            Position = position;
        }

        public string Id { get; private set; }
        public float CurrentHeight { get; private set; }
        public float Position { get; private set; }
        
    }
}
