/*
 * Wraps a boolean check together with two callbacks, so a caller can run the check later and get
 * exactly one of the two actions.
 */
using System;
using JetBrains.Annotations;

namespace Almenix.Utils {
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class Validator {
        private readonly Action doWhenInvalid;
        private readonly Action doWhenValid;
        private readonly Func<bool> validation;

        public Validator(Func<bool> validation, Action doWhenValid, Action doWhenInvalid) {
            this.doWhenInvalid = doWhenInvalid;
            this.doWhenValid = doWhenValid;
            this.validation = validation;
        }

        public void Execute() {
            // The check runs again on each Execute call, so repeated calls can take different
            // branches.
            if (validation()) {
                doWhenValid();
            }
            else {
                doWhenInvalid();
            }
        }
    }
}
