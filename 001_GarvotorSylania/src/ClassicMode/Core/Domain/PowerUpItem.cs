/*
 * Wraps one power-up so that JSON serialization writes it under the property name "powerup".
 */
using Garvotor.Sylania.PowerUps;
using Newtonsoft.Json;

namespace Garvotor.Sylania.ClassicMode.Core.Domain
{
    public class PowerUpItem
    {
        [JsonProperty(PropertyName = "powerup")]
        public PowerUp powerUp;
        
        public PowerUpItem(PowerUp powerUp)
        {
            this.powerUp = powerUp;
        }
    }
}
