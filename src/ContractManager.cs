/*
 * Drives a trade-up contract screen. A Ct_ method loads the player's items of one rarity, and for
 * most tiers one stat-tracking flag, into _weaponListContract; it also records the tier in
 * idRarityCurrent and idIsstattrack. AddListSelect and CancelSelect move items between that list
 * and dataContractSelected, rebuilding the slot objects after each move, and the trade-up button
 * turns on when ten items are selected. TradeUpClick draws a catalogue weapon one rarity higher,
 * then ShowInfoWeapon and RandomPrice roll its quality, price and stat-tracking flag.
 * ConfirmButton deletes the ten inputs from the database and inserts the reward, while the
 * available list is paged nine slots at a time by moving a panel 450 units per page.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using SimpleSQL;
using DG.Tweening;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class ContractManager : MonoBehaviour
{
    //panel load caseinventory
    [SerializeField]
    private RectTransform panel;
    [SerializeField]
    private GameObject PanelInventory;
    [SerializeField]
    private GameObject PanelContent;

    //panel select weapon satisfy the condition
    public List<GameObject> slots = new List<GameObject>();
    [SerializeField]
    private GameObject SlotPanel;

    //panel contract
    public List<GameObject> slots2 = new List<GameObject>();
    [SerializeField]
    private GameObject SlotPanel2;

    //panelCase
    [SerializeField]
    private GameObject CaseSlot;
    [SerializeField]
    private GameObject CaseSlot2;
    [SerializeField]
    private GameObject CaseImage;
    [SerializeField]
    private GameObject CaseImageRarity;
    [SerializeField]
    private GameObject CaseImageNameTxt;
    [SerializeField]
    private GameObject CaseTxtPrice;
    /// <summary>
    /// Text prefab cloned into each slot to store that item's DataWeapon Id as text, the same Id
    /// that AddListSelect and CancelSelect search for.
    /// </summary>
    [SerializeField]
    private Text txtCaseId;
    //btn button
    [SerializeField]
    private Button Cancelbtn;
    [SerializeField]
    private Button TradeUpbtn;
    [SerializeField]
    private GameObject Nextbtn;
    [SerializeField]
    private GameObject Priviourbtn;
    //text
    [SerializeField]
    private GameObject notitext;
    [SerializeField]
    private GameObject notiContracttext;

    //list data
    //content
    public List<DataWeapon> _weaponListContract = new List<DataWeapon>();
    /// <summary>
    /// Items placed in the contract; ConfirmButton deletes every one of them from the DataWeapon
    /// table.
    /// </summary>
    public List<DataWeapon> dataContractSelected = new List<DataWeapon>();
    /// <summary>
    /// Holds the item found by the most recent Id search in AddListSelect or CancelSelect.
    /// </summary>
    private DataWeapon weaponSelected = new DataWeapon();
    /// <summary>
    /// Case names that TradeUp picks from at random.
    /// </summary>
    private List<string> listNameCaseSelected = new List<string>();
    /// <summary>
    /// Reward drawn by TradeUp or TradeUpClick and handed to ShowInfoWeapon.
    /// </summary>
    private Weapon weaponRandomed = new Weapon();
    private List<Weapon> weaponSelect = new List<Weapon>();
    private List<Weapon> ListWeaponByRarity = new List<Weapon>();
    /// <summary>
    /// Current page of the available list, counted from 1.
    /// </summary>
    private int ipage = 1;
    private int idNameCaseSelect;
    /// <summary>
    /// Rarity of the current tier, set by the Ct_ methods; the reward is drawn from rarity
    /// idRarityCurrent + 1.
    /// </summary>
    private int idRarityCurrent;
    /// <summary>
    /// Set to -1 by Ct_Industrial so RandomPrice rolls the stat-tracking flag; the other tiers set
    /// 0 or 1, which is copied straight to the reward.
    /// </summary>
    private int idIsstattrack;
    public List<Weapon> weaponsFetchByID = new List<Weapon>();
    private int ipageMax;

    //panel popup Info
    [SerializeField]
    private GameObject PopupInfoCase;
    [SerializeField]
    private Text txtInfo;
    [SerializeField]
    private Image imageWeapon;
    [SerializeField]
    private Image imageRarityTop;
    [SerializeField]
    private Image imageRarityBottom;
    [SerializeField]
    private Image imageCenter1;
    [SerializeField]
    private Image imageCenter2;
    private Weapon WeaponRarity;
    /// <summary>
    /// Set from weaponRandomed in ShowInfoWeapon; RandomPrice and ConfirmButton read this field.
    /// </summary>
    private Weapon WeaponShowSave;
    /// <summary>
    /// Slot numbers 1 to 10 of the reward's non-zero price fields, rebuilt on each RandomPrice
    /// call.
    /// </summary>
    private List<int> listPrice = new List<int>();
    /// <summary>
    /// Rolled price and quality label; both are shown in the popup and passed to SaveDataWeapon.
    /// </summary>
    private float priceCurrent;
    private string qualityName;
    private int istattrack;
    [SerializeField]
    private GameObject StattrackObj;

    //others
    private SimpleSQLManager dbManager;
    /// <summary>
    /// World-space y of SlotPanel taken in Start, restored by LoadWeaponByContract.
    /// </summary>
    private float PanelPos;

    //Ins
    private static ContractManager _instance;
    /// <summary>
    /// Logs when read before Awake has assigned the instance, but still returns null in that case.
    /// </summary>
    public static ContractManager Instance
    {
        get
        {
            if(_instance == null)
            {
                Debug.Log("Null");
            }
            return _instance;
        }
    }
    /// <summary>
    /// The first instance to wake claims the static field; any later one destroys its whole
    /// GameObject, so only the first manager is reachable through Instance.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
        else
        {
            Destroy(this.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Every database call below goes through dbManager, so Start must run before any Ct_
        // method, TradeUpClick or ConfirmButton.
        dbManager = GameObject.Find("DB Manager").GetComponent<SimpleSQLManager>();

        PanelPos = SlotPanel.transform.position.y;
    }
    /// <summary>
    /// Rebuilds every available-item slot from _weaponListContract. Old slot objects are destroyed
    /// first, and then each item gets a slot with image, rarity bar, name, price and Id children,
    /// all set to unit scale after parenting.
    /// </summary>
    public void LoadWeaponByContract()
    {
        PanelInventory.SetActive(false);
        PanelContent.SetActive(true);
        // The list is reset to the height captured in Start and the page to 1, so a reload always
        // starts at the first page.
        SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x, PanelPos);
        ipage = 1;
        for (int i = 0; i < slots.Count; i++) //kho
        {
            Destroy(slots[i]);
        }
        slots.Clear();
        if (_weaponListContract.Count > 0)
        {
            // Provisional page count, recomputed by CheckPage on the next line; CheckPage gives 3
            // for 20 items (20 % 9 = 2, so 20 / 9 + 1) and 2 for 18.
            ipageMax = _weaponListContract.Count / 9 + 1;
            CheckPage();
            notitext.SetActive(false);
            for (int i = 0; i < _weaponListContract.Count; i++) //kho
            {
                slots.Add(Instantiate(CaseSlot));
                slots[i].transform.SetParent(SlotPanel.transform);
                slots[i].transform.localScale = new Vector3(1f, 1f, 1f);

                //image case
                GameObject CaseImageWeapon;
                CaseImageWeapon = Instantiate(CaseImage);
                CaseImageWeapon.transform.SetParent(slots[i].transform); //hình vuông background
                CaseImageWeapon.transform.localScale = new Vector3(1f, 1f, 1f);
                // The ten names listed here are loaded from a folder per weapon name with the skin
                // as the file; every other item loads from one folder with files named skin, then
                // a space, then weapon.
                if (_weaponListContract[i].WeaponName == "Karambit" || _weaponListContract[i].WeaponName == "Bayonet" || _weaponListContract[i].WeaponName == "Bowie"
                   || _weaponListContract[i].WeaponName == "Butterfly" || _weaponListContract[i].WeaponName == "Falchion" || _weaponListContract[i].WeaponName == "Flip"
                   || _weaponListContract[i].WeaponName == "Gut" || _weaponListContract[i].WeaponName == "Huntsman" || _weaponListContract[i].WeaponName == "M9 Bayonet"
                   || _weaponListContract[i].WeaponName == "Shadow Daggers")
                {
                    CaseImageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Knives_3" + "/" + _weaponListContract[i].WeaponName + "/" + _weaponListContract[i].SkinName);
                }
                else
                {
                    CaseImageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon" + "/" + _weaponListContract[i].SkinName + " " + _weaponListContract[i].WeaponName);
                }
                CaseImageWeapon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 20f);

                //image Rarity
                GameObject CaseImageWeaponRarity;
                CaseImageWeaponRarity = Instantiate(CaseImageRarity); //hình vuông background theo cấp bậc
                CaseImageWeaponRarity.transform.SetParent(slots[i].transform);
                CaseImageWeaponRarity.transform.localScale = new Vector3(1f, 1f, 1f);

                // Colouring goes through InventoryManager's singleton, so that manager must exist
                // whenever slots are built.
                InventoryManager.Instance.SwichColor(CaseImageWeaponRarity, _weaponListContract[i].Rarity);

                CaseImageWeaponRarity.GetComponent<RectTransform>().anchoredPosition = new Vector2(9.536743e-06f, -47f);//hình vuông background theo cấp bậc
                CaseImageWeaponRarity.GetComponent<RectTransform>().sizeDelta = new Vector2(156, 40f);

                //image NameText
                GameObject CaseImageWeaponNameTxt;
                CaseImageWeaponNameTxt = Instantiate(CaseImageNameTxt); //text hiển thị tên vk
                CaseImageWeaponNameTxt.transform.SetParent(slots[i].transform);
                CaseImageWeaponNameTxt.transform.localScale = new Vector3(1f, 1f, 1f);
                // Only a value of exactly 1 adds the stat-tracking prefix; any other value shows
                // the plain name.
                if (_weaponListContract[i].Isstattrack == 1)
                {
                    CaseImageWeaponNameTxt.GetComponent<Text>().text = "StatTrak  " + _weaponListContract[i].WeaponName + "\n" + _weaponListContract[i].SkinName; ;
                }
                else
                {
                    CaseImageWeaponNameTxt.GetComponent<Text>().text = "" + _weaponListContract[i].WeaponName + "\n" + _weaponListContract[i].SkinName; ;
                }
                CaseImageWeaponNameTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(9.536743e-06f, -50f);

                GameObject CaseImageTxtPrice;
                CaseImageTxtPrice = Instantiate(CaseTxtPrice);
                CaseImageTxtPrice.transform.SetParent(slots[i].transform);
                CaseImageTxtPrice.transform.localScale = new Vector3(1f, 1f, 1f);
                CaseImageTxtPrice.GetComponent<Text>().text = "" + _weaponListContract[i].Price + "$";
                CaseImageTxtPrice.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.2f, -3.5f);

                Text _txtCaseId;
                _txtCaseId = Instantiate(txtCaseId);
                _txtCaseId.transform.SetParent(slots[i].transform);
                _txtCaseId.text = "" + _weaponListContract[i].Id;

                // Played once per slot, so a list of n items triggers n plays in the same frame.
                MasterAudio.PlaySound("item_passed");
            }
        }
        else
        {
            // Empty list: the notice is shown and both paging buttons are hidden directly, without
            // going through CheckPage.
            notitext.SetActive(true);
            Nextbtn.SetActive(false);
            Priviourbtn.SetActive(false);
        }
    }
    /// <summary>
    /// Rebuilds the contract slots from dataContractSelected in the same way as
    /// LoadWeaponByContract, but with the CaseSlot2 prefab, a narrower rarity bar and no price
    /// text. It also shows the empty-contract notice only when nothing is selected.
    /// </summary>
    public void AddContract()
    {
        for (int i = 0; i < slots2.Count; i++) //add contract
        {
            Destroy(slots2[i]);
        }
        slots2.Clear();
        if (dataContractSelected.Count > 0)
        {
            notiContracttext.SetActive(false);
        }
        else
        {
            notiContracttext.SetActive(true);
        }
        for (int i = 0; i < dataContractSelected.Count; i++)
        {
            MasterAudio.PlaySound("item_passed");
            slots2.Add(Instantiate(CaseSlot2));
            slots2[i].transform.SetParent(SlotPanel2.transform);
            slots2[i].transform.localScale = new Vector3(1f, 1f, 1f);

            //image case
            GameObject CaseImageWeapon;
            CaseImageWeapon = Instantiate(CaseImage);
            CaseImageWeapon.transform.SetParent(slots2[i].transform); //hình vuông background
            CaseImageWeapon.transform.localScale = new Vector3(1f, 1f, 1f);

            if (dataContractSelected[i].WeaponName == "Karambit" || dataContractSelected[i].WeaponName == "Bayonet" || dataContractSelected[i].WeaponName == "Bowie"
                   || dataContractSelected[i].WeaponName == "Butterfly" || dataContractSelected[i].WeaponName == "Falchion" || dataContractSelected[i].WeaponName == "Flip"
                   || dataContractSelected[i].WeaponName == "Gut" || dataContractSelected[i].WeaponName == "Huntsman" || dataContractSelected[i].WeaponName == "M9 Bayonet"
                   || dataContractSelected[i].WeaponName == "Shadow Daggers")
            {
                CaseImageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Knives_3" + "/" + dataContractSelected[i].WeaponName + "/" + dataContractSelected[i].SkinName);
            }
            else
            {
                CaseImageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon" + "/" + dataContractSelected[i].SkinName + " " + dataContractSelected[i].WeaponName);
            }

            CaseImageWeapon.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 20f);
            //image Rarity
            GameObject CaseImageWeaponRarity;
            CaseImageWeaponRarity = Instantiate(CaseImageRarity); //hình vuông background theo cấp bậc
            CaseImageWeaponRarity.transform.SetParent(slots2[i].transform);
            CaseImageWeaponRarity.transform.localScale = new Vector3(1f, 1f, 1f);

            InventoryManager.Instance.SwichColor(CaseImageWeaponRarity, dataContractSelected[i].Rarity);

            CaseImageWeaponRarity.GetComponent<RectTransform>().anchoredPosition = new Vector2(9.536743e-06f, -40f);//hình vuông background theo cấp bậc
            CaseImageWeaponRarity.GetComponent<RectTransform>().sizeDelta = new Vector2(120, 40f);

            //image NameText
            GameObject CaseImageWeaponNameTxt;
            CaseImageWeaponNameTxt = Instantiate(CaseImageNameTxt); //text hiển thị tên vk
            CaseImageWeaponNameTxt.transform.SetParent(slots2[i].transform);
            CaseImageWeaponNameTxt.transform.localScale = new Vector3(1f, 1f, 1f);

            if (dataContractSelected[i].Isstattrack == 1)
            {
                CaseImageWeaponNameTxt.GetComponent<Text>().text = "StatTrak  " + dataContractSelected[i].WeaponName + "\n" + dataContractSelected[i].SkinName; ;
            }
            else
            {
                CaseImageWeaponNameTxt.GetComponent<Text>().text = "" + dataContractSelected[i].WeaponName + "\n" + dataContractSelected[i].SkinName; ;
            }

            CaseImageWeaponNameTxt.GetComponent<RectTransform>().anchoredPosition = new Vector2(20f, -40f);

            Text _txtCaseId;
            _txtCaseId = Instantiate(txtCaseId);
            _txtCaseId.transform.SetParent(slots2[i].transform);
            _txtCaseId.text = "" + dataContractSelected[i].Id;
        }
        // Cancel is enabled on every call, whatever the number of selected items.
        Cancelbtn.GetComponent<Button>().interactable = true;
        Cancelbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
    }
    /// <summary>
    /// Moves the item with the given DataWeapon Id from the available list into the contract.
    /// </summary>
    public void AddListSelect(int id)
    {
        //remove from content > add to weaponslectContract
        foreach (DataWeapon d in _weaponListContract)
        {
            if (d.Id == id)
            {
                weaponSelected = d;
            }
        }
        // Remove followed by Add keeps the item in only one of the two lists at a time.
        _weaponListContract.Remove(weaponSelected);
        dataContractSelected.Add(weaponSelected);
        // Only the notice and paging buttons are updated for the available side; this method
        // redraws the contract side through AddContract and does not call LoadWeaponByContract.
        if (_weaponListContract.Count == 0)
        {
            notitext.SetActive(true);
            Nextbtn.SetActive(false);
            Priviourbtn.SetActive(false);
        }
        // An equality test, so the button turns on at the moment the tenth item arrives.
        if (dataContractSelected.Count == 10)
        {
            TradeUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            TradeUpbtn.GetComponent<Button>().interactable = true;
        }
        AddContract();
    }
    /// <summary>
    /// Reverse of AddListSelect: puts the item back at the end of the available list, rebuilds
    /// those slots and then scrolls to the last page, where the returned item now sits.
    /// </summary>
    public void CancelSelect(int id)
    {
        //remove from weaponslectContract > add to weaponslectContent
        foreach (DataWeapon d in dataContractSelected)
        {
            if (d.Id == id)
            {
                weaponSelected = d;
            }
        }
        _weaponListContract.Add(weaponSelected);
        dataContractSelected.Remove(weaponSelected);
        LoadWeaponByContract();
        // Falling below ten turns the trade-up button off again, matching the check in
        // AddListSelect.
        if (dataContractSelected.Count < 10)
        {
            TradeUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
            TradeUpbtn.GetComponent<Button>().interactable = false;
        }
        // Page count rounding up: 19 items give 19 / 9 + 1 = 3, and 18 items give exactly 2.
        if (_weaponListContract.Count % 9 != 0)
        {
            ipageMax = (_weaponListContract.Count / 9) + 1;
        }
        else
        {
            ipageMax = (_weaponListContract.Count / 9);
        }
        // ipage is still 1 here because LoadWeaponByContract reset it, so with 3 pages the target
        // is 450 * 2 = 900 above the current y. Mathf.Lerp clamps t to 1, and deltaTime * 1000 is
        // at least 1 for any frame of 1 ms or longer, so the panel jumps the full distance.
        float valuePos = Mathf.Lerp(panel.anchoredPosition.y, panel.anchoredPosition.y + 450 * (ipageMax - ipage), Time.deltaTime * 1000f);
        Vector2 posPanel = new Vector2(panel.anchoredPosition.x, valuePos);
        panel.anchoredPosition = posPanel;

        // ipage is then set to the last page so it matches the scrolled position before CheckPage
        // sets the buttons.
        if (_weaponListContract.Count % 9 != 0)
        {
            ipage = _weaponListContract.Count / 9 + 1;
        }
        else
        {
            ipage = (_weaponListContract.Count / 9);
        }

        CheckPage();
    }
    /// <summary>
    /// Clears the contract and its slots, disables both buttons and returns to the inventory panel.
    /// _weaponListContract is left as it is, and the next Ct_ call replaces it.
    /// </summary>
    public void CancelContract()
    {
        for (int i = 0; i < slots2.Count; i++) //contract
        {
            Destroy(slots2[i]);
        }
        slots2.Clear();
        dataContractSelected.Clear();
        ipage = 1;
        Cancelbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        Cancelbtn.GetComponent<Button>().interactable = false;
        TradeUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        TradeUpbtn.GetComponent<Button>().interactable = false;
        PanelInventory.SetActive(true);
        PanelContent.SetActive(false);
        notiContracttext.SetActive(true);
    }
    /// <summary>
    /// Shows Next only while pages remain after ipage, and Previour only beyond page 1.
    /// </summary>
    public void CheckPage()
    {
        if (_weaponListContract.Count % 9 != 0)
        {
            ipageMax = (_weaponListContract.Count / 9) + 1;
        }
        else
        {
            ipageMax = (_weaponListContract.Count / 9);
        }
        // If ipage exceeds ipageMax (for example 1 against 0 for an empty list), neither branch
        // runs and Next keeps its previous visibility.
        if (ipage == ipageMax)
        {
            Nextbtn.SetActive(false);
        }
        else if (ipage < ipageMax)
        {
            Nextbtn.SetActive(true);
        }
        if (ipage > 1)
        {
            Priviourbtn.SetActive(true);
        }
        else if (ipage <= 1)
        {
            Priviourbtn.SetActive(false);
        }
    }
    /// <summary>
    /// Draws a reward through a case: it picks a random case name, maps it to an id with
    /// SwictNameCase, fetches that case's weapons and keeps those one rarity above the tier. Unlike
    /// TradeUpClick, it does not open the popup.
    /// </summary>
    public void TradeUp()
    {
        // Integer Random.Range excludes the upper bound, so the index stays valid only if
        // listNameCaseSelected holds at least one name.
        int randomRange = Random.Range(0, listNameCaseSelected.Count);
        SwictNameCase(listNameCaseSelected[randomRange]);
        weaponSelect = AppDataManager.Instance.FetchWeaponByID(idNameCaseSelect);
        ListWeaponByRarity.Clear();
        foreach (Weapon w in weaponSelect)
        {
            if (w.Rarity == idRarityCurrent + 1)
            {
                ListWeaponByRarity.Add(w);
            }
        }
        // Needs at least one weapon of the next rarity in the chosen case.
        weaponRandomed = ListWeaponByRarity[Random.Range(0, ListWeaponByRarity.Count)];
        GameData.Instance.exp += 50f;
    }
    /// <summary>
    /// Draws the reward from the whole Weapon table at rarity idRarityCurrent + 1 (after
    /// Ct_Restricted, 3 + 1 = 4), then opens the popup and grants 50 exp.
    /// </summary>
    public void TradeUpClick()
    {
        string selectActiveQuery = "select * ";
        selectActiveQuery += "FROM Weapon ";
        selectActiveQuery = selectActiveQuery + "where rarity = " + (idRarityCurrent + 1);
        weaponSelect = dbManager.Query<Weapon>(selectActiveQuery);

        // The Weapon table must hold at least one row of that rarity for the index to be valid.
        weaponRandomed = weaponSelect[Random.Range(0, weaponSelect.Count)];
        ShowInfoWeapon();
        GameData.Instance.exp += 50f;
    }
    /// <summary>
    /// Opens the reward popup. WeaponShowSave is assigned before RandomPrice because RandomPrice
    /// reads that weapon's price fields.
    /// </summary>
    public void ShowInfoWeapon()
    {
        PopupInfoCase.SetActive(true);
        CasesManager.Instance.SwichColor(imageCenter1, weaponRandomed.Rarity);
        CasesManager.Instance.SwichColor(imageCenter2, weaponRandomed.Rarity);
        WeaponShowSave = weaponRandomed;

        RandomPrice();

        // The popup image always uses the single-folder path form; there is no separate branch for
        // the knife names here.
        imageWeapon.transform.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon" + "/" + WeaponShowSave.SkinName + " " + WeaponShowSave.WeaponName);
        txtInfo.transform.GetComponent<Text>().text = "" + qualityName + " - " + priceCurrent + "$\n" + WeaponShowSave.WeaponName + " | " + WeaponShowSave.SkinName;
        CasesManager.Instance.SwichColor(imageRarityTop, WeaponShowSave.Rarity);
        CasesManager.Instance.SwichColor(imageRarityBottom, WeaponShowSave.Rarity);
        // Each tween turns 20 degrees in 0.4 s, and Incremental looping adds another 20 degrees on
        // every cycle, so the two rings spin in opposite directions without end until
        // ConfirmButton kills them.
        imageCenter1.transform.DOLocalRotate(new Vector3(0, 0, 20), .4f).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        imageCenter2.transform.DOLocalRotate(new Vector3(0, 0, -20), .4f).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
    }
    /// <summary>
    /// Adds each selected item's Price to iCoinwasted and deletes its DataWeapon row by Id, passing
    /// the Id as a bound parameter.
    /// </summary>
    private void DeleteListSelected()
    {
        foreach (DataWeapon i in dataContractSelected)
        {
            GameData.Instance.iCoinwasted += i.Price;
            dbManager.Execute("DELETE FROM DataWeapon WHERE Id = ?", i.Id);
        }
    }
    /// <summary>
    /// The inputs are deleted before the reward row is inserted; after that the popup, contract
    /// slots, selection and trade-up button are reset.
    /// </summary>
    public void ConfirmButton()
    {
        DeleteListSelected();

        SaveDataWeapon(WeaponShowSave.Id, priceCurrent, qualityName, istattrack);

        PopupInfoCase.SetActive(false);
        for (int i = 0; i < slots2.Count; i++) //contract
        {
            Destroy(slots2[i]);
        }
        slots2.Clear();

        TradeUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        TradeUpbtn.GetComponent<Button>().interactable = false;

        dataContractSelected.Clear();
        // The angles are set back to zero so the next popup starts level, and Kill on each
        // transform stops the endless loops started in ShowInfoWeapon.
        imageCenter1.transform.localEulerAngles = Vector3.zero;
        imageCenter2.transform.localEulerAngles = Vector3.zero;
        DOTween.Kill(imageCenter1.transform);
        DOTween.Kill(imageCenter2.transform);
    }

    /// <summary>
    /// Builds a complete DataWeapon object from the given values and inserts it through
    /// dbManager.Insert.
    /// </summary>
    private void SaveDataWeaponStats(string skinName, string weaponName, int weaponRarity, int weaponType, float weaponPrice, string qualityName, int iStattrack, string nameCase) //khi binh thuong 
    {
        DataWeapon data = new DataWeapon
        {
            SkinName = skinName,
            WeaponName = weaponName,
            Rarity = weaponRarity,
            Type = weaponType,
            Price = weaponPrice,
            QualityName = qualityName,
            Isstattrack = iStattrack
        };
        dbManager.Insert(data);
    }
    /// <summary>
    /// Stores only the catalogue weapon's Id plus the rolled price, quality and flag; the Ct_
    /// queries rebuild full items by joining DataWeapon.WeaponId to Weapon.Id. The price is also
    /// added to iCoin.
    /// </summary>
    private void SaveDataWeapon(int _weaponId, float _price, string _qualityName, int _isStattrack) // khi contract
    {
        string insertActiveQuery = "insert into dataweapon (weaponId, price, qualityname, isstattrack) values (?, ?, ?, ?)";
        dbManager.Execute(insertActiveQuery, _weaponId, _price, _qualityName, _isStattrack);
        GameData.Instance.iCoin += _price;
    }
    /// <summary>
    /// Picks evenly among the reward's non-zero price slots rather than weighting them: with
    /// Price1, Price6 and Price7 set, listPrice is [1, 6, 7] and each slot has a one-in-three
    /// chance.
    /// </summary>
    private void RandomPrice()
    {
        listPrice.Clear();
        if (WeaponShowSave.Price1 != 0)
        {
            listPrice.Add(1);
        }
        if (WeaponShowSave.Price2 != 0)
        {
            listPrice.Add(2);
        }
        if (WeaponShowSave.Price3 != 0)
        {
            listPrice.Add(3);
        }
        if (WeaponShowSave.Price4 != 0)
        {
            listPrice.Add(4);
        }
        if (WeaponShowSave.Price5 != 0)
        {
            listPrice.Add(5);
        }
        if (WeaponShowSave.Price6 != 0)
        {
            listPrice.Add(6);
        }
        if (WeaponShowSave.Price7 != 0)
        {
            listPrice.Add(7);
        }
        if (WeaponShowSave.Price8 != 0)
        {
            listPrice.Add(8);
        }
        if (WeaponShowSave.Price9 != 0)
        {
            listPrice.Add(9);
        }
        if (WeaponShowSave.Price10 != 0)
        {
            listPrice.Add(10);
        }
        // At least one price field must be non-zero, because listPrice is indexed directly.
        int price = Random.Range(0, listPrice.Count);
        // The price and the quality label always come from the same slot number, with slots 1 to 5
        // and 6 to 10 holding two parallel sets of five labels.
        switch(listPrice[price])
        {
            case 1:
                priceCurrent = WeaponShowSave.Price1;
                qualityName = "StatTrak Factory New";
                break;
            case 2:
                priceCurrent = WeaponShowSave.Price2;
                qualityName = "StatTrak Minimal Wear" ;
                break;
            case 3:
                priceCurrent = WeaponShowSave.Price3;
                qualityName = "StatTrak Field Tested";
                break;
            case 4:
                priceCurrent = WeaponShowSave.Price4;
                qualityName = "StatTrak Well Worm";
                break;
            case 5:
                priceCurrent = WeaponShowSave.Price5;
                qualityName = "StatTrak Battle Scarred";
                break;
            case 6:
                priceCurrent = WeaponShowSave.Price6;
                qualityName = "Factory New";
                break;
            case 7:
                priceCurrent = WeaponShowSave.Price7;
                qualityName = "Minimal Wear";
                break;
            case 8:
                priceCurrent = WeaponShowSave.Price8;
                qualityName = "Field Tested";
                break;
            case 9:
                priceCurrent = WeaponShowSave.Price9;
                qualityName = "Well Worm";
                break;
            case 10:
                priceCurrent = WeaponShowSave.Price10;
                qualityName = "Battle Scarred";
                break;
        }

        // Only the Industrial tier sets -1. Random.Range(0, 100) yields 0 to 99 and the <= 5 test
        // passes for 0 through 5, so 6 of the 100 values give a stat-tracking reward.
        if (idIsstattrack == -1)
        {
            int stat = Random.Range(0, 100);
            if (stat <= 5)
            {
                istattrack = 1;
            }
            else
            {
                istattrack = 0;
            }
        }
        else
        {
            // Tiers with a fixed flag pass it straight through, so stat-tracking inputs always
            // give a stat-tracking reward.
            istattrack = idIsstattrack;
        }
        if (istattrack == 1)
        {
            StattrackObj.SetActive(true);
        }
        else
        {
            StattrackObj.SetActive(false);
        }
    }
    /// <summary>
    /// Steps back one page by lowering the panel 450 units; as in CancelSelect, t = deltaTime *
    /// 1000 clamps to 1 at normal frame times, so the move is immediate.
    /// </summary>
    public void Previour()
    {
        ipage--;
        float valuePos = Mathf.Lerp(panel.anchoredPosition.y, panel.anchoredPosition.y - 450, Time.deltaTime * 1000f);
        Vector2 posPanel = new Vector2(panel.anchoredPosition.x, valuePos);
        panel.anchoredPosition = posPanel;
        CheckPage();
    }
    /// <summary>
    /// Steps forward one page by raising the panel 450 units, then lets CheckPage update the
    /// buttons.
    /// </summary>
    public void Next()
    {
        ipage++;
        float valuePos = Mathf.Lerp(panel.anchoredPosition.y, panel.anchoredPosition.y + 450, Time.deltaTime * 1000f);
        Vector2 posPanel = new Vector2(panel.anchoredPosition.x, valuePos);
        panel.anchoredPosition = posPanel;
        CheckPage();
    }
    /// <summary>
    /// Maps a case name to the numeric id 1 to 34 used by FetchWeaponByID; a name with no match
    /// leaves idNameCaseSelect at its previous value.
    /// </summary>
    private void SwictNameCase(string NamecaseSelect)
    {
        switch (NamecaseSelect)
        {
            case "Chroma 2 Case":
                idNameCaseSelect = 1;
                break;
            case "Chroma 3 Case":
                idNameCaseSelect = 2;
                break;
            case "Chroma Case":
                idNameCaseSelect = 3;
                break;
            case "CSGO Weapon Case":
                idNameCaseSelect = 4;
                break;
            case "CSGO Weapon Case 2":
                idNameCaseSelect = 5;
                break;
            case "CSGO Weapon Case 3":
                idNameCaseSelect = 6;
                break;
            case "eSports 2013 Case":
                idNameCaseSelect = 7;
                break;
            case "eSports 2013 Winter Case":
                idNameCaseSelect = 8;
                break;
            case "eSports 2014 Summer Case":
                idNameCaseSelect = 9;
                break;
            case "Falchion Case":
                idNameCaseSelect = 10;
                break;
            case "Huntsman (old) Collection":
                idNameCaseSelect = 11;
                break;
            case "Huntsman Weapon Case":
                idNameCaseSelect = 12;
                break;
            case "Operation Bravo Case":
                idNameCaseSelect = 13;
                break;
            case "Operation Breakout Weapon Case":
                idNameCaseSelect = 14;
                break;
            case "Operation Phoenix Weapon Case":
                idNameCaseSelect = 15;
                break;
            case "Operation Vanguard Weapon Case":
                idNameCaseSelect = 16;
                break;
            case "Operation Wildfire Case":
                idNameCaseSelect = 17;
                break;
            case "Revolver Case":
                idNameCaseSelect = 18;
                break;
            case "Shadow Case":
                idNameCaseSelect = 19;
                break;
            case "Winter Offensive Weapon Case":
                idNameCaseSelect = 20;
                break;
            case "Cache Souvenir Package":
                idNameCaseSelect = 21;
                break;
            case "Cobblestone Souvenir Package":
                idNameCaseSelect = 22;
                break;
            case "Inferno Souvenir Package":
                idNameCaseSelect = 23;
                break;
            case "Mirage Souvenir Package":
                idNameCaseSelect = 24;
                break;
            case "Nuke Souvenir Package":
                idNameCaseSelect = 25;
                break;
            case "Overpass Souvenir Package":
                idNameCaseSelect = 26;
                break;
            case "Pistol special case":
                idNameCaseSelect = 27;
                break;
            case "SMG special case":
                idNameCaseSelect = 28;
                break;
            case "rifles special case":
                idNameCaseSelect = 29;
                break;
            case "sniper rifles special case":
                idNameCaseSelect = 30;
                break;
            case "Dust II Souvenir Package":
                idNameCaseSelect = 31;
                break;
            case "knives special case":
                idNameCaseSelect = 32;
                break;
            case "Gamma 2 case":
                idNameCaseSelect = 33;
                break;
            case "Gamma case":
                idNameCaseSelect = 34;
                break;
        }
    }

    /// <summary>
    /// Each Ct_ method runs the same join of owned DataWeapon rows to their Weapon catalogue rows,
    /// filtered by rarity; this tier is the only one without an Isstattrack filter.
    /// </summary>
    public void Ct_Industrial()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 1";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        // The list is replaced and rebuilt before idRarityCurrent and idIsstattrack change; only
        // TradeUp, TradeUpClick and RandomPrice read those two fields.
        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 1;
        // -1 leaves the stat-tracking decision to the random roll in RandomPrice.
        idIsstattrack = -1;
    }
    /// <summary>
    /// Rarity 2 items without stat tracking; the _St variant differs only in the flag filter and in
    /// setting idIsstattrack to 1.
    /// </summary>
    public void Ct_MilSpec()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 2 and d.isstattrack = 0";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 2;
        idIsstattrack = 0;

    }
    /// <summary>
    /// Stat-tracking rarity 2 inputs, so the reward is saved with istattrack 1.
    /// </summary>
    public void Ct_MilSpec_St()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 2 and d.isstattrack = 1";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 2;
        idIsstattrack = 1;
    }
    /// <summary>
    /// Rarity 3 items without stat tracking; rewards are drawn from rarity 4.
    /// </summary>
    public void Ct_Restricted()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 3 and d.isstattrack = 0";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 3;
        idIsstattrack = 0;
    }
    /// <summary>
    /// Stat-tracking rarity 3 items; rewards are drawn from rarity 4 and keep the flag.
    /// </summary>
    public void Ct_Restricted_St()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 3 and d.isstattrack = 1";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 3;
        idIsstattrack = 1;
    }
    /// <summary>
    /// Rarity 4 items without stat tracking; rewards are drawn from rarity 5.
    /// </summary>
    public void Ct_Classifield()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 4 and d.isstattrack = 0";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 4;
        idIsstattrack = 0;
    }
    /// <summary>
    /// Stat-tracking rarity 4 items; rewards are drawn from rarity 5 and keep the flag.
    /// </summary>
    public void Ct_Classifield_St()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 4 and d.isstattrack = 1";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 4;
        idIsstattrack = 1;
    }
    /// <summary>
    /// Rarity 5 items without stat tracking; TradeUpClick then queries rarity 6.
    /// </summary>
    public void Ct_Convert()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 5 and d.isstattrack = 0";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 5;
        idIsstattrack = 0;
    }
    /// <summary>
    /// Stat-tracking rarity 5 items; TradeUpClick then queries rarity 6 and the reward keeps the
    /// flag.
    /// </summary>
    public void Ct_Convert_St()
    {
        string selectActiveQuery = "select ";
        selectActiveQuery += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        selectActiveQuery += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        selectActiveQuery += "where w.rarity = 5 and d.isstattrack = 1";
        _weaponListContract = dbManager.Query<DataWeapon>(selectActiveQuery);

        LoadWeaponByContract();
        AddContract();
        idRarityCurrent = 5;
        idIsstattrack = 1;
    }
}
