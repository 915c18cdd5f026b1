/*
 * Tests ContractManager's trade-up screen. The tests cover the notice for an empty filtered pool,
 * the ten-item minimum before TradeUp accepts a click, nine items per page, and the reward's
 * rarity, StatTrak flag and coins. Items are seeded with play.Own, whose third argument is the
 * StatTrak flag. The screen is driven by method names and by "click" commands on two lists: slots
 * for the pool and slots2 for the chosen items.
 */
using System.Linq;
using UnityEngine.UI;
using Xunit;

/// <summary>The contract's pool, pages and reward rarity.</summary>
public class ContractRuleTests
{
    /// <summary>
    /// A single StatTrak item fails the plain Mil-Spec filter, so the notice shows. The StatTrak
    /// filter lists the item, and moving it into the contract empties the pool again. Reopening the
    /// tab clears the selection and returns to the inventory panel.
    /// </summary>
    [Fact]
    public void AnEmptyPoolShowsTheNotice()
    {
        var play = new Play();
        play.Own(10, 1f, 1);
        play.Run("UiManager.TabContrack", "ContractManager.Ct_MilSpec");
        Assert.True(Play.Object<ContractManager>("notitext").activeSelf);
        play.Run("ContractManager.Ct_MilSpec_St");
        Assert.False(Play.Object<ContractManager>("notitext").activeSelf);
        play.Run("click ContractManager.slots 0");
        Assert.True(Play.Object<ContractManager>("notitext").activeSelf);
        play.Run("UiManager.TabContrack");
        Assert.Empty(Play.Get<ContractManager>().dataContractSelected);
        Assert.True(Play.Object<ContractManager>("PanelInventory").activeSelf);
    }

    /// <summary>
    /// The first TradeUp attempt has nothing chosen. The second has ten moved in and one taken
    /// back, leaving nine. Neither opens the popup or grants experience.
    /// </summary>
    [Fact]
    public void TradeUpTakesNoClickBelowTenItems()
    {
        var play = new Play();
        for (int i = 0; i < 10; i++) play.Own(10);
        play.Run("UiManager.TabContrack", "ContractManager.Ct_MilSpec");
        // When a button is disabled, Run returns a log line naming it instead of running the
        // handler.
        Assert.Equal("  ContractManager/TradeUpbtn is disabled\n", play.Run("ContractManager.TradeUpClick"));
        for (int i = 0; i < 10; i++) play.Run("click ContractManager.slots 0");
        play.Run("click ContractManager.slots2 0");
        Assert.Equal("  ContractManager/TradeUpbtn is disabled\n", play.Run("ContractManager.TradeUpClick"));
        Assert.False(Play.Object<ContractManager>("PopupInfoCase").activeSelf);
        Assert.Equal(0f, GameData.Instance.exp);
    }

    [Fact]
    public void PagesHoldNineItems()
    {
        var play = new Play();
        // Nine items fit one page, so Next stays hidden. A tenth item makes a second page.
        for (int i = 0; i < 9; i++) play.Own(11);
        play.Run("ContractManager.Ct_Restricted");
        Assert.False(Play.Object<ContractManager>("Nextbtn").activeSelf);
        play.Own(11);
        play.Run("ContractManager.Ct_Restricted");
        Assert.True(Play.Object<ContractManager>("Nextbtn").activeSelf);
        play.Run("ContractManager.Next");
        Assert.False(Play.Object<ContractManager>("Nextbtn").activeSelf);
        Assert.True(Play.Object<ContractManager>("Priviourbtn").activeSelf);
        play.Run("ContractManager.Previour");
        Assert.False(Play.Object<ContractManager>("Priviourbtn").activeSelf);
        // An item taken back from the contract on page 2 leaves the list on its last page.
        play.Own(11);
        // Eleven items: moving one into the contract leaves ten, so Next reaches page 2 before
        // that item comes back from slots2.
        play.Run("ContractManager.Ct_Restricted", "click ContractManager.slots 0", "ContractManager.Next", "click ContractManager.slots2 0");
        Assert.Equal(450f, Play.Object<ContractManager>("panel").transform.position.y);
        Assert.False(Play.Object<ContractManager>("Nextbtn").activeSelf);
    }

    /// <summary>
    /// Ten StatTrak items of rarity 5 at 2 each are traded. The reward is rarity 6 and StatTrak,
    /// and the coins gained equal its price.
    /// </summary>
    [Fact]
    public void TheRewardIsOneRarityHigherAndKeepsTheContractsStatTrak()
    {
        var play = new Play();
        var covert = AppDataManager.Instance.dicWeapon.Values.First(w => w.Rarity == 5).Id;
        for (int i = 0; i < 10; i++) play.Own(covert, 2f, 1);
        play.Run("ContractManager.Ct_Convert_St");
        for (int i = 0; i < 10; i++) play.Run("click ContractManager.slots 0");
        play.Run("ContractManager.TradeUpClick", "ContractManager.ConfirmButton");
        // A single owned item shows that all ten inputs were removed and only the reward was
        // stored.
        var reward = Assert.Single(play.Owned());
        Assert.Equal(6, reward.Rarity);
        Assert.Equal(1, reward.Isstattrack);
        Assert.StartsWith(reward.QualityName + " - " + reward.Price + "$", Play.Text<ContractManager>("txtInfo"));
        Assert.Equal(reward.Price, GameData.Instance.iCoin);
        // After the trade the contract is empty again, so TradeUp is disabled.
        Assert.False(((Button)Play.Field(Play.Get<ContractManager>(), "TradeUpbtn")).interactable);
    }
}
