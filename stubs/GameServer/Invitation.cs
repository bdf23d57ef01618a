// Stands in for the game's HTTP API server: a friendly duel invitation from one player to another.
namespace GameServer
{
    public sealed class Invitation
    {
        public Invitation(long id, Player creator, Player guest)
        {
            Id = id;
            Creator = creator;
            Guest = guest;
            State = "PENDING";
        }

        public long Id { get; }
        public Player Creator { get; }
        public Player Guest { get; }

        /// <summary>PENDING, ACCEPTED, REJECTED or CANCELED.</summary>
        public string State { get; set; }

        public bool IsActive => State == "PENDING";

        public bool Concerns(Player player)
        {
            return Creator.Id == player.Id || Guest.Id == player.Id;
        }
    }
}
