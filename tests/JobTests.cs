/*
 * Runs each main job of the game once, the way a player reaches it. The jobs include tabs, case
 * lists, opening and auto-opening, inventory paging, filters, item info, deletion, stats, profile,
 * a trade-up, a jackpot round, the debug insert screen and two layout components. Commands given
 * to play.Run name a component and method. Others start with a word: "wait" with seconds, "click"
 * with a slot list and index, "type" with a field and text, or "press" with a button label. The
 * string Run returns is the on-screen change log, which tests search for lines like "shown ..." or
 * "Component/field: text".
 */
using System;
using System.Linq;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job of the game, started as the player starts it.</summary>
public class JobTests
{
    [Fact]
    public void StartShowsThePopupAndTabsSwitchPanels()
    {
        var play = new Play();
        // A fresh start shows the start popup before anything else.
        Assert.True(Play.Object<UiManager>("PopupStart").activeSelf);
        play.Run("UiManager.StartGame");
        Assert.True(Play.Object<UiManager>("PopupCase").activeSelf);
        // The 0.3-second wait lets the menu line reach the inventory tab's x of -90, checked to
        // one decimal.
        play.Run("UiManager.TabInventory", "wait 0.3");
        Assert.True(Play.Object<UiManager>("PopupInventory").activeSelf);
        Assert.Equal(-90f, ((RectTransform)Play.Object<UiManager>("MenuLineObj").transform).anchoredPosition.x, 1);
        play.Run("UiManager.TabJackPot", "UiManager.TabContrack");
        Assert.True(Play.Object<UiManager>("PopupContract").activeSelf);
        // After the jackpot tab and then the contract tab, both popups are active. The jackpot
        // popup sits at x 720, so switching these tabs moves panels aside instead of hiding them.
        Assert.True(Play.Object<UiManager>("PopupJackPot").activeSelf);
        Assert.Equal(720f, Play.Object<UiManager>("PopupJackPot").transform.localPosition.x);
        // Exiting the case popup hides it, and MenuCaseButton brings it back.
        play.Run("UiManager.ExitPopupCase");
        Assert.False(Play.Object<UiManager>("PopupCase").activeSelf);
        play.Run("UiManager.MenuCaseButton");
        Assert.True(Play.Object<UiManager>("PopupCase").activeSelf);
        // Rate and Moregame are checked only by the OpenURL line each writes to the log.
        Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.example.cases", play.Logged("UiManager.Rate"));
        Assert.Contains("OpenURL: https://play.google.com/store/apps/dev?", play.Logged("UiManager.Moregame"));
    }

    [Fact]
    public void ChoosingACaseListsItsWeaponsInPooledSlots()
    {
        var play = new Play();
        // The first wait lets the scene finish starting. The last wait lets the chosen case's
        // slots fill before they are read.
        string shown = play.Run("wait 1", "UiManager.MenuCaseButton", "CasesManager.Falchion", "wait 1");
        var cases = Play.Get<CasesManager>();
        // Choosing a case closes the case menu and writes the case name to txtNameCaseKey.
        Assert.False(cases.PopupCase.activeSelf);
        Assert.Contains("CasesManager/txtNameCaseKey: Falchion Case", shown);
        // The labels must match the weapons of case id 10, in the same order, each as name and
        // skin on two lines.
        var weapons = AppDataManager.Instance.FetchWeaponByID(10);
        Assert.Equal(weapons.Select(w => w.WeaponName + "\n" + w.SkinName), cases.CaseImageNameTxtList.Select(t => t.GetComponent<Text>().text));
        Assert.Equal(new Color32(224, 189, 3, 230).ToString(), ((Color32)cases.CaseImageRarityList.Last().GetComponent<Image>().color).ToString());
        // Counting CaseSlot clones before and after a second case shows the slots are reused
        // instead of created again.
        int copies = UnityEngine.Scene.Objects.Count(o => o.name == "CaseSlot(Clone)");
        play.Run("CasesManager.Chroma2Case", "wait 1");
        Assert.Equal(copies, UnityEngine.Scene.Objects.Count(o => o.name == "CaseSlot(Clone)"));
        Assert.Equal("Chroma 2 Case", Play.Text<CasesManager>("txtNameCaseKey"));
    }

    [Fact]
    public void OpeningACaseShowsStoresAndCountsTheItem()
    {
        var play = new Play();
        // The run button starts one spin. The seven-second wait lets it finish and store the item.
        play.Run("UiManager.StartGame", "UiManager.OpenCaseRunButton", "ScrollViewRun.ButtonStartRunCase");
        string shown = play.Run("wait 7");
        var item = Assert.Single(play.Owned());
        // txtInfo joins wear, price with a dollar sign, weapon and skin in that layout.
        Assert.Contains("CasesManager/txtInfo: " + item.QualityName + " - " + item.Price + "$ / " + item.WeaponName + " | " + item.SkinName, shown);
        Assert.Equal(1, GameData.Instance.iOpencases);
        Assert.Equal(item.Price, GameData.Instance.iCoin);
        // One opening adds 1 to the case counter, the item's price to coins, and 20 to experience.
        Assert.Equal(20f, GameData.Instance.exp);
        // Confirm returns to the case-open screen and hides the item popup.
        play.Run("UiManager.ClickConfirm");
        Assert.True(Play.Object<UiManager>("CaseOpen").activeSelf);
        Assert.False(Play.Get<CasesManager>().PopupInfoCase.activeSelf);
    }

    [Fact]
    public void AutoOpensCasesWhileTheTimeLasts()
    {
        var play = new Play();
        // Auto with no time left opens the buy-time popup instead of spinning.
        Assert.Contains("shown ScrollViewRun/PopupBuyTime", play.Run("UiManager.StartGame", "ScrollViewRun.StartAutoRunButton"));
        // Watching an ad adds ten minutes, which the timer shows as 10:00.
        play.Run("ScrollViewRun.ExitPopupBuyTime", "PlayerProfile.AddAds");
        Assert.Equal("10:00", Play.Text<ScrollViewRun>("txtTimeAuto"));
        // Stopped and started again while the first item shows, auto still runs one spin at a time.
        play.Run("ScrollViewRun.StartAutoRunButton", "wait 6.5", "ScrollViewRun.StartAutoRunButton", "ScrollViewRun.StartAutoRunButton", "wait 20");
        Assert.Equal(3, play.Owned().Count);
        // About 26 seconds of auto time were spent, so 570 to 580 seconds remain.
        Assert.InRange(GameData.Instance.AutoTime.TotalSeconds, 570, 580);
        // Only "09:3" is compared, which leaves the last seconds digit free.
        Assert.Equal("09:3", Play.Text<ScrollViewRun>("txtTimeAuto").Substring(0, 4));
        // Pressing the button while auto runs stops it and restores the Auto label.
        play.Run("ScrollViewRun.StartAutoRunButton");
        Assert.Equal("Auto", Play.Text<ScrollViewRun>("NameAuto"));
        int owned = play.Owned().Count;
        play.Run("wait 30");
        // A spin already under way when auto stops may still store its item, so at most one more
        // item is stored in 30 seconds.
        Assert.InRange(play.Owned().Count, owned, owned + 1);
    }

    [Fact]
    public void InventoryListsTwelveAPageWithCountAndTotalAndFilters()
    {
        var play = new Play();
        // Ten items at 1.5 plus three at 10 give 15 + 30 = 45$. Thirteen items need two pages of
        // twelve.
        for (int i = 0; i < 10; i++) play.Own(10, 1.5f);
        for (int i = 0; i < 3; i++) play.Own(14, 10f, 1);
        play.Run("UiManager.TabInventory");
        Assert.Equal("13 items", Play.Text<InventoryManager>("txtNumberItem"));
        Assert.Equal("45$", Play.Text<InventoryManager>("txtSumPrice"));
        Assert.Equal("Page 1/2", Play.Text<InventoryManager>("txtNumberPage"));
        play.Run("NextpageInventory.Next");
        Assert.Equal("Page 2/2", Play.Text<InventoryManager>("txtNumberPage"));
        // On the last page Next is hidden.
        Assert.False(Play.Get<InventoryManager>().btNext.activeSelf);
        play.Run("NextpageInventory.Previour");
        Assert.Equal("Page 1/2", Play.Text<InventoryManager>("txtNumberPage"));
        // Opening a filter popup is logged as "shown".
        Assert.Contains("shown InventoryManager/PopupSpecial", play.Run("InventoryManager.ClickSpecial"));
        play.Run("InventoryManager.Stattrack");
        Assert.Equal("3 items", Play.Text<InventoryManager>("txtNumberItem"));
        // AllWeapon lifts the StatTrak filter. The LightBlue2 rarity then keeps only the ten
        // copies of weapon 10.
        play.Run("InventoryManager.AllWeapon", "InventoryManager.ClickRarity", "InventoryManager.LightBlue2");
        Assert.Equal("10 items", Play.Text<InventoryManager>("txtNumberItem"));
        // With rarity cleared, the knives type filter matches none of the seeded items.
        play.Run("InventoryManager.AllRarity", "InventoryManager.ClickType", "InventoryManager.Knives7");
        Assert.Equal("0 items", Play.Text<InventoryManager>("txtNumberItem"));
    }

    [Fact]
    public void ASlotClickShowsTheItemAndDeleteRemovesIt()
    {
        var play = new Play();
        play.Own(14, 7.5f, 1);
        // The 0.8-second wait gives the info popup time to open before its texts and the rarity
        // image's rotation are checked.
        play.Run("UiManager.TabInventory", "click InventoryManager.slots 0", "wait 0.8");
        var weapon = AppDataManager.Instance.dicWeapon[14];
        Assert.True(Play.Get<InventoryManager>().PopupInfoInventory.activeSelf);
        Assert.Equal(weapon.WeaponName + " | " + weapon.SkinName, Play.Text<InventoryManager>("txtNameWeapon"));
        Assert.Equal("7.5$", Play.Text<InventoryManager>("txtPrice"));
        Assert.Equal("Field Tested", Play.Text<InventoryManager>("txtQuality"));
        // The type text is looked up by the weapon's Type value; index 0 has no name.
        Assert.Equal(new[] { "", "Pistol", "Rifle", "Sniper Rifle", "SMG", "Shotgun", "Machinegun", "Knive" }[weapon.Type], Play.Text<InventoryManager>("textType"));
        Assert.True(Play.Get<InventoryManager>().IsStattrackImg.activeSelf);
        Assert.InRange(Play.Object<InventoryManager>("imageWeaponRarity1").transform.localEulerAngles.z, 30f, 50f);
        // Deleting from the info popup removes the item from storage, updates the count and closes
        // the popup.
        play.Run("InventoryManager.DeleteWeaponData_Query");
        Assert.Empty(play.Owned());
        Assert.Equal("0 items", Play.Text<InventoryManager>("txtNumberItem"));
        Assert.False(Play.Get<InventoryManager>().PopupInfoInventory.activeSelf);
    }

    [Fact]
    public void DeleteModeDeletesTheSelectedItemsAndCountsThemWasted()
    {
        var play = new Play();
        play.Own(10, 1f);
        play.Own(11, 2f);
        play.Own(12, 4f);
        // Delete with nothing selected shows a warning instead of a confirmation.
        play.Run("UiManager.TabInventory", "DeleteInventory.OnDelete", "DeleteInventory.DeleteButton");
        Assert.Equal(" No Weapon Select !", Play.Text<DeleteInventory>("txtConfirm"));
        // Slot 2 is clicked twice, which selects and then deselects it. This leaves the items
        // worth 1 and 2 selected.
        play.Run("DeleteInventory.CancelDelete", "click InventoryManager.slots 0", "click InventoryManager.slots 1", "click InventoryManager.slots 2", "click InventoryManager.slots 2");
        Assert.Equal("2 Selected", Play.Text<DeleteInventory>("txtCountSelected"));
        play.Run("DeleteInventory.DeleteButton");
        Assert.StartsWith("2 This item will be", Play.Text<DeleteInventory>("txtConfirm"));
        // Confirming removes both and adds their 1 + 2 = 3 to coins wasted. Delete mode is then
        // turned off.
        play.Run("DeleteInventory.DeleteConfirm");
        Assert.Equal(4f, Assert.Single(play.Owned()).Price);
        Assert.Equal(3f, GameData.Instance.iCoinwasted);
        Assert.False(DeleteInventory.isDelete);
        // Turning delete mode on and off again restores the inventory title.
        play.Run("DeleteInventory.OnDelete", "DeleteInventory.OffDelete");
        Assert.True(Play.Object<DeleteInventory>("TitInventory").activeSelf);
    }

    [Fact]
    public void StatsShowOwnedItemsPerRarityAndTheCounters()
    {
        var play = new Play();
        play.Own(210, 1f);
        play.Own(500, 1f, 1);
        play.Own(12, 1f, 1);
        // The counters are set directly, so the stats screen shows exactly these values.
        GameData.Instance.iOpencases = 2;
        GameData.Instance.iOpenSouvernir = 3;
        GameData.Instance.iOpenSpecial = 4;
        GameData.Instance.iCoin = 3.14159f;
        GameData.Instance.iCoinwasted = 2.5f;
        play.Run("InventoryManager.OpenStats");
        Assert.True(Play.Get<InventoryManager>().PopupStat.activeSelf);
        // Each owned weapon is counted under its rarity, and counted separately for StatTrak and
        // plain copies.
        Assert.Equal("1", Play.Text<StatsManager>("industrial"));
        Assert.Equal("1", Play.Text<StatsManager>("Convert_Knife_St"));
        Assert.Equal("0", Play.Text<StatsManager>("Convert_Knife"));
        Assert.Equal("1", Play.Text<StatsManager>("Classifield_St"));
        Assert.Equal("2 3 4", Play.Text<StatsManager>("CaseOpened") + " " + Play.Text<StatsManager>("SouvernirOpened") + " " + Play.Text<StatsManager>("SpecialOpened"));
        // Coin amounts are shown with at most two decimals and a dollar sign, so 3.14159 reads
        // 3.14$ and 2.5 reads 2.5$.
        Assert.Equal("3.14$", Play.Text<StatsManager>("CoinGained"));
        Assert.Equal("2.5$", Play.Text<StatsManager>("CoinWasted"));
        play.Run("InventoryManager.ExitStats");
        Assert.False(Play.Get<InventoryManager>().PopupStat.activeSelf);
    }

    [Fact]
    public void ProfileKeepsTheNameAndTheChosenAvatar()
    {
        var play = new Play();
        // The typed name is stored in GameData once GetName runs.
        play.Run("InventoryManager.OpenProfile", "type PlayerProfile.NameTextFeild Ana", "PlayerProfile.GetName");
        Assert.True(Play.Get<InventoryManager>().PopupProfile.activeSelf);
        Assert.Equal("Ana", GameData.Instance.NamePlayer);
        // A new profile shows the rank text Silver II.
        Assert.Equal("Silver II", Play.Text<PlayerProfile>("levelRankText"));
        play.Run("PlayerProfile.AvataButton", "PlayerProfile.OpenListAvata");
        Assert.True(Play.Object<PlayerProfile>("PopupListAvataBottom").activeSelf);
        // Picking an avatar closes the list and sets the avatar image to that sprite.
        play.Run("PlayerProfile.Avata16");
        Assert.False(Play.Object<PlayerProfile>("PopupListAvataBottom").activeSelf);
        Assert.EndsWith("AVATA_16", Play.Object<PlayerProfile>("imageAvata").GetComponent<Image>().sprite.name);
        play.Run("PlayerProfile.OpenListAvata", "PlayerProfile.HidePopupListAvata", "InventoryManager.ExitProfile");
        Assert.False(Play.Object<PlayerProfile>("PopupListAvataBottom").activeSelf);
        Assert.False(Play.Get<InventoryManager>().PopupProfile.activeSelf);
    }

    [Fact]
    public void TenMilSpecItemsTradeUpToOneRestricted()
    {
        var play = new Play();
        // Eleven items leave one in the pool once ten are in the contract.
        for (int i = 0; i < 11; i++) play.Own(10, 1f);
        play.Run("UiManager.TabContrack", "ContractManager.Ct_MilSpec");
        for (int i = 0; i < 10; i++) play.Run("click ContractManager.slots 0");
        var contract = Play.Get<ContractManager>();
        Assert.True(((Button)Play.Field(contract, "TradeUpbtn")).interactable);
        // Taking one back leaves nine, which disables TradeUp.
        play.Run("click ContractManager.slots2 0");
        Assert.False(((Button)Play.Field(contract, "TradeUpbtn")).interactable);
        // Two more clicks add only one item, since the contract stops at ten. One item stays in
        // the pool.
        play.Run("click ContractManager.slots 0", "click ContractManager.slots 0");
        Assert.Equal(10, contract.dataContractSelected.Count);
        Assert.Single(contract._weaponListContract);
        float exp = GameData.Instance.exp;
        // TradeUp grants 50 experience and opens the result popup.
        play.Run("ContractManager.TradeUpClick");
        Assert.Equal(exp + 50f, GameData.Instance.exp);
        Assert.True(Play.Object<ContractManager>("PopupInfoCase").activeSelf);
        play.Run("ContractManager.ConfirmButton");
        // Confirm stores the rarity-3 reward next to the rarity-2 item left in the pool. The ten
        // traded items at 1 each count as 10 wasted.
        Assert.Equal(new[] { 2, 3 }, play.Owned().Select(w => w.Rarity).OrderBy(r => r));
        Assert.Equal(10f, GameData.Instance.iCoinwasted);
    }

    [Fact]
    public void TheJackpotSpinsAndSettlesTheStake()
    {
        var play = new Play();
        play.Own(10, 1f);
        play.Own(11, 2f);
        // Staking only the item worth 1 gives a 100% chance while the pot holds nothing else, and
        // a count of 1 out of 50.
        play.Run("UiManager.TabJackPot", "JackpotManager.AddItemsButton", "click JackpotManager.slots 0", "JackpotManager.UpdateWeaponJackPot");
        Assert.Equal("Change 100%", Play.Text<JackpotManager>("txtPercent"));
        Assert.Equal("1/50", Play.Text<JackpotManager>("txtWeapon_Sum"));
        // One mode change gives Medium. Forty seconds let the pot fill to fifty items and settle.
        play.Run("JackpotManager.ButtonChangeMode", "JackpotManager.Auto", "wait 40");
        Assert.Equal("Medium", Play.Text<JackpotManager>("txtMode"));
        Assert.Equal("50/50", Play.Text<JackpotManager>("txtWeapon_Sum"));
        Assert.True(Play.Object<ScrollJackPot>("PopupResult").activeSelf);
        Assert.Equal("You Lose", Play.Text<ScrollJackPot>("txtResult"));
        // A loss removes the staked item, counts its 1 as wasted, and keeps the unstaked item
        // worth 2.
        Assert.Equal(2f, Assert.Single(play.Owned()).Price);
        Assert.Equal(1f, GameData.Instance.iCoinwasted);
        // Confirming the result empties the pot counter and shows the chance popup.
        play.Run("ScrollJackPot.btConfirmJackpot");
        Assert.Equal("0/50", Play.Text<JackpotManager>("txtWeapon_Sum"));
        Assert.True(Play.Object<ScrollJackPot>("PopupChange").activeSelf);
    }

    [Fact]
    public void TheDebugScreenInsertsWeaponRowsAndListsThem()
    {
        var play = new Play(debug: true);
        // The first insert fills every field and stores rarity 3 and type 2.
        play.Run("type DemoInsert._newWeaponID 2000", "type DemoInsert._newWeaponName AK-47", "type DemoInsert._newWeaponRarity 3", "type DemoInsert._newWeaponType 2", "press Insert");
        // The second insert gets a non-numeric rarity and no type. Both are stored as 0, even
        // though the first insert typed 2.
        string shown = play.Run("type DemoInsert._newWeaponID 2001", "type DemoInsert._newWeaponName Nova", "type DemoInsert._newWeaponRarity abc", "press Insert");
        Assert.Contains("label: Nova", shown);
        var rows = Play.Get<SimpleSQLManager>().Query<Weapon>("SELECT * FROM Weapon WHERE Id >= ?", 2000);
        Assert.Equal(new[] { "AK-47 3 2", "Nova 0 0" }, rows.Select(w => w.WeaponName + " " + w.Rarity + " " + w.Type));
        // The last six GUI labels list both new rows in insert order.
        Assert.Equal(new[] { "AK-47", "3", "2", "Nova", "0", "0" }, GUILayout.Labels.Skip(GUILayout.Labels.Count - 6));
    }

    [Fact]
    public void GridSplitsItsRectAndTheTextKeepsHalfItsWidth()
    {
        new Play();
        // The grid's cell size is checked as 200 by 200.
        Assert.Equal(new Vector2(200, 200).ToString(), Play.Get<GridLayoutGroup>().cellSize.ToString());
        var text = (RectTransform)Play.Get<MyAnchorText>().transform;
        // The text sits at half its width. At the default width this gives x 100, and a width of
        // 300 gives x 150 after one frame runs.
        Assert.Equal(100f, text.anchoredPosition.x);
        text.sizeDelta = new Vector2(300, 40);
        UnityEngine.Scene.RunFrames(0f);
        Assert.Equal(150f, text.anchoredPosition.x);
    }
}
