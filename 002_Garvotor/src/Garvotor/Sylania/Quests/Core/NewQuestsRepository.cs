/*
 * Persists whether the current quests are new as an integer flag, with 1 meaning new and 0 meaning
 * old.
 */
using Functional.Maybe;

namespace Garvotor.Sylania.Quests.Core {

	public class NewQuestsRepository {
			
		private readonly Sylania.Shared.Infrastructure.LocalPersistence localPersistence;
		private const string IsNewKey = "quests/isNew";
		private const int True = 1;
		private const int False = 0;
		public bool IsNew {
			get {
				// A missing key reads as false, and any stored value other than 1 also counts as
				// not new.
				return localPersistence.GetInt(IsNewKey)
					.Select(value => value == True)
					.OrElse(false);
			}
		}

        protected NewQuestsRepository() { }

        public NewQuestsRepository(Sylania.Shared.Infrastructure.LocalPersistence localPersistence) {
			this.localPersistence = localPersistence;
		}
				
		public void MarkAsNew() {
			localPersistence.Save(IsNewKey, True);
		}

		public void MarkAsOld() {
			localPersistence.Save(IsNewKey, False);
		}
	}

}
