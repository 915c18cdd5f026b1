/*
 * Tests InventoryManager's page count, the way its StatTrak, type and rarity filters combine, and
 * DeleteInventory's select-all toggle. Items are seeded with play.Own, and each tab or filter
 * handler is run by name. Results are read from the count, page and selection texts.
 */
using System.Linq;
using Xunit;

/// <summary>The inventory's filters, pages and delete selection.</summary>
public class InventoryRuleTests
{
    /// <summary>
    /// An empty inventory still shows one page. Twelve items fit a page, so 24 items give 2 pages
    /// and 25 give 3.
    /// </summary>
    [Fact]
    public void PagesHoldTwelveItems()
    {
        var play = new Play();
        play.Run("UiManager.TabInventory");
        Assert.Equal("Page 1/1", Play.Text<InventoryManager>("txtNumberPage"));
        for (int i = 0; i < 24; i++) play.Own(10);
        // Reopening the tab recounts the items, so the page text reflects the items just added.
        play.Run("UiManager.TabInventory");
        Assert.Equal("Page 1/2", Play.Text<InventoryManager>("txtNumberPage"));
        play.Own(10);
        play.Run("UiManager.TabInventory");
        Assert.Equal("Page 1/3", Play.Text<InventoryManager>("txtNumberPage"));
        Assert.False(Play.Get<InventoryManager>().btPreviour.activeSelf);
    }

    [Fact]
    public void FiltersCombineStatTrakTypeAndRarity()
    {
        var play = new Play();
        var weapon = AppDataManager.Instance.dicWeapon[14];
        // other is another weapon of rarity 6 but of a different type from weapon 14, so the type
        // filter can tell the two apart.
        var other = AppDataManager.Instance.dicWeapon.Values.First(w => w.Rarity == 6 && w.Type != weapon.Type);
        play.Own(14, 1f, 1);
        play.Own(14, 1f, 0);
        play.Own(other.Id, 1f, 1);
        play.Own(10, 1f, 1);
        // The number at the end of each handler name equals the Type value, so types[weapon.Type]
        // picks weapon 14's type filter.
        string[] types = { "AllType", "Pistols1", "Rifles2", "SniperRifles3", "SMGs4", "Shotguns5", "Machineguns6", "Knives7" };
        play.Run("UiManager.TabInventory", "InventoryManager.Stattrack", "InventoryManager.Red6");
        // StatTrak plus Red6 keeps the StatTrak copy of weapon 14 and other. Weapon 10 falls out
        // on rarity, and the plain copy of 14 on StatTrak.
        Assert.Equal("2 items", Play.Text<InventoryManager>("txtNumberItem"));
        play.Run("InventoryManager." + types[weapon.Type]);
        Assert.Equal("1 items", Play.Text<InventoryManager>("txtNumberItem"));
        play.Run("InventoryManager.Stattrack_Non");
        Assert.Equal("1 items", Play.Text<InventoryManager>("txtNumberItem"));
        play.Run("InventoryManager.AllRarity");
        // Clearing rarity still leaves only the plain copy of 14, since the type and non-StatTrak
        // filters both hold.
        Assert.Equal("1 items", Play.Text<InventoryManager>("txtNumberItem"));
        play.Run("InventoryManager.AllWeapon");
        // AllWeapon lifts only the StatTrak filter while the type filter stays. The count is both
        // copies of weapon 14, plus weapon 10 when it shares that type.
        Assert.Equal(2 + (AppDataManager.Instance.dicWeapon[10].Type == weapon.Type ? 1 : 0) + "", Play.Text<InventoryManager>("txtNumberItem").Split(' ')[0]);
        play.Run("InventoryManager.AllType", "InventoryManager.Red6");
        // With the type filter lifted and Red6 set, both copies of 14 and other remain: 3 items.
        Assert.Equal("3 items", Play.Text<InventoryManager>("txtNumberItem"));
        Assert.Equal("Red", Play.Text<InventoryManager>("txtRarity"));
    }

    /// <summary>
    /// Select All selects every slot, and a second press clears them all. Selecting each slot by
    /// hand also flips the label to Cancel All, and deselecting one flips it back.
    /// </summary>
    [Fact]
    public void SelectAllSelectsEverySlotAndAgainClears()
    {
        var play = new Play();
        play.Own(10);
        play.Own(11);
        play.Run("UiManager.TabInventory", "DeleteInventory.OnDelete", "DeleteInventory.SelectAllbtn");
        Assert.Equal("2 Selected", Play.Text<DeleteInventory>("txtCountSelected"));
        Assert.Equal("Cancel All", Play.Text<DeleteInventory>("txtSelectAll"));
        play.Run("DeleteInventory.SelectAllbtn");
        Assert.Equal("0 Selected", Play.Text<DeleteInventory>("txtCountSelected"));
        Assert.Equal("Select All", Play.Text<DeleteInventory>("txtSelectAll"));
        play.Run("click InventoryManager.slots 0", "click InventoryManager.slots 1");
        Assert.Equal("Cancel All", Play.Text<DeleteInventory>("txtSelectAll"));
        play.Run("click InventoryManager.slots 1");
        Assert.Equal("Select All", Play.Text<DeleteInventory>("txtSelectAll"));
        Assert.Equal("1 Selected", Play.Text<DeleteInventory>("txtCountSelected"));
    }
}
