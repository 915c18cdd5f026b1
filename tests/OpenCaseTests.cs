using System.Linq;
using Xunit;

public class OpenCaseTests
{
    [Fact]
    public void OpeningACaseShowsStoresAndCountsTheItem()
    {
        var play = new Play();
        play.Run("UiManager.StartGame", "UiManager.OpenCaseRunButton", "ScrollViewRun.ButtonStartRunCase");
        string shown = play.Run("wait 7");
        var item = Assert.Single(play.Owned());
        Assert.Contains("CasesManager/txtInfo: " + item.QualityName + " - " + item.Price + "$ / " + item.WeaponName + " | " + item.SkinName, shown);
        Assert.Equal(1, GameData.Instance.iOpencases);
    }
}
