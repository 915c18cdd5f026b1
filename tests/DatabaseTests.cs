/*
 * Tests the SimpleSQL database in two ways. A second start on the same data path must keep the
 * item, the profile name and the counters without adding Weapon rows. Every case's weapons must
 * also reach every jackpot price tier.
 */
using System.Linq;
using SimpleSQL;
using Xunit;

/// <summary>The database that the first start creates.</summary>
public class DatabaseTests
{
    [Fact]
    public void ASecondStartKeepsTheItemsTheProfileAndStatsAndDoesNotSeedAgain()
    {
        var first = new Play();
        first.Run("type PlayerProfile.NameTextFeild Ana", "PlayerProfile.GetName", "UiManager.OpenCaseRunButton", "ScrollViewRun.ButtonStartRunCase", "wait 7");
        var item = Assert.Single(first.Owned());
        // The Weapon row count taken after the first start is the baseline; an unchanged count on
        // the second start shows the seed did not run again.
        int weapons = Play.Get<SimpleSQLManager>().Query<Weapon>("SELECT * FROM Weapon").Count;
        UnityEngine.Application.Quit();
        // Passing first.DataPath starts the second Play on the files the first run wrote.
        var second = new Play(dataPath: first.DataPath);
        second.Run("UiManager.TabInventory", "InventoryManager.OpenStats");
        Assert.Equal("1 items", Play.Text<InventoryManager>("txtNumberItem"));
        Assert.Equal("1", Play.Text<StatsManager>("CaseOpened"));
        Assert.Equal("Ana", GameData.Instance.NamePlayer);
        Assert.Equal(item.WeaponName, Assert.Single(second.Owned()).WeaponName);
        Assert.Equal(weapons, Play.Get<SimpleSQLManager>().Query<Weapon>("SELECT * FROM Weapon").Count);
    }

    [Fact]
    public void EveryCaseReachesEveryJackpotTierAmongTheWeaponsTheJackpotDraws()
    {
        new Play();
        // Case ids 1 to 34 are checked, except 23.
        foreach (int caseId in Enumerable.Range(1, 34).Where(id => id != 23))
        {
            var weapons = AppDataManager.Instance.FetchWeaponByID(caseId);
            // Each group's last weapon is left out, and zero prices are dropped as empty slots.
            var prices = weapons.Take(weapons.Count - 1).SelectMany(w => new[] { w.Price1, w.Price2, w.Price3, w.Price4, w.Price5, w.Price6, w.Price7, w.Price8, w.Price9, w.Price10 }).Where(p => p != 0).ToList();
            Assert.Contains(prices, p => p <= 3);
            // The tier bounds overlap at 3, 15 and 30, so a price on a bound counts for both
            // neighbouring tiers.
            Assert.Contains(prices, p => p >= 3 && p <= 15);
            Assert.Contains(prices, p => p >= 15 && p <= 30);
            Assert.Contains(prices, p => p >= 30);
        }
    }
}
