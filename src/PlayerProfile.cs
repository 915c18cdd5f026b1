/*
 * Shows the player's profile from the shared GameData singleton: the experience bar, rank title
 * and icon, avatar and name. Start fills the view from current values and subscribes to GameData's
 * experience, level and avatar events, and OnDestroy removes those handlers. When experience
 * reaches the current level's threshold, UpdateExp raises the level, clears experience and plays a
 * rank-up popup. UpdateRank turns the level into a title and unlocks special containers, and the
 * avatar buttons write a chosen index back to GameData.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
public class PlayerProfile : MonoBehaviour
{
    [SerializeField] private Scrollbar ExpBar;
    [SerializeField] private InputField NameTextFeild;
    [SerializeField] private GameObject PopupListAvata, imageAvata, imageRank;
    [SerializeField] private Text levelRankText, levelRankPopup;
    [SerializeField] private GameObject imageRankPopup;
    [SerializeField] private GameObject PopupRankUp;
    [SerializeField] private Text ExpText, ExpLevel;
    [SerializeField] private List<GameObject> listCaseSpecial;
    [SerializeField] private GameObject PopupListAvataBottom;
    /// <summary>
    /// Experience needed to finish each level, indexed by level minus one, so level 3 uses lvl[2] =
    /// 500. With 18 entries, UpdateExp stops raising the level once it reaches 18.
    /// </summary>
    public int[] lvl = { 0, 250, 500, 750, 1000, 1250, 1750, 2000, 2250, 2500, 3000, 3250, 3500, 4000, 4500, 5000, 5500,6000 };
    /// <summary>
    /// Records whether PopupListAvataBottom is shown so OpenListAvata can toggle it. Every handler
    /// that hides the panel also clears this flag so the two stay in step.
    /// </summary>
    private bool isPopupAvata;
    public Text lbCaseName;
    private static System.Action<bool> av;
    /// <summary>
    /// The handlers are subscribed before UpdateRank and UpdateExp are called directly, so the
    /// labels show current GameData values without waiting for an event.
    /// </summary>
    void Start()
    {
        ExpBar.size = GameData.Instance.exp / lvl[GameData.Instance.level - 1];
        GameData.Instance.OnExpChangedEvent += UpdateExp;
        GameData.Instance.OnLevelChangedEvent += UpdateRank;
        GameData.Instance.OnAvataChangedEvent += UpdateAvata;
        // The sprite path is a fixed folder plus the stored index, so index 5 loads AVATA_5.
        // UpdateAvata builds the same path.
        imageAvata.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/8.POUP_FROFILE/FROFILE_AVATA/AVATA_"+GameData.Instance.iavata);
        UpdateRank(GameData.Instance.level);
        NameTextFeild.text = "" + GameData.Instance.NamePlayer;
        // If the stored experience already meets the threshold, this call levels the player up
        // during Start.
        UpdateExp(GameData.Instance.exp);
        // Keeps the device screen from dimming or sleeping.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    void OnDestroy()
    {
        // GameData outlives this screen, so its events must not keep calling a destroyed one.
        GameData.Instance.OnExpChangedEvent -= UpdateExp;
        GameData.Instance.OnLevelChangedEvent -= UpdateRank;
        GameData.Instance.OnAvataChangedEvent -= UpdateAvata;
    }
    /// <summary>
    /// Ignores its argument and reads experience and level from GameData. It gains at most one
    /// level per call. Experience above the threshold is lost, because it is set to zero rather
    /// than reduced by the threshold.
    /// </summary>
    private void UpdateExp(float value)
    {
        // A level-up needs a level below lvl.Length and experience at or above lvl[level - 1]. At
        // level 18 experience keeps growing and no further rank-up happens.
        if (GameData.Instance.level < lvl.Length && GameData.Instance.exp >= lvl[GameData.Instance.level - 1])
        {
            GameData.Instance.level+=1;
            GameData.Instance.exp = 0;
            // The popup runs as a coroutine on this component, so it stops if the object is
            // disabled or destroyed before it ends.
            StartCoroutine(waitRankUp(5f));
        }
        // These values are recomputed after a possible level-up, so the bar and both labels refer
        // to the new level.
        ExpBar.size = GameData.Instance.exp / lvl[GameData.Instance.level - 1];
        ExpText.text = ""+ GameData.Instance.exp;
        // Shows the experience still needed. At level 3 with 320 experience this prints 500 - 320
        // = 180.
        ExpLevel.text = "" +( lvl[GameData.Instance.level - 1]-GameData.Instance.exp);
    }
    public void AddAds()
    {
        // Each time the rewarded-ad callback runs, it adds ten minutes through AddAutoTime.
        AdMediation.ShowReward((av) => {
                GameData.Instance.AddAutoTime(System.TimeSpan.FromMinutes(10));
        });
    }
    public void AvataButton()
    {
        // Opens PopupListAvata. That is a different object from the PopupListAvataBottom panel
        // that OpenListAvata toggles.
        PopupListAvata.SetActive(true);
    }
    /// <summary>
    /// Runs through OnAvataChangedEvent and reloads the sprite from GameData.Instance.iavata rather
    /// than from value.
    /// </summary>
    public void UpdateAvata(int value)
    {
        imageAvata.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/8.POUP_FROFILE/FROFILE_AVATA/AVATA_" + GameData.Instance.iavata);
    }
    /// <summary>
    /// Plays a sound and slides the popup to y 490 in a tenth of a second. It holds there for time
    /// seconds, then slides to y 840 and is deactivated once that tween completes.
    /// </summary>
    IEnumerator waitRankUp(float time)
    {
        MasterAudio.PlaySound("drop_blue", 1f, null, 0f);
        PopupRankUp.SetActive(true);
        PopupRankUp.transform.DOLocalMove(new Vector3(0, 490, 0), 0.1f);
        yield return new WaitForSeconds(time);
        PopupRankUp.transform.DOLocalMove(new Vector3(0, 840, 0), 0.1f).OnComplete(()=> PopupRankUp.SetActive(false));
    }
    public void GetName()
    {
       GameData.Instance.NamePlayer = NameTextFeild.text;
    }  
    /// <summary>
    /// The icon paths use GameData.Instance.level but the title uses value, so the two agree only
    /// when value equals the stored level.
    /// </summary>
    public void UpdateRank(int value)
    {
        imageRank.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/8.POUP_FROFILE/ICON_RANK_FROFILE/" + GameData.Instance.level);
        imageRankPopup.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/8.POUP_FROFILE/ICON_RANK_FROFILE/" + GameData.Instance.level);
        // These are separate ifs, not else-ifs, so every block up to value runs in order and the
        // last one sets the title and lbCaseName. At level 10, cases 0 to 3 are all unlocked and
        // the label shows the SMG text; at level 11 the label is blank again. A value below 1
        // changes no text, and a value of 17 or more needs at least six entries in
        // listCaseSpecial.
        if (value >= 1)
        {
            levelRankText.text = "Silver I";
            lbCaseName.text = "";
        }
        if (value >= 2)
        {
            levelRankText.text = "Silver II";
            lbCaseName.text = "";
        }
        if (value >= 3)
        {
            levelRankText.text = "Silver III";
            // Sets the image to opaque white and enables its button. Nothing here locks a
            // container again.
            listCaseSpecial[0].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            listCaseSpecial[0].GetComponent<Button>().interactable = true;
            lbCaseName.text = "Container unlocked: PISTOL SPECIAL";
        }
        if (value >= 4)
        {
            levelRankText.text = "Silver IV";
            lbCaseName.text = "";
        }       
        if (value >= 5)
        {
            levelRankText.text = "Silver Elite";
            lbCaseName.text = "";
        }
        if (value >= 6)
        {
            levelRankText.text = "Silver Elite Master";
            listCaseSpecial[1].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            listCaseSpecial[1].GetComponent<Button>().interactable = true;
            lbCaseName.text = "Container unlocked: M4A1-S CASE";
        }
        if (value >= 7)
        {
            levelRankText.text = "Gold Nova I";
            lbCaseName.text = "";
        }
        if (value >= 8)
        {
            levelRankText.text = "Gold Nova II";
            lbCaseName.text = "";
        }
        if (value >= 9)
        {
            levelRankText.text = "Gold Nova III";
            listCaseSpecial[2].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            listCaseSpecial[2].GetComponent<Button>().interactable = true;
            lbCaseName.text = "Container unlocked: SNIPER RIFLES";
        }
        if (value >= 10)
        {
            levelRankText.text = "Gold Nova Master";
            listCaseSpecial[3].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            listCaseSpecial[3].GetComponent<Button>().interactable = true;
            lbCaseName.text = "Container unlocked: SMG SPECIAL";
        }
        if (value >= 11)
        {
            levelRankText.text = "Master Guardian I";
            lbCaseName.text = "";
        }
        if (value >= 12)
        {
            levelRankText.text = "Master Guardian II";
            listCaseSpecial[4].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            listCaseSpecial[4].GetComponent<Button>().interactable = true;
            lbCaseName.text = "Container unlocked: AK-47 SPECIAL";
        }
        if (value >= 13)
        {
            levelRankText.text = "Master Guardian Elite";
            lbCaseName.text = "";
        }
        if (value >= 14)
        {
            levelRankText.text = "Distinguished Master Guardian";
            lbCaseName.text = "";
        }
        if (value >= 15)
        {
            levelRankText.text = "Legendary Eagle";
            lbCaseName.text = "";
        }
        if (value >= 16)
        {
            levelRankText.text = "Legendary Eagle Master";
            lbCaseName.text = "";
        }
        if (value >= 17)
        {
            levelRankText.text = "Supereme Master First Class";
            listCaseSpecial[5].GetComponent<Image>().color = new Color(1, 1, 1, 1);
            listCaseSpecial[5].GetComponent<Button>().interactable = true;
            lbCaseName.text = "Container unlocked: KINIVES SPECIAL";
        }
        if (value >= 18)
        {
            levelRankText.text = "The Global Elite";
            lbCaseName.text = "";
        }
        // Copied after the checks so the popup shows the same title as the profile label.
        levelRankPopup.text = levelRankText.text;
    }
    /// <summary>
    /// Chooses to show or hide the panel from isPopupAvata, not from the panel's own active state.
    /// </summary>
    public void OpenListAvata()
    {
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        if (isPopupAvata == false)
        {
            PopupListAvataBottom.SetActive(true);
            isPopupAvata = true;
        }
        else
        {
            PopupListAvataBottom.SetActive(false);
            isPopupAvata = false;
        }     
    }
    /// <summary>
    /// Closes the panel and clears the flag, so the next OpenListAvata call opens it.
    /// </summary>
    public void HidePopupListAvata()
    {
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
    }
    /// <summary>
    /// Each AvataN handler closes the picker, plays a click and stores N as the avatar index. The
    /// steps come in a different order in different handlers, but the end state is the same. In
    /// this class the sprite is reloaded only in Start and UpdateAvata.
    /// </summary>
    public void Avata1()
    {
        GameData.Instance.iavata = 1;
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        PopupListAvataBottom.SetActive(false);
    }
    public void Avata2()
    {
        isPopupAvata = false;
        PopupListAvataBottom.SetActive(false);
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 2;
    }
    public void Avata3()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 3;
    }
    public void Avata4()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 4;
    }
    public void Avata5()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 5;
    }
    public void Avata6()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 6;
    }
    public void Avata7()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 7;
    }
    public void Avata8()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 8;
    }
    public void Avata9()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 9;
    }
    public void Avata10()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 10;
    }
    public void Avata11()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 11;
    }
    public void Avata12()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 12;
    }
    public void Avata13()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 13;
    }
    public void Avata14()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 14;
    }
    public void Avata15()
    {
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 15;
    }
    public void Avata16()
    {
        // The highest choice is 16, so resources AVATA_1 through AVATA_16 must exist.
        PopupListAvataBottom.SetActive(false);
        isPopupAvata = false;
        MasterAudio.PlaySound("menu click", 1f, null, 0f);
        GameData.Instance.iavata = 16;
    }
}
