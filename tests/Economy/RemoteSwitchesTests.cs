using System;
using System.Linq;
using System.Text.RegularExpressions;
using Tests.Authentication;
using Xunit;

namespace Tests.Economy
{
    /// <summary>
    /// The features the remote settings turn on, as the Player runs them against the game server stand-in: the
    /// loader's refresh fetches the switches, home offers the lucky spin and the pack promo, the shop its VIP
    /// subscriptions; the billing stand-in leaves every purchase unpaid.
    /// </summary>
    public class RemoteSwitchesTests : IDisposable
    {
        /// <summary>
        /// Path prefixes as they appear in the transcript; "(Clone)" is part of the listed names of
        /// instantiated screens and popups.
        /// </summary>
        private const string Home = "Canvas/HomeScreen(Clone)/";
        private const string Shop = "Canvas/ShopScreen(Clone)/";
        private const string Spin = "Canvas/LuckySpinScreen(Clone)/spinButton";
        private const string Prize = "Canvas/LuckySpinRewardPopup(Clone)/";

        /// <summary>
        /// xUnit builds a new instance for each Fact, so each test gets its own session, and
        /// Dispose ends it.
        /// </summary>
        private readonly PlayerAgainstGameServer game = new PlayerAgainstGameServer();

        [Fact]
        public void TheLuckySpinSpinsTwiceADayShowingAndPayingEachPrizeThenSaysItIsSpunOut()
        {
            // Only the lucky spin switch is on here, so home offers no pack promo popup that could
            // cover the spin button.
            game.RemoteSettings = "{\"lucky_roulette_reward\": true}";
            // The shop is listed first so that the stock before any spin (gold and power-ups from
            // the shop, lives from the header) is in the transcript ahead of the first tap on the
            // spin widget. The spin button is then tapped twice, and each prize popup is listed
            // before it is collected. A third tap on the home widget then shows the spun-out
            // message, and a final shop listing gives the stock after both prizes.
            var screen = game.Run(PlayerAgainstGameServer.SignUp("lia").Concat(new[]
            {
                "click Canvas/DockWidget(Clone)/Shop/button", "wait", "frames 60", "list",
                "click Canvas/DockWidget(Clone)/Home/button", "wait", "frames 30", "list",
                "click " + Home + "luckySpinButtonWidget/button", "wait", "frames 30",
                "click " + Spin, "wait", "frames 360", "wait", "list", "click " + Prize + "collectButton", "frames 120", "wait",
                "click " + Spin, "wait", "frames 360", "wait", "list", "click " + Prize + "collectButton", "frames 120", "wait",
                "frames 60", "click " + Home + "luckySpinButtonWidget/button", "frames 10", "list",
                "click Canvas/DockWidget(Clone)/Shop/button", "wait", "frames 60", "list"
            }).ToArray());
            // The first tap on the home spin widget opens the wheel, so everything before it is
            // the starting stock.
            var spun = screen.IndexOf("clicked " + Home + "luckySpinButtonWidget", StringComparison.Ordinal);
            // The last tap on the widget is the spun-out attempt; everything after it holds the
            // flying message and the final shop listing.
            var spunOut = screen.LastIndexOf("clicked " + Home + "luckySpinButtonWidget", StringComparison.Ordinal);

            // Reads the "xN" amount text of each listed prize popup, one match per spin, e.g. "x3"
            // and "x2" give [3, 2].
            var prizes = Regex.Matches(screen, Regex.Escape(Prize) + "amountText \"x(\\d+)\"").Select(prize => int.Parse(prize.Groups[1].Value)).ToList();
            Assert.Equal(2, prizes.Count);
            Assert.Contains("tutorialText \"TID_lucky_spin_second_try\"", screen);
            Assert.Contains("Canvas/FlyingMessage(Clone)/messageText \"TID_lucky_spin_not_available\"", screen.Substring(spunOut));
            // The stock is summed over all kinds, so a prize of any kind raises the total by its
            // amount. For example, a starting total of 120 and prizes of 3 and 2 must give 125 in
            // the last listing.
            Assert.Equal(Stock(screen.Substring(0, spun)) + prizes.Sum(), Stock(screen.Substring(spunOut)));
        }

        [Fact]
        public void TheShopListsTheVipSubscriptionsAndHomeThePackPromoEachPurchaseUnpaid()
        {
            // The listed path of the first subscription option; a second sibling of the same name
            // is listed with "#2" appended, as the second assertion expects.
            var option = Shop + "shopContainer/shopPrefab(Clone)/container/subscriptionProductPrefab(Clone)/optionsContainer/subscriptionItemPrefab(Clone)";
            // Both the VIP subscriptions and the pack promo switches are on, so the shop lists the
            // subscription options and home shows the promo popup.
            game.RemoteSettings = "{\"vip_subscriptions_enabled\": true, \"pack_promo_popup\": true}";
            // Buys the first VIP option in the shop, then dismisses the purchase error with OK.
            // Going home brings up the pack promo, and its button is tapped; each step is listed
            // afterwards.
            var screen = game.Run(PlayerAgainstGameServer.SignUp("vic").Concat(new[]
            {
                "click Canvas/DockWidget(Clone)/Shop/button", "wait", "frames 60", "list",
                "click " + option + "/purchaseButton", "wait", "frames 60", "list",
                "click Canvas/ShopPurchaseConfirmationPopup(Clone)/okButton", "frames 30",
                "click Canvas/DockWidget(Clone)/Home/button", "wait", "frames 60", "list",
                "click Canvas/PackPromoPopup(Clone)/button", "wait", "frames 120", "list"
            }).ToArray());
            // Everything from the tap on the promo's button onward, used to check what home shows
            // after the unpaid pack purchase.
            var promoBought = screen.Substring(screen.IndexOf("clicked Canvas/PackPromoPopup(Clone)/button", StringComparison.Ordinal));

            Assert.Contains(option + "/purchaseButton [button]", screen);
            Assert.Contains(option + "#2/purchaseButton [button]", screen);
            Assert.Contains("Canvas/ShopPurchaseConfirmationPopup(Clone)/text \"TID_error_purchase\"", screen);
            Assert.Contains("Canvas/PackPromoPopup(Clone)/Gold/quantity \"1000\"", screen);
            // Skips past the "clicked" line itself, which names the popup's path, so the check
            // only sees listings made after the tap.
            Assert.DoesNotContain("Canvas/PackPromoPopup(Clone)", promoBought.Substring(promoBought.IndexOf('\n')));
            // The header's gold reads 500 after the tap, not a balance raised by the pack's 1000.
            Assert.Contains(Home + "headerContainer/UserHeader(Clone)/goldText \"500\"", promoBought);
        }

        public void Dispose()
        {
            game.Dispose();
        }

        /// <summary>All the player holds that a prize gives, as last listed: the shop's gold and power-ups, the header's lives.</summary>
        private static int Stock(string screen)
        {
            // Each name is matched after a "/" with a quoted number, and the last match counts, so
            // a later listing overrides an earlier one. Each name must be listed at least once in
            // the given slice, or the index shown.Count - 1 is out of range and the call throws.
            return new[] { "goldAmountText", "livesAmountText", "bombsAmountText/amountText", "skipsAmountText/amountText",
                    "doubleGuessesAmountText/amountText", "extraTimesAmountText/amountText" }
                .Sum(name =>
                {
                    var shown = Regex.Matches(screen, "/" + Regex.Escape(name) + " \"(\\d+)\"");
                    return int.Parse(shown[shown.Count - 1].Groups[1].Value);
                });
        }
    }
}
