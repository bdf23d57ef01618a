using System.Collections.Generic;
using System.Linq;
using Functional.Maybe;
using Garvotor.Collections;
using Garvotor.Sylania.Integration.PowerUps.Rules;
using Garvotor.Sylania.Shared.Core;
using Garvotor.Sylania.Shared.Core.Service;

namespace Garvotor.Sylania.Integration.PowerUps
{
    /// <summary>
    /// A power-up is locked while one of its own rules holds (its feature is off) or, unless
    /// power-ups unlock early, while one of the rules for every power-up holds (a tutorial step not
    /// yet reached).
    /// </summary>
    public class IsPowerUpLocked
    {
        private readonly List<PowerUpLockingRule> globalRules;
        private readonly Map<PowerUp, List<PowerUpLockingRule>> rulesByPowerUp;
        private readonly FeatureChecker featureChecker;

        public IsPowerUpLocked(List<PowerUpLockingRule> globalRules,
            Map<PowerUp, List<PowerUpLockingRule>> rulesByPowerUp, FeatureChecker featureChecker)
        {
            this.globalRules = globalRules;
            this.rulesByPowerUp = rulesByPowerUp;
            this.featureChecker = featureChecker;
        }

        public bool IsLocked(PowerUp powerUp)
        {
            var lockedForAll = !featureChecker.IsEarlyPowerUpUnLockingV2Enabled() &&
                               globalRules.Any(rule => rule.IsLocked());
            return lockedForAll || rulesByPowerUp.Get(powerUp)
                       .Select(rules => rules.Any(rule => rule.IsLocked()))
                       .OrElse(false);
        }
    }
}
