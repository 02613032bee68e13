/*
 * Covers the new-skin offer that appears after a third win: trying the skin, renting it, buying it
 * with crystals, and a rent saved across restarts. The rent flag, expiry ticks and skin index live
 * in PlayerPrefs under TryNewSkin's keys and are read back by Game.Start(keepSave: true).
 */
using System;
using UnityEngine;
using Xunit;

namespace Tests
{
    /// <summary>The skin offer, tried, bought or rented for a day.</summary>
    public class TryNewSkinTests
    {
        /// <summary>
        /// The spawned ball skin is the first child of the spawn point, named like "Skin 0(Clone)".
        /// </summary>
        static string BallSkin { get { return SkinManager.instance.PlayerSkinSpawnTransform.GetChild(0).name; } }

        /// <summary>Wins level 1 as the third win, when the offer comes.</summary>
        static string WinToTheOffer()
        {
            Game.Run("tap Close", "tap Play");
            // Setting the win count to 2 makes this win the third; Steer plays out the level, and
            // the wait lets the offer show.
            TryNewSkin.currentWins = 2;
            Game.Steer();
            return Game.Run("wait 1");
        }

        [Fact]
        public void TheOfferedSkinIsTriedThenRentedAndKeptAfterARestartUntilAShopChoice()
        {
            Game.Start();
            string screen = WinToTheOffer();
            Assert.Equal("NEW SKIN!", Game.Line(screen, "Skin Offer Text"));
            int offered = TryNewSkin.instance.skinToTry;
            Assert.False(ShopManager.instance.IsSkinBuyed(offered));

            // Trying dresses the ball in the offered skin but leaves currentSkinID at 0.
            Game.Run("tap Try");
            Assert.Equal("Skin " + offered + "(Clone)", BallSkin);
            Assert.Equal(0, SkinManager.instance.currentSkinID);

            // Renting removes its button and saves the flag as "1".
            screen = Game.Run("tap Rent");
            Assert.DoesNotContain("Rent", Game.Buttons(screen));
            Assert.Equal("1", PlayerPrefs.GetString(TryNewSkin.IS_PLAYER_RENT));

            // A restart with the save kept restores the rent and the rented skin.
            Game.Start(keepSave: true);
            Assert.True(TryNewSkin.instance.isRent);
            Assert.Equal("Skin " + offered + "(Clone)", BallSkin);

            // Choosing in the shop at index 0 ends the rent, saves "0" and respawns skin 0.
            Game.Run("tap Close", "tap Shop", "tap Buy");
            Assert.False(TryNewSkin.instance.isRent);
            Assert.Equal("0", PlayerPrefs.GetString(TryNewSkin.IS_PLAYER_RENT));
            Assert.Equal("Skin 0(Clone)", BallSkin);
        }

        [Fact]
        public void ARentSavedWithAPastExpiryNeitherShowsNorCounts()
        {
            Game.Start();
            // The expiry is one minute in the past, in DateTime ticks.
            PlayerPrefs.SetString(TryNewSkin.IS_PLAYER_RENT, "1");
            PlayerPrefs.SetString(TryNewSkin.TIME_TILL_PLAYER_RENT, DateTime.Now.AddMinutes(-1).Ticks.ToString());
            PlayerPrefs.SetInt(TryNewSkin.SKIN_INDEX_PLAYER_RENT, 4);

            Game.Start(keepSave: true);
            Assert.False(TryNewSkin.instance.isRent);
            Assert.False(TryNewSkin.instance.IsCustomSkinSelected());
            Assert.True(SkinManager.instance.IsSkinSelected(0));
            Assert.Equal("Skin 0(Clone)", BallSkin);
        }

        [Fact]
        public void BuyingTheOfferNeedsItsCrystals()
        {
            Game.Start();
            WinToTheOffer();
            int offered = TryNewSkin.instance.skinToTry;
            // With no crystals the buy fails and the button stays; after 1000 are collected it
            // owns and selects the offered skin and hides the button.
            string screen = Game.Run("tap BuySkin");
            Assert.False(ShopManager.instance.IsSkinBuyed(offered));
            Assert.Contains("BuySkin", Game.Buttons(screen));

            Game.Manager.CurrentPlayer.Collector.Collect(1000);
            screen = Game.Run("tap BuySkin");
            Assert.True(ShopManager.instance.IsSkinBuyed(offered));
            Assert.Equal(offered, SkinManager.instance.currentSkinID);
            Assert.DoesNotContain("BuySkin", Game.Buttons(screen));
        }
    }
}
