/*
 * Records the chosen country code locally, then asks the settings gateway to save the user name,
 * the optional new password and the country. The result is wrapped with PublishError and the
 * injected exception observer.
 */
using System;
using Garvotor.Sylania.PlayerSettings.Core.Actions.Messages;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.Shared.Core;
using Functional.Maybe;
using UniRx;

namespace Garvotor.Sylania.PlayerSettings.Core.Actions
{
	public class SaveUserAccountSettings
	{
		private readonly SettingsGateway settingsGateway;
		private readonly CountryRepository countryRepository;
		private readonly IObserver<Exception> errorPublisher;

		protected SaveUserAccountSettings()
		{
		}

		public SaveUserAccountSettings(SettingsGateway settingsGateway, CountryRepository countryRepository,
			IObserver<Exception> errorPublisher)
		{
			this.settingsGateway = settingsGateway;
			this.countryRepository = countryRepository;
			this.errorPublisher = errorPublisher;
		}

		public virtual IObservable<SaveUserAccountSettingsResult> Execute(string userName, Maybe<string> password,
			string countryCode)
		{
			// The country is stored before the save is attempted, so the local value changes even
			// if the save later fails.
			countryRepository.Put(countryCode);
			return settingsGateway
				.SaveUserAccountSettings(userName, password, countryCode)
				.PublishError(errorPublisher);
		}
	}
}
