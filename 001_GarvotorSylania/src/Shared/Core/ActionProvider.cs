/*
 * Every public method asks Once for its action, and Once keys a dictionary by the action's
 * concrete type. The factory lambda runs only when that type has no entry yet. Some factories ask
 * this provider for other actions (AddReward for AddCrowns, PowerUpService for SubstractCurrency,
 * GetCurrency and PowerUpsUsed), so those dependencies are the cached instances handed out
 * elsewhere. Helper objects created with new inside a lambda, or fetched from
 * InfrastructureFactory inside it, are made once for each action built, not once per call.
 */
using System;
using System.Collections.Generic;
using Garvotor.Sylania.AnotherChance.Core.Actions;
using Garvotor.Sylania.AppSettings.Core.Domain.Services;
using Garvotor.Sylania.Authentication.Core;
using Garvotor.Sylania.Authentication.Core.Actions;
using Garvotor.Sylania.Authentication.Core.Domain;
using Garvotor.Sylania.Authentication.Core.Service;
using Garvotor.Sylania.Friends.Core.Actions;
using Garvotor.Sylania.Friends.Core.Domain;
using Garvotor.Sylania.Inventory.Core.Actions;
using Garvotor.Sylania.Inventory.Core.Domain;
using Garvotor.Sylania.Invitations.Core.Actions;
using Garvotor.Sylania.Invitations.Core.Domain;
using Garvotor.Sylania.LuckySpin.Actions;
using Garvotor.Sylania.LuckySpin.Core.Domain;
using Garvotor.Sylania.Minishop.Core;
using Garvotor.Sylania.Minishop.Core.Actions;
using Garvotor.Sylania.Notifications.Core;
using Garvotor.Sylania.PlayerSettings.Core;
using Garvotor.Sylania.PlayerSettings.Core.Actions;
using Garvotor.Sylania.PlayerSettings.Core.Domain;
using Garvotor.Sylania.PowerUps;
using Garvotor.Sylania.PowerUps.Actions;
using Garvotor.Sylania.PowerUps.Core.Domain;
using Garvotor.Sylania.PowerUps.Payment;
using Garvotor.Sylania.Progress.Core.Actions;
using Garvotor.Sylania.Progress.Core.Domain;
using Garvotor.Sylania.Progress.Presentation.Widget;
using Garvotor.Sylania.Rating.Core.Actions;
using Garvotor.Sylania.Rating.Core.Domain;
using Garvotor.Sylania.Rating.Core.Services;
using Garvotor.Sylania.Shared.Core.Factories;
using Garvotor.Sylania.Shared.Core.Service;
using Garvotor.Sylania.Shared.Infrastructure;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Sylania.VideoReward.Core.Actions;
using Garvotor.Sylania.VideoReward.Core.Domain;
using UniRx;

namespace Garvotor.Sylania.Shared.Core
{
    /// <summary>
    /// Builds the game's actions from the gateways and services the start made. Each action is
    /// built on its first request and the same one is handed out afterwards, so actions that
    /// share state (the current invitation, the power-ups used in a game) share it. The start
    /// passes its error subject twice (settingsErrorPublisher is the same one); actions publish
    /// into errorPublisher.
    /// </summary>
    public class ActionProvider
    {
        /// <summary>
        /// Only WaitForCurrentInvitationResult receives this value, together with the main-thread
        /// scheduler.
        /// </summary>
        private const double InvitationPollingSeconds = 5;

        private readonly AuthenticationGateway authenticationGateway;
        private readonly InventoryGateway inventoryGateway;
        private readonly PlayerDetails playerDetails;
        private readonly PushNotifications pushNotifications;
        private readonly SettingsRepository settingsRepository;
        private readonly SettingsGateway settingsGateway;
        private readonly MinishopGateway minishopGateway;
        private readonly Metrics metrics;
        /// <summary>
        /// Most actions that report errors receive this one observer. The constructor does not
        /// store settingsErrorPublisher, so settings actions use this one too.
        /// </summary>
        private readonly IObserver<Exception> errorPublisher;
        private readonly FeatureChecker featureChecker;
        private readonly ProgressPresenterService progressPresenterService;
        private readonly ProgressGateway progressGateway;
        private readonly LivesRefillService livesRefillService;
        private readonly AppSettingsService appSettingsService;
        private readonly ConsumablesRepository consumablesRepository;
        private readonly InventoryService inventoryService;
        private readonly CountryRepository countryRepository;
        private readonly CountryCodesRepository countryCodesRepository;
        private readonly RemoteSettingsCache remoteSettingsCache;
        private readonly InvitationGateway invitationGateway;
        private readonly EloRatingGateway eloRatingGateway;
        private readonly RewardGateway rewardGateway;
        private readonly LuckySpinService luckySpinService;
        private readonly EloRatingService eloRatingService;
        private readonly FriendService friendService;
        private readonly AuthenticationService authenticationService;
        private readonly AddCurrency addCurrency;
        private readonly HasEnoughCurrency hasEnoughCurrency;
        /// <summary>
        /// Created here rather than injected, so there is one repository per provider. It is shared
        /// by all six invitation actions: start, find, wait, cancel, accept and reject.
        /// </summary>
        private readonly InvitationRepository invitationRepository = new InvitationRepository();
        /// <summary>
        /// Maps an action's type to its single instance. Every value stored under a key is an
        /// instance of that key's type, which is what lets Once cast without checking.
        /// </summary>
        private readonly Dictionary<Type, object> actions = new Dictionary<Type, object>();

        /// <summary>
        /// Only stores references. No action is built until its method is first called.
        /// </summary>
        public ActionProvider(AuthenticationGateway authenticationGateway, InventoryGateway inventoryGateway,
            PlayerDetails playerDetails, PushNotifications pushNotifications, SettingsRepository settingsRepository,
            SettingsGateway settingsGateway, MinishopGateway minishopGateway, Metrics metrics,
            IObserver<Exception> errorPublisher, FeatureChecker featureChecker,
            ProgressPresenterService progressPresenterService, ProgressGateway progressGateway,
            LivesRefillService livesRefillService, AppSettingsService appSettingsService,
            ConsumablesRepository consumablesRepository, InventoryService inventoryService,
            CountryRepository countryRepository, CountryCodesRepository countryCodesRepository,
            RemoteSettingsCache remoteSettingsCache, IObserver<Exception> settingsErrorPublisher,
            InvitationGateway invitationGateway, EloRatingGateway eloRatingGateway, RewardGateway rewardGateway,
            LuckySpinService luckySpinService, EloRatingService eloRatingService, FriendService friendService,
            AuthenticationService authenticationService, AddCurrency addCurrency,
            HasEnoughCurrency hasEnoughCurrency)
        {
            this.authenticationGateway = authenticationGateway;
            this.inventoryGateway = inventoryGateway;
            this.playerDetails = playerDetails;
            this.pushNotifications = pushNotifications;
            this.settingsRepository = settingsRepository;
            this.settingsGateway = settingsGateway;
            this.minishopGateway = minishopGateway;
            this.metrics = metrics;
            this.errorPublisher = errorPublisher;
            this.featureChecker = featureChecker;
            this.progressPresenterService = progressPresenterService;
            this.progressGateway = progressGateway;
            this.livesRefillService = livesRefillService;
            this.appSettingsService = appSettingsService;
            this.consumablesRepository = consumablesRepository;
            this.inventoryService = inventoryService;
            this.countryRepository = countryRepository;
            this.countryCodesRepository = countryCodesRepository;
            this.remoteSettingsCache = remoteSettingsCache;
            this.invitationGateway = invitationGateway;
            this.eloRatingGateway = eloRatingGateway;
            this.rewardGateway = rewardGateway;
            this.luckySpinService = luckySpinService;
            this.eloRatingService = eloRatingService;
            this.friendService = friendService;
            this.authenticationService = authenticationService;
            this.addCurrency = addCurrency;
            this.hasEnoughCurrency = hasEnoughCurrency;
        }

        // Accounts

        public LogInWithEmail Login()
        {
            // The time-zone lookup runs inside the lambda, so it happens once, when LogInWithEmail
            // is first built.
            return Once(() => new LogInWithEmail(authenticationGateway, pushNotifications, friendService,
                authenticationService, UnityInfrastructureFactory.UnityRetrieveTimeZone(), metrics, playerDetails));
        }

        public RegisterEmailUser RegisterEmailUser()
        {
            return Once(() => new RegisterEmailUser(authenticationGateway, pushNotifications, metrics,
                authenticationService, UnityInfrastructureFactory.UnityRetrieveTimeZone(), addCurrency,
                appSettingsService, errorPublisher));
        }

        public LoginWithFacebook DoSocialLogInWithFacebook()
        {
            // This lambda and the one in CheckSocialAccount each call
            // InfrastructureFactory.FacebookGateway() on their own. Whether both actions share one
            // gateway depends on that factory.
            return Once(() => new LoginWithFacebook(authenticationGateway, InfrastructureFactory.FacebookGateway(),
                pushNotifications, metrics, friendService, authenticationService,
                UnityInfrastructureFactory.UnityRetrieveTimeZone(), appSettingsService, addCurrency, errorPublisher));
        }

        public CheckSocialAccount CheckSocialAccount()
        {
            return Once(() => new CheckSocialAccount(InfrastructureFactory.FacebookGateway(), authenticationGateway,
                errorPublisher));
        }

        public LinkSocialAccount LinkSocialAccount()
        {
            return Once(() => new LinkSocialAccount(authenticationGateway, playerDetails, pushNotifications,
                friendService, metrics, errorPublisher));
        }

        public UnlinkSocialAccount UnlinkSocialAccount()
        {
            return Once(() => new UnlinkSocialAccount(authenticationGateway, playerDetails, friendService, metrics));
        }

        public Logout Logout()
        {
            // Logout gets the same ProgressPresenterService that the progress actions below use.
            return Once(() => new Logout(authenticationGateway, playerDetails, pushNotifications,
                progressPresenterService));
        }

        public ResetPassword ResetPassword()
        {
            return Once(() => new ResetPassword(authenticationGateway, metrics, errorPublisher));
        }

        // Settings

        public RetrieveSettings RetrieveSettings()
        {
            // RetrieveSettings and SaveSettings are built from the same repository, cache and
            // gateway.
            return Once(() => new RetrieveSettings(settingsRepository, remoteSettingsCache, settingsGateway,
                errorPublisher));
        }

        public SaveSettings SaveSettings()
        {
            return Once(() => new SaveSettings(settingsRepository, remoteSettingsCache, settingsGateway,
                errorPublisher));
        }

        public ToggleSetting ToggleSetting()
        {
            return Once(() => new ToggleSetting(settingsRepository, metrics));
        }

        public RetrieveUserLocation RetrieveUserLocation()
        {
            return Once(() => new RetrieveUserLocation(settingsGateway, countryRepository, errorPublisher, metrics));
        }

        public IsEuropeanUnionMember IsEuropeanUnionMember()
        {
            // A new RetrieveDeviceLocation is made only when this action is first built.
            return Once(() => new IsEuropeanUnionMember(new RetrieveDeviceLocation(), countryCodesRepository));
        }

        // Friends and invitations

        public GetFriends GetFriends()
        {
            return Once(() => new GetFriends(friendService, errorPublisher));
        }

        public SearchUsers SearchUsers()
        {
            // The FilterDelayerService is made once, with the single SearchUsers instance, and
            // stays with it.
            return Once(() => new SearchUsers(InfrastructureFactory.FriendsGateway(), playerDetails, errorPublisher,
                new FilterDelayerService()));
        }

        public AutoAddFriendsOnPlay AutoAddFriendsOnPlay()
        {
            return Once(() => new AutoAddFriendsOnPlay(friendService));
        }

        public StartInvitation StartInvitation()
        {
            return Once(() => new StartInvitation(invitationGateway, invitationRepository, errorPublisher, metrics));
        }

        public FindActiveInvitation FindActiveInvitation()
        {
            return Once(() => new FindActiveInvitation(invitationGateway, invitationRepository));
        }

        public WaitForCurrentInvitationResult WaitForCurrentInvitationResult()
        {
            // The scheduler and InvitationPollingSeconds are fixed when this action is first
            // built. Changing the constant affects only instances created afterwards.
            return Once(() => new WaitForCurrentInvitationResult(invitationRepository, invitationGateway,
                errorPublisher, Scheduler.MainThread, InvitationPollingSeconds));
        }

        public CancelInvitation CancelInvitation()
        {
            return Once(() => new CancelInvitation(invitationGateway, invitationRepository, metrics, errorPublisher));
        }

        public AcceptInvitation AcceptInvitation()
        {
            return Once(() => new AcceptInvitation(invitationGateway, invitationRepository, errorPublisher));
        }

        public RejectInvitation RejectInvitation()
        {
            return Once(() => new RejectInvitation(invitationGateway, invitationRepository, metrics));
        }

        // Inventory

        public GetCurrency GetCurrency()
        {
            return Once(() => new GetCurrency(inventoryService));
        }

        public SubstractCurrency SubstractCurrency()
        {
            return Once(() => new SubstractCurrency(inventoryService, livesRefillService, metrics));
        }

        public AddCrowns AddCrowns()
        {
            return Once(() => new AddCrowns(inventoryService));
        }

        public HasEnoughLives HasEnoughLives()
        {
            // Wraps the injected HasEnoughCurrency, not an action produced by this provider.
            return Once(() => new HasEnoughLives(hasEnoughCurrency));
        }

        public SynchronizeInventory SynchronizeInventory()
        {
            // SynchronizeInventory and SynchronizeLives each call InfrastructureFactory.Clock() in
            // their own lambda.
            return Once(() => new SynchronizeInventory(inventoryGateway, inventoryService, livesRefillService,
                metrics, InfrastructureFactory.Clock(), errorPublisher));
        }

        public SynchronizeLives SynchronizeLives()
        {
            return Once(() => new SynchronizeLives(inventoryGateway, inventoryService, livesRefillService, metrics,
                InfrastructureFactory.Clock(), errorPublisher));
        }

        public PayToRefillLives PayToRefillLives()
        {
            return Once(() => new PayToRefillLives(inventoryGateway, inventoryService, appSettingsService, metrics,
                errorPublisher));
        }

        public ExchangeGold ExchangeGoldForPowerUps()
        {
            return Once(() => new ExchangeGold(inventoryService, minishopGateway, metrics));
        }

        public AddReward AddReward()
        {
            // AddCrowns() goes through Once, so AddReward and any other AddCrowns caller share one
            // instance.
            return Once(() => new AddReward(rewardGateway, AddCrowns(), addCurrency, metrics, errorPublisher));
        }

        // Power-ups

        public PowerUpsUsed PowerUpsUsed()
        {
            return Once(() => new PowerUpsUsed());
        }

        public PowerUpService PowerUpService()
        {
            // PowerUpsUsed() is called three times and SubstractCurrency() twice. Each call
            // returns the cached instance, so both payment strategies and the service record
            // power-ups in one object and subtract through one action. The two payment objects are
            // created with new but only once, because the lambda runs only on the first request.
            return Once(() => new PowerUpService(
                new PayWithAvailablePass(inventoryService, metrics, PowerUpsUsed()),
                new PayWithGold(SubstractCurrency(), hasEnoughCurrency, GetCurrency(), appSettingsService,
                    PowerUpsUsed(), consumablesRepository, metrics),
                inventoryService, SubstractCurrency(), PowerUpsUsed(), consumablesRepository, metrics));
        }

        public BombPowerUp BombPowerUp()
        {
            // Every power-up below is built around the same PowerUpService instance. BombPowerUp
            // also gets its own Random, made once.
            return Once(() => new BombPowerUp(new Random(), PowerUpService()));
        }

        public DoubleGuessPowerUp DoubleGuessPowerUp()
        {
            return Once(() => new DoubleGuessPowerUp(PowerUpService()));
        }

        public ExtraTimePowerUp ExtraTimePowerUp()
        {
            return Once(() => new ExtraTimePowerUp(PowerUpService()));
        }

        public OldExtraTimePowerUp OldExtraTimePowerUp()
        {
            return Once(() => new OldExtraTimePowerUp(PowerUpService()));
        }

        public SkipQuestionPowerUp SkipPowerUp()
        {
            return Once(() => new SkipQuestionPowerUp(PowerUpService()));
        }

        public GetAnotherChancePrice GetAnotherChancePrice()
        {
            return Once(() => new GetAnotherChancePrice(appSettingsService,
                InfrastructureFactory.AnotherChanceUsesByGoldRepository()));
        }

        // Progress, rating and lucky spin

        public AdvanceStage GetAdvanceStage()
        {
            // AdvanceStage and RetrieveUserProgressWithCache both receive progressPresenterService
            // and errorPublisher.
            return Once(() => new AdvanceStage(progressGateway, progressPresenterService, errorPublisher));
        }

        public RetrieveStages RetrieveStages()
        {
            return Once(() => new RetrieveStages(progressGateway, errorPublisher));
        }

        public RetrieveUserProgressFromApi RetrieveUserProgressFromApi()
        {
            return Once(() => new RetrieveUserProgressFromApi(progressGateway));
        }

        public RetrieveUserProgressWithCache RetrieveUserProgressWithCache()
        {
            return Once(() => new RetrieveUserProgressWithCache(progressGateway, progressPresenterService,
                errorPublisher));
        }

        public RetrieveNextLevel RetrieveNextLevel()
        {
            return Once(() => new RetrieveNextLevel());
        }

        public FindPlayerEloRating FindPlayerEloRating()
        {
            return Once(() => new FindPlayerEloRating(featureChecker, eloRatingGateway, eloRatingService));
        }

        public RetrieveLuckySpin RetrieveLuckySpin()
        {
            return Once(() => new RetrieveLuckySpin(luckySpinService));
        }

        public ClaimLuckySpinPrize ClaimLuckySpinPrize()
        {
            return Once(() => new ClaimLuckySpinPrize(luckySpinService, addCurrency));
        }

        /// <summary>
        /// For example, the first Login() finds no LogInWithEmail entry, runs the lambda and stores
        /// the result. Every later Login() returns that stored object. A factory must not ask for
        /// its own type: the entry is written only after create returns, so the nested call would
        /// recurse without end.
        /// </summary>
        private T Once<T>(Func<T> create)
        {
            object action;
            if (!actions.TryGetValue(typeof(T), out action))
            {
                // If create throws, nothing is stored, and the next request runs the factory
                // again. Nested Once calls inside create may add other entries first.
                action = create();
                actions[typeof(T)] = action;
            }

            // The cast succeeds because the entry under typeof(T) was produced by a Func<T>.
            return (T) action;
        }
    }
}
