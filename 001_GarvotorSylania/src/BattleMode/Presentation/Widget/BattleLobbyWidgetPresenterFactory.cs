/*
 * Builds lobby presenters. The constructor keeps the dependencies every presenter needs, and
 * Create pairs them with a given widget and Disposer. Each Create call returns a new presenter.
 * That presenter subscribes to the widget's play button and sets up its minishop during
 * construction. So calling Create twice for the same widget attaches two click handlers and sets
 * up the minishop twice.
 */
using Garvotor.Sylania.Ads.Core.Services;
using Garvotor.Sylania.BattleMode.Core.Actions;
using Garvotor.Sylania.BattleMode.Presentation.Navigators;
using Garvotor.Sylania.BattleMode.Shared;
using Garvotor.Sylania.Loader.UnityDelivery;
using Garvotor.Sylania.Minishop.Presentation;
using Garvotor.Sylania.Shared.UnityDelivery;
using Garvotor.Utilities.Rx;

namespace Garvotor.Sylania.BattleMode.Presentation.Widget
{
  public class BattleLobbyWidgetPresenterFactory
  {
    private readonly StartBattle startBattle;
    private readonly BattleEloRatingGateway battleEloRatingGateway;
    private readonly LoaderView spinnerLoader;
    private readonly BattleInventoryGateway inventoryGateway;
    private readonly BattleOutOfLivesPopupGateway outOfLivesGateway;
    private readonly MinishopWidgetPresenterFactory minishopPresenterFactory;
    private readonly BannerService bannerService;
    private readonly BattleNavigator navigator;
    private readonly SoundPlayer soundPlayer;
    
    protected BattleLobbyWidgetPresenterFactory() { }
    
    public BattleLobbyWidgetPresenterFactory(
      StartBattle startBattle,
      BattleEloRatingGateway battleEloRatingGateway,
      LoaderView spinnerLoader,
      BattleInventoryGateway inventoryGateway,
      BattleOutOfLivesPopupGateway outOfLivesGateway,
      MinishopWidgetPresenterFactory minishopPresenterFactory)
    {
      this.startBattle = startBattle;
      this.battleEloRatingGateway = battleEloRatingGateway;
      this.spinnerLoader = spinnerLoader;
      this.inventoryGateway = inventoryGateway;
      this.outOfLivesGateway = outOfLivesGateway;
      this.minishopPresenterFactory = minishopPresenterFactory;
    }
    
    /// <summary>
    /// The caller supplies the Disposer, so the presenter's Elo and battle subscriptions end when
    /// the caller disposes it, not when the presenter is no longer referenced.
    /// </summary>
    public virtual BattleLobbyWidgetPresenter Create(BattleLobbyWidget widget, Disposer subscriptions)
    {
      return new BattleLobbyWidgetPresenter(
        widget, 
        startBattle, 
        battleEloRatingGateway,
        spinnerLoader,
        subscriptions,
        inventoryGateway, 
        outOfLivesGateway,
        minishopPresenterFactory);
    }
  }
}
