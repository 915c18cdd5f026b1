/*
 * Tests JackpotManager. StartJackPotbtn adds one drawn item per call, priced within the tier of
 * iMode. The chance shown is the stake's share of the pot. The tests also cover the mode cycle, a
 * stake of at most ten items with paging and cancel, that the pot needs a confirmed stake before
 * it starts, and a winning round. Private fields are read through Play.Field to see what each draw
 * picked.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

/// <summary>The jackpot's stake, modes, price tiers, chance and result.</summary>
public class JackpotRuleTests
{
    [Fact]
    public void EachModeDrawsItemsOfItsPriceTierAndTheChanceFalls()
    {
        var play = new Play();
        // A stake of one item worth 6 is chosen and confirmed before any draws.
        play.Own(10, 6f);
        play.Run("JackpotManager.AddItemsButton", "click JackpotManager.slots 0", "JackpotManager.UpdateWeaponJackPot");
        var jackpot = Play.Get<JackpotManager>();
        // One price range per mode, index 0 to 3. InRange includes both bounds.
        var tiers = new[] { (0f, 3f), (3f, 15f), (15f, 30f), (30f, float.MaxValue) };
        // Draws are appended in order, so Skip(mode * 5) leaves exactly the five just drawn for
        // this mode.
        var drawn = (List<DataWeapon>)Play.Field(jackpot, "_lstWeaponRandom");
        for (int mode = 0; mode < 4; mode++)
        {
            jackpot.iMode = mode;
            for (int i = 0; i < 5; i++) jackpot.StartJackPotbtn();
            Assert.All(drawn.Skip(mode * 5), item => Assert.InRange(item.Price, tiers[mode].Item1, tiers[mode].Item2));
        }
        // One stake slot plus twenty drawn slots gives 21.
        Assert.Equal(21, jackpot.slotsJackPot.Count);
        // The percent is truncated to an int; for example, a stake of 6 in a pot of 120 gives 5.
        Assert.Equal((int)(6f / jackpot.TotalPrice * 100), jackpot.iPercent);
        Assert.Equal("Change " + jackpot.iPercent + "%", Play.Text<JackpotManager>("txtPercent"));
        Assert.Equal(6f + drawn.Sum(item => item.Price), jackpot.TotalPrice, 2);
    }

    /// <summary>
    /// Sixty draws alternate between the lowest and highest tiers, to show that a group's last
    /// weapon and a tenth price slot can both come up.
    /// </summary>
    [Fact]
    public void AnyWeaponOfTheGroupAndAnyPriceSlotOfTheTierCanBeDrawn()
    {
        new Play();
        var jackpot = Play.Get<JackpotManager>();
        var lastOfGroups = Enumerable.Range(1, 34).Select(id => AppDataManager.Instance.FetchWeaponByID(id)).Where(g => g.Count > 0).Select(g => g.Last().Id).ToList();
        var drawn = new List<Weapon>();
        var slot10 = new List<bool>();
        for (int i = 0; i < 60; i++)
        {
            // Even rounds use mode 0, odd rounds mode 3.
            jackpot.iMode = i % 2 == 0 ? 0 : 3;
            jackpot.StartJackPotbtn();
            var weapon = (Weapon)Play.Field(jackpot, "weaponRandomed");
            drawn.Add(weapon);
            // In the 0-3 tier a weapon whose ninth price fits has several fitting slots, the tenth last.
            slot10.Add(jackpot.iMode == 0 && weapon.Price9 <= 3 && (float)Play.Field(jackpot, "priceCurrent") == weapon.Price10);
        }
        Assert.Contains(drawn, w => lastOfGroups.Contains(w.Id));
        Assert.Contains(true, slot10);
    }

    [Fact]
    public void TheModeCyclesBackToEasy()
    {
        var play = new Play();
        // Three presses reach Hardest from Easy, and a fourth wraps back to Easy with iMode 0.
        play.Run("JackpotManager.ButtonChangeMode", "JackpotManager.ButtonChangeMode", "JackpotManager.ButtonChangeMode");
        Assert.Equal("Hardest", Play.Text<JackpotManager>("txtMode"));
        play.Run("JackpotManager.ButtonChangeMode");
        Assert.Equal("Easy", Play.Text<JackpotManager>("txtMode"));
        Assert.Equal(0, Play.Get<JackpotManager>().iMode);
    }

    [Fact]
    public void TheListPagesAndAStakeTakesTenItemsAtMostAndCanBeCancelled()
    {
        var play = new Play();
        // Eleven items at 1 each give a second page in the item list.
        for (int i = 0; i < 11; i++) play.Own(10, 1f);
        play.Run("JackpotManager.AddItemsButton");
        Assert.True(Play.Object<JackpotManager>("btNext").activeSelf);
        play.Run("JackpotManager.Next");
        Assert.False(Play.Object<JackpotManager>("btNext").activeSelf);
        Assert.True(Play.Object<JackpotManager>("btPreviour").activeSelf);
        play.Run("JackpotManager.Previour");
        // Eleven clicks on the first slot add only ten items, so the POT reads 10$.
        for (int i = 0; i < 11; i++) play.Run("click JackpotManager.slots 0");
        var jackpot = Play.Get<JackpotManager>();
        Assert.Equal(10, jackpot.dataJackPotSelected.Count);
        Assert.Equal("POT : 10$", Play.Text<JackpotManager>("txtSumPrice"));
        // Taking one item back through slots2 lowers both the list and SumPrice to 9.
        play.Run("click JackpotManager.slots2 0");
        Assert.Equal(9, jackpot.dataJackPotSelected.Count);
        Assert.Equal(9f, jackpot.SumPrice);
        // Cancel empties the stake, resets SumPrice to 0 and returns to PopupJackpot1.
        play.Run("JackpotManager.JackPotCancelBtn");
        Assert.Empty(jackpot.dataJackPotSelected);
        Assert.Equal(0f, jackpot.SumPrice);
        Assert.True(Play.Object<JackpotManager>("PopupJackpot1").activeSelf);
    }

    [Fact]
    public void ThePotStartsOnlyOnceAStakeIsConfirmed()
    {
        var play = new Play();
        play.Own(10);
        play.Run("JackpotManager.AddItemsButton");
        // Before any confirmation, Auto is refused with a log line naming the disabled start
        // button.
        Assert.Equal("  JackpotManager/btStartJackPot is disabled\n", play.Run("JackpotManager.Auto"));
        // Confirming and then cancelling disables the start button again.
        play.Run("click JackpotManager.slots 0", "JackpotManager.UpdateWeaponJackPot", "JackpotManager.JackPotCancelBtn");
        Assert.Equal("  JackpotManager/btStartJackPot is disabled\n", play.Run("JackpotManager.Auto"));
        // After five seconds no round is running and the starting title stays hidden.
        play.Run("wait 5");
        Assert.False(Play.Get<JackpotManager>().isJackPot);
        Assert.False(Play.Object<JackpotManager>("TitStartingJackPot").activeSelf);
    }

    [Fact]
    public void AWinStoresThePotsItemsAndAddsTheCoins()
    {
        // Seed 3 fixes the draws so that this round is a win. The stake of 5000 outweighs the
        // drawn items.
        var play = new Play(seed: 3);
        play.Own(500, 5000f);
        play.Run("JackpotManager.AddItemsButton", "click JackpotManager.slots 0", "JackpotManager.UpdateWeaponJackPot", "JackpotManager.Auto", "wait 40");
        var jackpot = Play.Get<JackpotManager>();
        Assert.Equal("You Win", Play.Text<ScrollJackPot>("txtResult"));
        // A win stores all fifty pot items. The coins gained are the pot total minus the player's
        // own stake, and nothing counts as wasted.
        Assert.Equal(50, play.Owned().Count);
        Assert.Equal(jackpot.TotalPrice - 5000f, GameData.Instance.iCoin, 1);
        Assert.Equal(0f, GameData.Instance.iCoinwasted);
    }
}
