/*
 * Checks the profile rules against a fresh Play game. Experience added through GameData.Instance
 * raises the level, and the PlayerProfile labels and popup are read back by reflection through
 * Play's Text and Object helpers. GameData's setters are then probed with out-of-range values.
 * Each test builds its own Play, whose constructor resets static fields and prefs, so no test
 * relies on another's state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Experience, levels and ranks, and GameData's stored values.</summary>
public class ProfileRuleTests
{
    [Fact]
    public void ExperienceRaisesOneLevelAtItsThresholdWithTheRankPopup()
    {
        // Starting at level 2 after the wait, adding 249 experience stays below the threshold and
        // 20 more crosses it. That gives level 3, experience back at 0, an ExpLevel label of 500
        // and the rank popup, which a later wait hides.
        var play = new Play();
        play.Run("wait 6");
        Assert.Equal(2, GameData.Instance.level);
        GameData.Instance.exp += 249f;
        Assert.Equal(2, GameData.Instance.level);
        Assert.Equal("1", Play.Text<PlayerProfile>("ExpLevel"));
        Assert.False(Play.Object<PlayerProfile>("PopupRankUp").activeSelf);
        GameData.Instance.exp += 20f;
        Assert.Equal(3, GameData.Instance.level);
        Assert.Equal(0f, GameData.Instance.exp);
        Assert.Equal("500", Play.Text<PlayerProfile>("ExpLevel"));
        Assert.True(Play.Object<PlayerProfile>("PopupRankUp").activeSelf);
        play.Run("wait 6");
        Assert.False(Play.Object<PlayerProfile>("PopupRankUp").activeSelf);
        // The scene loaded again over the same game data: its own profile shows the next rank up.
        play.Host.Start(false, play.DataPath);
        GameData.Instance.exp += 500f;
        Assert.True(Play.Object<PlayerProfile>("PopupRankUp").activeSelf);
        GameData.Instance.level = 18;
        GameData.Instance.exp = 7000f;
        Assert.Equal(18, GameData.Instance.level);
    }

    [Fact]
    public void RanksNameTheLevelAndUnlockTheSpecialCases()
    {
        var play = new Play();
        // The special-case buttons are read by reflection in list order, so the indexes checked
        // below are positions in listCaseSpecial.
        var specials = (System.Collections.Generic.List<GameObject>)Play.Field(Play.Get<PlayerProfile>(), "listCaseSpecial");
        Assert.False(specials[0].GetComponent<Button>().interactable);
        // Level 6 enables only the first two special cases and names the M4A1-S container just
        // unlocked. At level 18 the unlock label is empty and the sixth case is enabled.
        GameData.Instance.level = 6;
        Assert.Equal("Silver Elite Master", Play.Text<PlayerProfile>("levelRankText"));
        Assert.Equal("Silver Elite Master", Play.Text<PlayerProfile>("levelRankPopup"));
        Assert.Equal("Container unlocked: M4A1-S CASE", Play.Text<PlayerProfile>("lbCaseName"));
        Assert.True(specials[0].GetComponent<Button>().interactable && specials[1].GetComponent<Button>().interactable);
        Assert.False(specials[2].GetComponent<Button>().interactable);
        GameData.Instance.level = 18;
        Assert.Equal("The Global Elite", Play.Text<PlayerProfile>("levelRankText"));
        Assert.Equal("", Play.Text<PlayerProfile>("lbCaseName"));
        Assert.True(specials[5].GetComponent<Button>().interactable);
        play.Run("click PlayerProfile.listCaseSpecial 5", "wait 1");
        Assert.Equal("knives special case", Play.Text<CasesManager>("txtNameCaseKey"));
        Assert.All(Play.Get<CasesManager>().weaponsFetchByID, w => Assert.Equal(7, w.Type));
    }

    [Fact]
    public void GameDataClampsExpLevelAndAvatarButNotTheCounters()
    {
        new Play();
        GameData.Instance.exp = -5f;
        Assert.Equal(0f, GameData.Instance.exp);
        GameData.Instance.iavata = -2;
        Assert.Equal(0, GameData.Instance.iavata);
        GameData.Instance.level = -1;
        // Level is read back from PlayerPrefs with a default of 1, so 0 shows that the negative
        // value was clamped and stored.
        Assert.Equal(0, PlayerPrefs.GetInt("Level", 1));
        // Unlike exp, level and avatar, the case counter keeps a negative value as set.
        GameData.Instance.iOpencases = -3;
        Assert.Equal(-3, GameData.Instance.iOpencases);
        Assert.Equal("Enter Name...", GameData.Instance.NamePlayer);
    }
}
