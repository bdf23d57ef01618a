/*
 * Wraps one power-up for JSON, serialized under the property name "powerup".
 */
using Garvotor.Sylania.Shared.Core;
using Newtonsoft.Json;

namespace Garvotor.Sylania.PowerUps.Core.Domain
{
    public class PowerUpItem
    {
        [JsonProperty("powerup")]
        public PowerUp powerUp;

        public PowerUpItem(PowerUp powerUp)
        {
            this.powerUp = powerUp;
        }
    }
}
