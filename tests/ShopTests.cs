/*
 * Exercises the skin shop by driving the game with scripted taps and waits, and by direct calls on
 * ShopManager.instance, checking prices, purchases, the crystal balance and unlock-requirement
 * progress. Each test first calls Game.Start, optionally seeding crystals. Game.Run returns a
 * screen snapshot that Game.Line and Game.Buttons read back. Assertions compare that text with
 * state read from ShopManager.instance, SkinManager.instance and the shop's UI components, so the
 * screen and the model must agree.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;
using Type = ShopManager.OpenRequirements.RequirementsType;

namespace Tests
{
    /// <summary>The skin shop, its prices and purchases, and the unlock requirements.</summary>
    public class ShopTests
    {
        /// <summary>
        /// Reads the crystal balance from a screen snapshot, which shows what a buy charged or a
        /// reward paid.
        /// </summary>
        static string Crystals(string screen) { return Game.Line(screen, "Crystals"); }

        [Fact]
        public void SkinsAreBoughtWithCrystalsOrNotAndTheFreeVideoPays()
        {
            // The 200 seeded crystals equal skin 1's shown price, so the buy below leaves exactly
            // 0; selecetedIndex 1 confirms one Right tap moved one skin.
            Game.Start(crystals: 200);
            string screen = Game.Run("tap Close", "tap Shop", "wait 1", "tap Right", "wait 2");
            Assert.Equal("200", Game.Line(screen, "Price"));
            Assert.Equal(1, Object.FindObjectOfType<ShopCamera>().selecetedIndex);

            // A successful buy selects and spawns the skin at once, lifts the count from 1/10 to
            // 2/10, and switches Buy to its off state.
            screen = Game.Run("tap Buy");
            Assert.True(ShopManager.instance.IsSkinBuyed(1));
            Assert.Equal(1, SkinManager.instance.currentSkinID);
            Assert.Equal("Skin 1(Clone)", SkinManager.instance.PlayerSkinSpawnTransform.GetChild(0).name);
            Assert.Equal("SKINS   2/10", Game.Line(screen, "ShopSkinsCount"));
            Assert.Equal("0", Crystals(screen));
            Assert.Contains("Buy (off)", Game.Buttons(screen));

            // With 0 crystals left, buying skin 2 fails and skin 1 stays current.
            screen = Game.Run("tap Right", "tap Buy");
            Assert.False(ShopManager.instance.IsSkinBuyed(2));
            Assert.Equal(1, SkinManager.instance.currentSkinID);

            // Seven more Right taps go from index 2 to 9, which carries a money price; without a
            // paying store, Buy leaves it unowned.
            screen = Game.Run(Enumerable.Repeat("tap Right", 7).Append("tap Buy").ToArray());
            Assert.Equal("$1.99", Game.Line(screen, "Money Price"));
            Assert.False(ShopManager.instance.IsSkinBuyed(9));

            // The free-video reward adds 50 to the empty balance and then removes its own button.
            screen = Game.Run("tap FreeCrystals");
            Assert.Equal("50", Crystals(screen));
            Assert.DoesNotContain("FreeCrystals", Game.Buttons(screen));

            // Back on the title, the skin count matches the shop's 2/10.
            screen = Game.Run("tap Close");
            Assert.Contains("Play", Game.Buttons(screen));
            Assert.Equal("SKINS   2/10", Game.Line(screen, "SkinsCount"));
        }

        [Fact]
        public void ConsumeMoneyPaysOnlyWhatThereIsAndTellsTheCounterEitherWay()
        {
            // A charge of 101 against 100 is refused and the balance is unchanged; a charge of
            // exactly 100 succeeds. told reaching 2 shows that both the refused and the paid call
            // notify onCollected, and the saved "collected" value follows the new balance.
            Game.Start(crystals: 100);
            int told = 0;
            Game.Manager.CurrentPlayer.Collector.onCollected.AddListener(_ => told++);
            Assert.False(ShopManager.instance.ConsumeMoney(101));
            Assert.Equal(100, Game.Manager.CurrentPlayer.Collector.collected);
            Assert.True(ShopManager.instance.ConsumeMoney(100));
            Assert.Equal(0, Game.Manager.CurrentPlayer.Collector.collected);
            Assert.Equal(2, told);
            Assert.Equal(0, PlayerPrefs.GetInt("collected"));
        }

        [Fact]
        public void TheBuyButtonShowsPriceUseOrSelectedAndSkin9ItsCrystalOrMoneyPrice()
        {
            // 2000 crystals cover skin 9's crystal price; index 0 is the selected skin, so Buy
            // shows Use and cannot be pressed.
            Game.Start(crystals: 2000);
            Game.Run("tap Close", "tap Shop");
            var shop = Object.FindObjectOfType<PopUpShop>();
            Assert.False(shop.BuyButton.interactable);
            Assert.Equal(shop.ButtonUse, shop.BuyButtonImage.sprite);

            // SetSkinBuy owns skin 3 without paying. Skin 2 then shows Buy with its crystal cost,
            // and skin 3 shows an interactable Use with the cost hidden.
            ShopManager.instance.SetSkinBuy(3);
            Game.Run("tap Right", "tap Right");
            Assert.Equal(shop.ButtonBuy, shop.BuyButtonImage.sprite);
            Assert.True(shop.normalCost.gameObject.activeSelf);
            Game.Run("tap Right");
            Assert.Equal(shop.ButtonUse, shop.BuyButtonImage.sprite);
            Assert.True(shop.BuyButton.interactable);
            Assert.False(shop.normalCost.gameObject.activeSelf);

            // Six more taps go from 3 to 9. At 2000 crystals its crystal price shows. After
            // spending 1 the balance is 1999, and UpdateButtons is called to redraw, switching to
            // the donation cost and the IMGSkin9 image.
            Game.Run(Enumerable.Repeat("tap Right", 6).ToArray());
            Assert.Equal("2000", shop.normalCost.text);
            Assert.False(shop.GameObjectDonationCost.activeSelf);
            ShopManager.instance.ConsumeMoney(1);
            shop.UpdateButtons();
            Assert.False(shop.normalCost.gameObject.activeSelf);
            Assert.True(shop.GameObjectDonationCost.activeSelf);
            Assert.True(shop.IMGSkin9.enabled);
        }

        [Fact]
        public void APaidPurchaseGivesSkin9AndRefreshesTheButtons()
        {
            // No crystals are seeded. PaysForTest makes the store complete the Buy tap and is
            // cleared straight after, so the flag does not remain on the shared listener instance.
            Game.Start();
            Game.Run("tap Close", "tap Shop");
            var shop = Object.FindObjectOfType<PopUpShop>();
            Game.Run(Enumerable.Repeat("tap Right", 9).ToArray());
            CodelessIAPStoreListener.Instance.PaysForTest = true;
            Game.Run("tap Buy");
            CodelessIAPStoreListener.Instance.PaysForTest = false;

            // A paid purchase owns and selects skin 9, hides IMGSkin9 and disables Buy, as for any
            // selected skin.
            Assert.True(ShopManager.instance.IsSkinBuyed(9));
            Assert.Equal(9, SkinManager.instance.currentSkinID);
            Assert.False(shop.IMGSkin9.enabled);
            Assert.False(shop.BuyButton.interactable);
        }

        [Fact]
        public void RequirementsCountSetAddResetAndKeepWhatIsDone()
        {
            // Requirement slots 1 and 2 are retyped in place, so their goals are fixed here: a
            // score goal needing 3 and a streak needing 2.
            Game.Start();
            var shop = ShopManager.instance;
            var goal = shop.requirements[1];
            goal.Type = Type.GetScore;
            goal.RequirementsNeedProgress = 3;
            var streak = shop.requirements[2];
            streak.Type = Type.PerfectJumpInARow;
            streak.RequirementsNeedProgress = 2;

            // A passed GetScore value counts only when higher than the progress: 2, then 5, then 1
            // leaves 5. With no value, progress rises by one to 6, which is saved under the key
            // ending in slot index 1.
            shop.TriggerRequirements(Type.GetScore, 2);
            Assert.Equal(2, goal.CurrentProgress);
            shop.TriggerRequirements(Type.GetScore, 5);
            shop.TriggerRequirements(Type.GetScore, 1);
            Assert.Equal(5, goal.CurrentProgress);
            shop.TriggerRequirements(Type.GetScore);
            Assert.Equal(6, goal.CurrentProgress);
            Assert.Equal(6, PlayerPrefs.GetInt("requirements_save_id_1"));

            // The first type gains one and the second is reset: the streak goes from 0 to 1, while
            // the goal, already past its 3, keeps 6.
            shop.TriggerOneResetOtherRequirements(Type.PerfectJumpInARow, Type.GetScore);
            Assert.Equal(1, streak.CurrentProgress);
            Assert.Equal(6, goal.CurrentProgress);
            // Reversed, the streak clears to 0 and the goal moves to 7.
            shop.TriggerOneResetOtherRequirements(Type.GetScore, Type.PerfectJumpInARow);
            Assert.Equal(0, streak.CurrentProgress);

            // Resets clear the unfinished streak (1 of 2) but keep the finished goal at 7.
            shop.TriggerRequirements(Type.PerfectJumpInARow, 1);
            shop.ResetRequirements(Type.PerfectJumpInARow);
            shop.ResetRequirements(Type.GetScore);
            Assert.Equal(0, streak.CurrentProgress);
            Assert.Equal(7, goal.CurrentProgress);
        }
    }
}
