/*
 * Tests the case-opening rules of CasesManager, with each test building its own scene through new
 * Play(). The rules covered are the weighted draw of a weapon strip, slot lists for the chosen
 * case, wear and price taken from a weapon's price slots, rare rows turned into knives, the
 * per-kind open counters, and the auto-open timer and its text. Components are reached with
 * Play.Get, buttons are driven by name through Run, and stored items are read back with Owned.
 * GameData.Instance is read straight after the calls, so each assertion depends on the order of
 * the calls before it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules that opening a case rests on.</summary>
public class CaseRuleTests
{
    /// <summary>
    /// Gathers the weapons of 200 draws from one case, so each rarity count is large enough for the
    /// ratio windows below to hold against sampling noise.
    /// </summary>
    [Fact]
    public void TheDrawWeighsWeaponsByRarity()
    {
        new Play();
        var cases = Play.Get<CasesManager>();
        // Chooses the case first, so every later RandomWeapon call draws from the same case's
        // weapons.
        cases.Falchion();
        var drawn = new List<Weapon>();
        // weaponsRun is read after each RandomWeapon call and appended to drawn, so drawn holds
        // every strip in draw order.
        for (int i = 0; i < 200; i++)
        {
            cases.RandomWeapon();
            drawn.AddRange(cases.weaponsRun);
        }
        int Count(int rarity) => drawn.Count(w => w.Rarity == rarity);
        // Weights: rarities 2 and 3 get 50, 4 gets 40, 5 gets 30, 6 gets 10 and the rare row 1.
        Assert.InRange(Count(2) / (double)Count(6), 3.5, 7.5);
        // Weights 40 and 30 give about 1.33, inside the window 1.0 to 1.8.
        Assert.InRange(Count(4) / (double)Count(5), 1.0, 1.8);
        // The rare row weighs 1 against 10 for rarity 6. It must show up at least once, yet stay
        // under a third of the rarity-6 count.
        Assert.InRange(Count(7), 1, Count(6) / 3);
        // Slots and weapons line up by index: slot 3's child named Text shows weapon 3's name and
        // skin on two lines.
        Assert.Equal(cases.slotsRun.Count, cases.weaponsRun.Count);
        Assert.Equal(cases.weaponsRun[3].WeaponName + "\n" + cases.weaponsRun[3].SkinName,
            cases.slotsRun[3].transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text);
    }

    /// <summary>
    /// Chooses a second case before the first has finished filling. After a one-second wait the
    /// slot labels must match the second case's weapon list, and each slot keeps exactly three
    /// children, so no extra label is added by the first fill.
    /// </summary>
    [Fact]
    public void ChoosingACaseWhileTheLastFillsListsOnlyTheNewCase()
    {
        var play = new Play();
        var cases = Play.Get<CasesManager>();
        play.Run("CasesManager.Chroma3Case", "CasesManager.Falchion", "wait 1");
        Assert.Equal(cases.weaponsFetchByID.Select(w => w.WeaponName + "\n" + w.SkinName),
            cases.slots.Select(slot => slot.transform.GetChild(2).GetComponent<UnityEngine.UI.Text>().text));
        Assert.All(cases.slots, slot => Assert.Equal(3, slot.transform.childCount));
    }

    /// <summary>
    /// Opens weapon 14 forty times and checks that every stored item's wear names a price slot
    /// holding exactly the item's price.
    /// </summary>
    [Fact]
    public void TheWearAndPriceComeFromOneNonZeroPriceSlot()
    {
        var play = new Play();
        var cases = Play.Get<CasesManager>();
        var weapon = AppDataManager.Instance.dicWeapon[14];
        float[] prices = { weapon.Price1, weapon.Price2, weapon.Price3, weapon.Price4, weapon.Price5, weapon.Price6, weapon.Price7, weapon.Price8, weapon.Price9, weapon.Price10 };
        // Slot k and slot k+5 carry the same wear name, and the strings match the stored names
        // word for word.
        string[] wears = { "Factory New", "Minimal Wear", "Field Tested", "Well Worm", "Battle Scarred", "Factory New", "Minimal Wear", "Field Tested", "Well Worm", "Battle Scarred" };
        for (int i = 0; i < 40; i++)
        {
            // Each round leaves one weapon in weaponsRun, so ShowInfoWeapon(0) always opens weapon
            // 14.
            cases.weaponsRun.Clear();
            cases.weaponsRun.Add(weapon);
            cases.ShowInfoWeapon(0);
        }
        var owned = play.Owned();
        Assert.Equal(40, owned.Count);
        // The wear index modulo 5 must be among the fitting slot positions modulo 5. For example,
        // a price equal to both Price3 and Price8 allows only Field Tested, index 2.
        Assert.All(owned, item => Assert.Contains(Array.IndexOf(wears, item.QualityName) % 5, Enumerable.Range(0, 10).Where(k => prices[k] == item.Price).Select(k => k % 5)));
        // At least five distinct prices over forty openings show that the slot choice varies
        // between openings.
        Assert.True(owned.Select(item => item.Price).Distinct().Count() >= 5);
        // StatTrak must occur at least once in 40 openings, but no more than 15 times.
        Assert.InRange(owned.Count(item => item.Isstattrack == 1), 1, 15);
        Assert.Equal(owned.Sum(item => item.Price), GameData.Instance.iCoin, 2);
        // Coins wasted grow by the same cost for each of the 40 openings, while coins gained equal
        // the sum of stored prices.
        Assert.Equal(40 * 2.53f, GameData.Instance.iCoinwasted, 2);
    }

    /// <summary>
    /// Rows 1001 to 1005 each map to one named knife, stored with rarity 7 and announced at the end
    /// of txtInfo as skin, then " | ", then the knife name.
    /// </summary>
    [Fact]
    public void RareItemRowsTurnIntoAKnifeOfTheirRange()
    {
        var play = new Play();
        var cases = Play.Get<CasesManager>();
        var expected = new Dictionary<int, string> { { 1001, "Bowie" }, { 1002, "Butterfly" }, { 1003, "Falchion" }, { 1004, "Shadow Daggers" }, { 1005, "Huntsman" } };
        foreach (var row in expected)
        {
            cases.weaponsRun.Clear();
            cases.weaponsRun.Add(AppDataManager.Instance.dicWeapon[row.Key]);
            cases.ShowInfoWeapon(0);
            var knife = play.Owned().Last();
            Assert.Equal(row.Value, knife.WeaponName);
            Assert.Equal(7, knife.Rarity);
            Assert.EndsWith(knife.SkinName + " | " + row.Value, Play.Text<CasesManager>("txtInfo"));
        }
        // Row 1000 names no single knife. Thirty openings of it must spread over at least four
        // knife names.
        for (int i = 0; i < 30; i++)
        {
            cases.weaponsRun.Clear();
            cases.weaponsRun.Add(AppDataManager.Instance.dicWeapon[1000]);
            cases.ShowInfoWeapon(0);
        }
        // Owned also includes the five knives from the first loop, so every stored item must have
        // Type 7.
        Assert.All(play.Owned(), item => Assert.Equal(7, item.Type));
        Assert.True(play.Owned().Select(item => item.WeaponName).Distinct().Count() >= 4);
    }

    [Fact]
    public void EachOpeningRaisesTheCounterOfItsCaseKind()
    {
        new Play();
        var cases = Play.Get<CasesManager>();
        // Open runs the game's own order: choose the case, draw a strip, then open index 0.
        void Open(Action choose)
        {
            choose();
            cases.RandomWeapon();
            cases.ShowInfoWeapon(0);
        }
        Open(cases.gamma2);
        Open(cases.Offensive);
        Open(cases.CacheCase);
        Open(cases.DustCase);
        Open(cases.SMG);
        Open(cases.knives);
        Open(cases.AK_47);
        Open(cases.Pistol);
        // The expected counts imply gamma2 and Offensive count as plain cases, CacheCase and
        // DustCase as souvenirs, and the last four as special.
        Assert.Equal(2, GameData.Instance.iOpencases);
        Assert.Equal(2, GameData.Instance.iOpenSouvernir);
        Assert.Equal(4, GameData.Instance.iOpenSpecial);
    }

    [Fact]
    public void AutoStopsWhenItsTimeIsSpent()
    {
        var play = new Play();
        // Three seconds of auto time are enough for one spin to start. The 15-second wait outlasts
        // both the time and that spin.
        GameData.Instance.AddAutoTime(TimeSpan.FromSeconds(3));
        play.Run("UiManager.StartGame", "ScrollViewRun.StartAutoRunButton", "wait 15");
        // Once the time is spent, the label returns to Auto, the open button is usable again,
        // exactly one item is stored and the timer reads 00:00.
        Assert.Equal("Auto", Play.Text<ScrollViewRun>("NameAuto"));
        Assert.True(Play.Object<ScrollViewRun>("btOpenCase").GetComponent<UnityEngine.UI.Button>().interactable);
        Assert.Single(play.Owned());
        Assert.Equal("00:00", Play.Text<ScrollViewRun>("txtTimeAuto"));
        // With no time left, AddTimeAuto opens the buy-time popup.
        play.Run("ScrollViewRun.CanceAuto", "ScrollViewRun.AddTimeAuto");
        Assert.True(Play.Object<ScrollViewRun>("PopupBuyTime").activeSelf);
    }

    /// <summary>
    /// AddAutoTime adds to the running total. 45:07 plus 1 day 1:17:57 gives 1 day 2:03:04. The
    /// main text drops the days and shows 02:03:04, while the popup text adds "1 Day". Below one
    /// hour only minutes and seconds are shown.
    /// </summary>
    [Fact]
    public void TheAutoTimeTextShowsHoursAndDaysOnlyWhenReached()
    {
        new Play();
        GameData.Instance.AddAutoTime(new TimeSpan(0, 45, 7));
        Assert.Equal("45:07", Play.Text<ScrollViewRun>("txtTimeAuto"));
        GameData.Instance.AddAutoTime(new TimeSpan(1, 1, 17, 57));
        Assert.Equal("02:03:04", Play.Text<ScrollViewRun>("txtTimeAuto"));
        Assert.Equal("1 Day 02:03:04", Play.Text<ScrollViewRun>("txtTimeAutoInPopup"));
    }
}
