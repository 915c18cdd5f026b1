/*
 * Runs a jackpot screen: the player picks owned weapons from a paged list of nine per page, and
 * the game then fills the pot to 50 rows with randomly drawn weapons whose prices fall in the band
 * of the current mode. LoadWeapon reads the owned records from the database; AddListSelect and
 * CancelSelect move records between _weaponList and dataJackPotSelected while keeping SumPrice and
 * both slot grids in step. UpdateWeaponJackPot copies the picks into the pot list and sets
 * TotalPrice equal to SumPrice. Auto sets isJackPot, after which Update schedules WaitRun and
 * WaitTimejacPot, and each pass appends one drawn row and lowers the player's share
 * SumPrice/TotalPrice. At 50 rows the draw stops and ScrollJackPot takes over; DeleteWeaponJackPot
 * and InsertWeaponJackpot write the picked and drawn records to the DataWeapon table.
 */
using DarkTonic.MasterAudio;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class JackpotManager : MonoBehaviour
{
    Vector3 panelPos;

    [SerializeField]
    GameObject PopupJackpot1, PopupJackpot2;

    [SerializeField]
    RectTransform PanelScrollview;
    /// <summary>
    /// Number of nine-slot pages the owned list needs. CheckPage and CancelSelect recompute it as
    /// the ceiling of _weaponList.Count / 9.
    /// </summary>
    int ipageMax = 0;

    [SerializeField]
    GameObject CaseSlot, CaseSlot2, SlotPanel, SlotPanel2, CaseImage, CaseImageRarity, CaseImageNameTxt, CaseTxtPrice, TxtPriceSelected;

    [SerializeField]
    Text txtCaseId;

    [SerializeField]
    GameObject btNext, btPreviour;
    [SerializeField]
    RectTransform panel;
    [SerializeField]
    RectTransform panelLineWeapon;

    /// <summary>
    /// Slot objects for the owned list under SlotPanel. LoadWeapon destroys and clears them before
    /// rebuilding.
    /// </summary>
    List<GameObject> slots = new List<GameObject>();
    /// <summary>
    /// Slot objects for the picked weapons under SlotPanel2, one per AddContract call.
    /// </summary>
    public List<GameObject> slots2 = new List<GameObject>();
    /// <summary>
    /// Rows of the pot list. Player picks come first, then drawn weapons; the draw stops once this
    /// holds 50 rows.
    /// </summary>
    public List<GameObject> slotsJackPot = new List<GameObject>();

    [SerializeField]
    Button AddUpbtn;

    [SerializeField]
    GameObject notiContracttext;

    [SerializeField]
    Button Cancelbtn;

    [SerializeField]
    GameObject CaseSlotJackPot, SlotPanelJackPot, CaseImgRarityJackPot, NameJackPot, PriceJackPot;

    [SerializeField]
    Text txtSumPriceChange, txtTotalPriceChange;
    /// <summary>
    /// SumPrice is the value the player put in; TotalPrice is the whole pot. Their ratio drives
    /// iPercent.
    /// </summary>
    public float SumPrice = 0f, TotalPrice = 0f;

    [SerializeField]
    Text txtPercent, txtWeapon_Sum;

    [SerializeField]
    GameObject txtSumPrice;

    [SerializeField]
    Text txtMode;

    [SerializeField]
    Button btStartJackPot;

    [SerializeField]
    GameObject TitStart, TitStartingJackPot;

    /// <summary>
    /// Player's share of the pot as a whole percent, truncated by an int cast.
    /// </summary>
    public int iPercent = 100;

    private int _iMode = 0;
    /// <summary>
    /// Mode index used by StartJackPotbtn to choose a price band and by ButtonChangeMode to index
    /// listMode. Any value above 3 wraps to 0, so repeated increments cycle 0, 1, 2, 3, 0.
    /// </summary>
    public int iMode
    {
        get
        {
            // The getter also wraps, in case _iMode was set above 3 without passing through the
            // setter.
            if (_iMode > 3)
            {
                _iMode = 0;
            }
            return _iMode;
        }
        set
        {
            if (value > 3)
            {
                value = 0;
            }
            _iMode = value;
        }
    }
    /// <summary>
    /// Price, quality label and stattrack flag of the latest draw. ChooseWeaponJackpot writes them
    /// and AddWeaponAutoJackPot reads them right after.
    /// </summary>
    float priceCurrent;
    string qualityName;
    int istattrack;
    /// <summary>
    /// Numbers 1 to 10 of the Price fields of weaponRandomed that fit the current band.
    /// ChooseWeaponJackpot rebuilds it on every draw.
    /// </summary>
    List<int> listPrice = new List<int>();

    List<string> listMode = new List<string>() { "Easy", "Medium", "Hard", "Hardest" };

    /// <summary>
    /// isJackPot keeps the automatic draw running in Update. isDelay blocks a second WaitRun while
    /// one is still waiting.
    /// </summary>
    public bool isJackPot = false;
    bool isDelay = false;

    /// <summary>
    /// Owned weapons the player has put into the pot. Each one is removed from _weaponList while it
    /// is listed here.
    /// </summary>
    public List<DataWeapon> dataJackPotSelected = new List<DataWeapon>();
    DataWeapon weaponSelected = new DataWeapon();

    [SerializeField]
    ScrollRect ScrollViewJackPot;
    public SimpleSQL.SimpleSQLManager dbManager;
    private List<DataWeapon> _weaponList;

    #region singleton

    private static JackpotManager _instance;
    /// <summary>
    /// Returns the first instance created and logs "Null" when none has woken yet.
    /// </summary>
    public static JackpotManager Instance
    {
        get
        {
            if (_instance == null)
                Debug.Log("Null");
            return _instance;
        }
    }

    /// <summary>
    /// The first JackpotManager to wake becomes the shared instance; any later one destroys its own
    /// GameObject.
    /// </summary>
    private void Awake()
    {
        if (_instance == null)
            _instance = this;
        else
            Destroy(gameObject);
    }

    #endregion


    private void Start()
    {
        // Needs a scene object named "DB Manager" that carries a SimpleSQLManager. LoadWeapon,
        // DeleteWeaponJackPot and SaveDataWeapon all query through it.
        dbManager = GameObject.Find("DB Manager").GetComponent<SimpleSQL.SimpleSQLManager>();


        txtSumPrice.GetComponent<Text>().text = "POT : " + Math.Round(SumPrice, 2) + "$";

        txtSumPriceChange.text = "" + Math.Round(SumPrice, 2) + "$";
        txtTotalPriceChange.text = "" + Math.Round(TotalPrice, 2) + "$";
        txtPercent.text = "Change " + iPercent + "%";
        txtWeapon_Sum.text = "0/50";
        // Stores the starting world Y of the content so ResetJackPot can scroll it back.
        contendPos = ContendTrans.transform.position.y;
    }
    public RectTransform ContendTrans;
    float contendPos;
    float scrollViewPos;
    /// <summary>
    /// Polled every frame. While the draw runs and fewer than 50 rows exist, starts WaitRun only
    /// when isDelay is false, so at most one wait of 0.4 to 0.5 seconds is pending at a time.
    /// </summary>
    private void Update()
    {
        if (isJackPot && slotsJackPot.Count < 50 && !isDelay)
        {
            StartCoroutine(WaitRun(UnityEngine.Random.Range(0.4f, 0.5f)));
        }
    }

    /// <summary>
    /// Starts the automatic draw. Clearing _lstWeaponRandom keeps earlier draws out of the next
    /// InsertWeaponJackpot.
    /// </summary>
    public void Auto()
    {
        _lstWeaponRandom = new List<DataWeapon>();
        isJackPot = true;
        TitStart.SetActive(false);
        TitStartingJackPot.SetActive(true);
    }
    /// <summary>
    /// Maps the mode to a price band that is inclusive at both ends. Mode 1, for example, accepts
    /// prices from 3 to 15, so a price of exactly 3 also fits mode 0. Mode 3 has no upper limit.
    /// </summary>
    public void StartJackPotbtn()
    {
        MasterAudio.PlaySound("menu click");
        switch (iMode)
        {
            case 0:
                ChooseWeaponJackpot(0, 3);
                break;
            case 1:
                ChooseWeaponJackpot(3, 15);
                break;
            case 2:
                ChooseWeaponJackpot(15, 30);
                break;
            case 3:
                ChooseWeaponJackpot(30, float.MaxValue);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// Holds isDelay for the random wait, then starts the short follow-up coroutine. isDelay is
    /// cleared at once, so Update can queue the next wait while the follow-up is still pending.
    /// </summary>
    IEnumerator WaitRun(float time)
    {
        isDelay = true;
        yield return new WaitForSeconds(time);
        StartCoroutine(WaitTimejacPot(0.05f));
        isDelay = false;

    }
    /// <summary>
    /// Checks the 50-row limit again after the short wait, because a row may have been added since
    /// Update made its check. From the twelfth row onward, each draw also moves the line panel.
    /// </summary>
    IEnumerator WaitTimejacPot(float time)
    {
        yield return new WaitForSeconds(time);
        if (slotsJackPot.Count < 50)
        {
            StartJackPotbtn();
            if (slotsJackPot.Count >= 12)
            {
                UpdateLineWeapon();
            }
        }
    }
    /// <summary>
    /// Joins Weapon with DataWeapon, so each row carries the DataWeapon Id plus the weapon's names,
    /// type, rarity, quality, price and stattrack flag.
    /// </summary>
    public void LoadWeapon()
    {
        string query = "select ";
        query += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
        query += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";

        _weaponList = dbManager.Query<DataWeapon>(query);
        // Resets the scroll position and the saved page to the first page before the list is
        // rebuilt.
        PanelScrollview.anchoredPosition = new Vector2(2f, 10f);
        iPage = 1;
        for (int i = 0; i < slots.Count; i++)
        {
            Destroy(slots[i]);
        }
        slots.Clear();
        CheckPage();
        // Builds one slot per record in list order, so slot i matches _weaponList[i].
        for (int i = 0; i < _weaponList.Count; i++)
        {
            AddWeaponToPanel(i, CaseSlot, SlotPanel);
        }
    }
    /// <summary>
    /// Adds slots[i] and expects slots to hold exactly i entries beforehand. LoadWeapon's loop
    /// keeps that true by clearing slots first.
    /// </summary>
    void AddWeaponToPanel(int i, GameObject _CaseSlot, GameObject _SlotPanel)
    {
        slots.Add(Instantiate(_CaseSlot));
        slots[i].transform.SetParent(_SlotPanel.transform);
        slots[i].transform.localScale = new Vector3(1f, 1f, 1f);

        GameObject go_Img = Instantiate(CaseImage);
        go_Img.transform.SetParent(slots[i].transform);

        go_Img.transform.localScale = new Vector3(1f, 1f, 1f);
        // Knife names load a sprite from a folder per weapon, Knives_3/<WeaponName>/<SkinName>.
        // Every other weapon loads AllWeapon/<SkinName> <WeaponName>.
        if (_weaponList[i].WeaponName == "Karambit" || _weaponList[i].WeaponName == "Bayonet" || _weaponList[i].WeaponName == "Bowie"
            || _weaponList[i].WeaponName == "Butterfly" || _weaponList[i].WeaponName == "Falchion" || _weaponList[i].WeaponName == "Flip"
            || _weaponList[i].WeaponName == "Gut" || _weaponList[i].WeaponName == "Huntsman" || _weaponList[i].WeaponName == "M9 Bayonet" || _weaponList[i].WeaponName == "Shadow Daggers")
        {

            go_Img.GetComponent<Image>().sprite = Resources.Load<Sprite>("Knives_3/" + _weaponList[i].WeaponName + "/" + _weaponList[i].SkinName);
        }
        else
        {
            go_Img.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon/" + _weaponList[i].SkinName + " " + _weaponList[i].WeaponName);
        }
        go_Img.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 15);

        GameObject go_caseRarity = Instantiate(CaseImageRarity);
        go_caseRarity.transform.SetParent(slots[i].transform);
        go_caseRarity.transform.localScale = new Vector3(1f, 1f, 1f);
        SwichColor(go_caseRarity, _weaponList[i].Rarity);
        go_caseRarity.GetComponent<RectTransform>().anchoredPosition = new Vector2(1.2f, -44.0f);

        GameObject go_txtWeaponName = Instantiate(CaseImageNameTxt);
        go_txtWeaponName.transform.SetParent(slots[i].transform);
        go_txtWeaponName.transform.localScale = new Vector3(1f, 1f, 1f);
        go_txtWeaponName.GetComponent<Text>().text =  _weaponList[i].WeaponName + "\n" +  _weaponList[i].SkinName;
        go_txtWeaponName.GetComponent<RectTransform>().anchoredPosition = new Vector2(10f, -45.0f);

        GameObject go_txtPrice = Instantiate(CaseTxtPrice);
        go_txtPrice.transform.SetParent(slots[i].transform);
        go_txtPrice.transform.localScale = new Vector3(1f, 1f, 1f);
        go_txtPrice.GetComponent<Text>().text =  _weaponList[i].Price + "$";
        go_txtPrice.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -10f);

        // Puts the record Id on the slot as text, which is the Id that AddListSelect and
        // CancelSelect match on.
        Text go_txtId = Instantiate(txtCaseId);
        go_txtId.transform.SetParent(slots[i].transform);
        go_txtId.text = "" + _weaponList[i].Id;
    }
    /// <summary>
    /// Same layout as AddWeaponToPanel with slightly different offsets. It always addresses the
    /// newest slot through slots.Count - 1, because after picks and cancels the slot index no
    /// longer matches i.
    /// </summary>
    void AddWeaponCanceled(int i, GameObject _CaseSlot, GameObject _SlotPanel)
    {
        slots.Add(Instantiate(_CaseSlot));
        slots[slots.Count -1].transform.SetParent(_SlotPanel.transform);
        slots[slots.Count -1].transform.localScale = new Vector3(1f, 1f, 1f);

        GameObject go_Img = Instantiate(CaseImage);
        go_Img.transform.SetParent(slots[slots.Count - 1].transform);

        go_Img.transform.localScale = new Vector3(1f, 1f, 1f);
        if (_weaponList[i].WeaponName == "Karambit" || _weaponList[i].WeaponName == "Bayonet" || _weaponList[i].WeaponName == "Bowie"
            || _weaponList[i].WeaponName == "Butterfly" || _weaponList[i].WeaponName == "Falchion" || _weaponList[i].WeaponName == "Flip"
            || _weaponList[i].WeaponName == "Gut" || _weaponList[i].WeaponName == "Huntsman" || _weaponList[i].WeaponName == "M9 Bayonet" || _weaponList[i].WeaponName == "Shadow Daggers")
        {

            go_Img.GetComponent<Image>().sprite = Resources.Load<Sprite>("Knives_3/" + _weaponList[i].WeaponName + "/" + _weaponList[i].SkinName);
        }
        else
        {
            go_Img.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon/" + _weaponList[i].SkinName + " " + _weaponList[i].WeaponName);
        }
        go_Img.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);

        GameObject go_caseRarity = Instantiate(CaseImageRarity);
        go_caseRarity.transform.SetParent(slots[slots.Count - 1].transform);
        go_caseRarity.transform.localScale = new Vector3(1f, 1f, 1f);
        SwichColor(go_caseRarity, _weaponList[i].Rarity);
        go_caseRarity.GetComponent<RectTransform>().anchoredPosition = new Vector2(3f, -44.0f);

        GameObject go_txtWeaponName = Instantiate(CaseImageNameTxt);
        go_txtWeaponName.transform.SetParent(slots[slots.Count - 1].transform);
        go_txtWeaponName.transform.localScale = new Vector3(1f, 1f, 1f);
        go_txtWeaponName.GetComponent<Text>().text = _weaponList[i].WeaponName + "\n" + _weaponList[i].SkinName;
        go_txtWeaponName.GetComponent<RectTransform>().anchoredPosition = new Vector2(10f, -53f);

        GameObject go_txtPrice = Instantiate(CaseTxtPrice);
        go_txtPrice.transform.SetParent(slots[slots.Count - 1].transform);
        go_txtPrice.transform.localScale = new Vector3(1f, 1f, 1f);
        go_txtPrice.GetComponent<Text>().text = _weaponList[i].Price + "$";
        go_txtPrice.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, -10f);

        Text go_txtId = Instantiate(txtCaseId);
        go_txtId.transform.SetParent(slots[slots.Count - 1].transform);
        go_txtId.text = "" + _weaponList[i].Id;
    }
    /// <summary>
    /// Builds the pot-side slot for dataJackPotSelected[i] and enables the cancel button. The
    /// banner check runs first, and after AddListSelect the count is always at least one, so that
    /// path shows the POT total.
    /// </summary>
    public void AddContract(int i)
    {
        if (dataJackPotSelected.Count > 0)
        {
            notiContracttext.SetActive(false);
            txtSumPrice.SetActive(true);
        }
        else {
            notiContracttext.SetActive(true);
            txtSumPrice.SetActive(false);
        }

        slots2.Add(Instantiate(CaseSlot2));
        slots2[slots2.Count -1].transform.SetParent(SlotPanel2.transform);
        slots2[slots2.Count - 1].transform.localScale = new Vector3(1f, 1f, 1f);

        GameObject go_Img = Instantiate(CaseImage);
        go_Img.transform.SetParent(slots2[slots2.Count - 1].transform);

        go_Img.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
        if (dataJackPotSelected[i].WeaponName == "Karambit" || dataJackPotSelected[i].WeaponName == "Bayonet" || dataJackPotSelected[i].WeaponName == "Bowie"
            || dataJackPotSelected[i].WeaponName == "Butterfly" || dataJackPotSelected[i].WeaponName == "Falchion" || dataJackPotSelected[i].WeaponName == "Flip"
            || dataJackPotSelected[i].WeaponName == "Gut" || dataJackPotSelected[i].WeaponName == "Huntsman" || dataJackPotSelected[i].WeaponName == "M9 Bayonet" || dataJackPotSelected[i].WeaponName == "Shadow Daggers")
        {

            go_Img.GetComponent<Image>().sprite = Resources.Load<Sprite>("Knives_3/" + dataJackPotSelected[i].WeaponName + "/" + dataJackPotSelected[i].SkinName);
        }
        else
        {
            go_Img.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon/" + dataJackPotSelected[i].SkinName + " " + dataJackPotSelected[i].WeaponName);
        }
        go_Img.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 20);

        GameObject go_caseRare = Instantiate(CaseImageRarity);
        go_caseRare.transform.SetParent(slots2[slots2.Count - 1].transform);
        // The rarity strip uses InventoryManager's SwichColor, not the one in this class.
        go_caseRare.transform.localScale = new Vector3(0.95f, 0.8f, 1f);
        InventoryManager.Instance.SwichColor(go_caseRare, dataJackPotSelected[i].Rarity);
        go_caseRare.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.00000953674f, -40f);
        go_caseRare.GetComponent<RectTransform>().sizeDelta = new Vector2(120.0f, 40.0f);

        GameObject go_txtWeaponName = Instantiate(CaseImageNameTxt);
        go_txtWeaponName.transform.SetParent(slots2[slots2.Count - 1].transform);
        go_txtWeaponName.transform.localScale = new Vector3(1f, 1f, 1f);
        go_txtWeaponName.GetComponent<Text>().text = dataJackPotSelected[i].WeaponName + "\n" + dataJackPotSelected[i].SkinName;
        go_txtWeaponName.GetComponent<RectTransform>().anchoredPosition = new Vector2(15f, -40f);

        Text go_txtId = Instantiate(txtCaseId);
        go_txtId.transform.SetParent(slots2[slots2.Count - 1].transform);
        go_txtId.text = dataJackPotSelected[i].Id + "";

        GameObject go_txtPriceSelected = Instantiate(TxtPriceSelected);
        go_txtPriceSelected.transform.SetParent(slots2[slots2.Count - 1].transform);
        go_txtPriceSelected.transform.localScale = new Vector3(1f, 1f, 1f);
        go_txtPriceSelected.GetComponent<Text>().text =  dataJackPotSelected[i].Price + "$";
        go_txtPriceSelected.GetComponent<RectTransform>().anchoredPosition = new Vector2(10f, -14f);
        Cancelbtn.GetComponent<Button>().interactable = true;
        Cancelbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        txtSumPrice.GetComponent<Text>().text = "POT : " + Math.Round(SumPrice, 2) + "$";
    }
    /// <summary>
    /// Opens the pot view with only the player's picks. TotalPrice is set equal to SumPrice, so the
    /// share starts at 100%; with 12.5 in picks, both totals show 12.5$.
    /// </summary>
    public void UpdateWeaponJackPot()
    {
        PopupJackpot1.SetActive(true);
        if (dataJackPotSelected.Count != 0)
        {
            btStartJackPot.GetComponent<Button>().interactable = true;
        }

        txtSumPriceChange.text = "" + Math.Round(SumPrice, 2) + "$";
        txtTotalPriceChange.text = "" + Math.Round(SumPrice, 2) + "$";
        TotalPrice = SumPrice;
        iPercent = (int)((SumPrice / TotalPrice) * 100);
        txtPercent.text = "Change " + iPercent + "%";
        txtWeapon_Sum.text = dataJackPotSelected.Count + "/50";

        PopupJackpot2.SetActive(false);
        // Destroys the old pot rows, then adds one row per pick. Odd-indexed rows get a fully
        // transparent background, which gives alternating stripes.
        for (int i = 0; i < slotsJackPot.Count; i++)
        {
            Destroy(slotsJackPot[i]);
        }
        slotsJackPot.Clear();
        for (int i = 0; i < dataJackPotSelected.Count; i++)
        {
            slotsJackPot.Add(Instantiate(CaseSlotJackPot));
            slotsJackPot[i].transform.SetParent(SlotPanelJackPot.transform);
            slotsJackPot[i].transform.localScale = new Vector3(1f, 1f, 1f);
            if (i % 2 != 0)
            {
                slotsJackPot[i].GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            }
            GameObject go_rararity = Instantiate(CaseImgRarityJackPot);
            go_rararity.transform.SetParent(slotsJackPot[i].transform);
            InventoryManager.Instance.SwichColor(go_rararity, dataJackPotSelected[i].Rarity);
            go_rararity.GetComponent<RectTransform>().sizeDelta = new Vector2(10.0f, 42.0f);
            go_rararity.GetComponent<RectTransform>().anchoredPosition = new Vector2(-316.0f, 0f);
            go_rararity.transform.localScale = new Vector3(1f, 1f, 1f);

            GameObject go_name = Instantiate(NameJackPot);
            go_name.transform.SetParent(slotsJackPot[i].transform);
            go_name.GetComponent<Text>().text = dataJackPotSelected[i].WeaponName + " | " + dataJackPotSelected[i].SkinName;
            go_name.GetComponent<RectTransform>().anchoredPosition = new Vector2(-77f, -1f);
            go_name.GetComponent<RectTransform>().sizeDelta = new Vector2(450.0f, 30f);
            go_name.transform.localScale = new Vector3(1f, 1f, 1f);

            GameObject go_price = Instantiate(PriceJackPot);
            go_price.transform.SetParent(slotsJackPot[i].transform);
            go_price.GetComponent<Text>().text = dataJackPotSelected[i].Price + "$";
            go_price.GetComponent<RectTransform>().anchoredPosition = new Vector2(265f, 0f);
            go_price.GetComponent<RectTransform>().sizeDelta = new Vector2(102.0f, 30.0f);
            go_price.transform.localScale = new Vector3(1f, 1f, 1f);
        }
    }


    int _iPage = 1;
    /// <summary>
    /// Page number stored in PlayerPrefs under "iPage". The getter reloads it on every read, so the
    /// stored value is what counts and it carries over between sessions.
    /// </summary>
    public int iPage
    {
        get
        {
            _iPage = PlayerPrefs.GetInt("iPage", 1);
            return _iPage;
        }
        set
        {
            _iPage = value;
            PlayerPrefs.SetInt("iPage", value);
        }
    }
    List<Weapon> weaponSelectToRandom = new List<Weapon>();
    Weapon weaponRandomed = new Weapon();
    /// <summary>
    /// Appends one drawn row from weaponRandomed and priceCurrent, then updates the totals. For
    /// example, with SumPrice 10 and TotalPrice 10, a draw of 5 makes TotalPrice 15 and iPercent
    /// (int)66.67 = 66. The stripe rule uses the new row's index, so it continues the pattern
    /// started by the player's picks.
    /// </summary>
    void AddWeaponAutoJackPot()
    {
        slotsJackPot.Add(Instantiate(CaseSlotJackPot));
        slotsJackPot[slotsJackPot.Count - 1].transform.SetParent(SlotPanelJackPot.transform);
        slotsJackPot[slotsJackPot.Count - 1].transform.localScale = new Vector3(1f, 1f, 1f);
        if ((slotsJackPot.Count - 1) % 2 != 0)
        {
            slotsJackPot[slotsJackPot.Count - 1].GetComponent<Image>().color = new Color32(0, 0, 0, 0);
        }
        GameObject go_rararity = Instantiate(CaseImgRarityJackPot);
        go_rararity.transform.SetParent(slotsJackPot[slotsJackPot.Count - 1].transform);
        InventoryManager.Instance.SwichColor(go_rararity, weaponRandomed.Rarity);
        go_rararity.GetComponent<RectTransform>().sizeDelta = new Vector2(10.0f, 42.0f);
        go_rararity.GetComponent<RectTransform>().anchoredPosition = new Vector2(-316.0f, 0f);
        go_rararity.transform.localScale = new Vector3(1f, 1f, 1f);

        GameObject go_name = Instantiate(NameJackPot);
        go_name.transform.SetParent(slotsJackPot[slotsJackPot.Count - 1].transform);
        go_name.GetComponent<Text>().text = weaponRandomed.WeaponName + " | " + weaponRandomed.SkinName;
        go_name.GetComponent<RectTransform>().anchoredPosition = new Vector2(-59f, 0f);
        go_name.GetComponent<RectTransform>().sizeDelta = new Vector2(450.0f, 30f);
        go_name.transform.localScale = new Vector3(1f, 1f, 1f);

        GameObject go_price = Instantiate(PriceJackPot);
        go_price.transform.SetParent(slotsJackPot[slotsJackPot.Count - 1].transform);
        go_price.GetComponent<Text>().text = priceCurrent + "$";
        go_price.GetComponent<RectTransform>().anchoredPosition = new Vector2(265f, 0f);
        go_price.GetComponent<RectTransform>().sizeDelta = new Vector2(102.0f, 30.0f);
        go_price.transform.localScale = new Vector3(1f, 1f, 1f);

        TotalPrice += priceCurrent;
        txtTotalPriceChange.text = "" + Math.Round(TotalPrice, 2) + "$";

        iPercent = (int)((SumPrice / TotalPrice) * 100);
        txtPercent.text = "Change " + iPercent + "%";

        txtWeapon_Sum.text = slotsJackPot.Count + "/50";

        // Player picks count toward the 50, so this fires whenever the combined list reaches 50
        // rows. It stops the draw, allows scrolling and starts the scroll run.
        if (slotsJackPot.Count == 50)
        {
            ScrollViewJackPot.vertical = true;
            isJackPot = false;
            panelLineWeapon.anchoredPosition = new Vector2(0, -291f);
            ScrollJackPot.Instance.ButtonStartRunCase();
        }
        // Records the drawn weapon for InsertWeaponJackpot. It stores the weapon id, not a
        // DataWeapon Id.
        DataWeapon _data = new DataWeapon();
        _data.WeaponId = weaponRandomed.Id;
        _data.SkinName = weaponRandomed.SkinName;
        _data.WeaponName = weaponRandomed.WeaponName;
        _data.Rarity = weaponRandomed.Rarity;
        _data.Type = weaponRandomed.Type;
        _data.Price = priceCurrent;
        _data.QualityName = qualityName;
        _data.Isstattrack = istattrack;
        _lstWeaponRandom.Add(_data);
        MasterAudio.PlaySound("item_passed");
    }

    /// <summary>
    /// Finds the owned record with this Id and moves it from _weaponList into the pot picks. Its
    /// price is added to SumPrice, and the first pick enables the add button.
    /// </summary>
    public void AddListSelect(int id)
    {
        foreach (DataWeapon data in _weaponList)
        {
            if (data.Id == id)
            {
                weaponSelected = data;
                SumPrice += weaponSelected.Price;
            }
        }
        _weaponList.Remove(weaponSelected);
        dataJackPotSelected.Add(weaponSelected);
        if (dataJackPotSelected.Count >= 1)
        {
            AddUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
            AddUpbtn.GetComponent<Button>().interactable = true;
        }
        CheckPage();
        AddContract(dataJackPotSelected.Count - 1);
    }
    /// <summary>
    /// Reverse of AddListSelect: takes the pick with this Id out of the pot and subtracts its
    /// price. The record is appended to the end of _weaponList, and a new slot is built for it at
    /// the end of the owned grid.
    /// </summary>
    public void CancelSelect(int id)
    {
        foreach (DataWeapon data in dataJackPotSelected)
        {
            if (data.Id == id)
            {
                weaponSelected = data;
                SumPrice -= weaponSelected.Price;
            }
        }
        dataJackPotSelected.Remove(weaponSelected);
        _weaponList.Add(weaponSelected);
        AddWeaponCanceled(_weaponList.Count -1, CaseSlot, SlotPanel);

        if (dataJackPotSelected.Count == 0)
        {
            AddUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
            AddUpbtn.GetComponent<Button>().interactable = false;
        }
        // Ceiling division, so 20 remaining weapons need 3 pages and 18 need exactly 2.
        if (_weaponList.Count % 9 != 0)
        {
            ipageMax = (_weaponList.Count / 9) + 1;
        }
        else
        {
            ipageMax = (_weaponList.Count / 9);
        }
        Debug.Log(_weaponList.Count);
        txtSumPrice.GetComponent<Text>().text = "POT : " + Math.Round(SumPrice, 2) + "$";
        CheckPage();
    }
    /// <summary>
    /// Tints a rarity image for levels 1 to 7, all at alpha 230. Any other value leaves the color
    /// unchanged.
    /// </summary>
    public void SwichColor(GameObject obj, int color)
    {
        switch (color)
        {
            case 1:
                obj.GetComponent<Image>().color = new Color32(118, 125, 133, 230);
                break;
            case 2:
                obj.GetComponent<Image>().color = new Color32(92, 123, 157, 230);
                break;
            case 3:
                obj.GetComponent<Image>().color = new Color32(53, 67, 138, 230);
                break;
            case 4:
                obj.GetComponent<Image>().color = new Color32(146, 40, 158, 230);
                break;
            case 5:
                obj.GetComponent<Image>().color = new Color32(98, 50, 143, 230);
                break;
            case 6:
                obj.GetComponent<Image>().color = new Color32(181, 64, 64, 230);
                break;
            case 7:
                obj.GetComponent<Image>().color = new Color32(224, 189, 3, 230);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Closes the picking view and drops every pick: pot rows, picked slots, the pick list and
    /// SumPrice. The add and start buttons go back to disabled. TotalPrice and the texts are left
    /// as they are.
    /// </summary>
    public void JackPotCancelBtn()
    {
        MasterAudio.PlaySound("menu click");

        PopupJackpot2.SetActive(false);
        PopupJackpot1.SetActive(true);
        for (int i = 0; i < slotsJackPot.Count; i++)
        {
            Destroy(slotsJackPot[i]);
        }
        slotsJackPot.Clear();

        for (int i = 0; i < slots2.Count; i++)
        {
            Destroy(slots2[i]);
        }
        slots2.Clear();
        dataJackPotSelected.Clear();
        AddUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        AddUpbtn.GetComponent<Button>().interactable = false;
        SumPrice = 0f;
        btStartJackPot.GetComponent<Button>().interactable = false;
    }


    /// <summary>
    /// Draws one weapon for the pot. A group index from 1 to 34 is fetched through AppDataManager,
    /// and index 23 is redirected to 22, so group 22 comes up in 2 of 34 draws. A random weapon is
    /// then taken from the returned list, and its non-zero prices that lie inside the band are
    /// collected.
    /// </summary>
    void ChooseWeaponJackpot(float minPriceMode, float maxPriceMode)
    {
        int index = UnityEngine.Random.Range(1, 35);// 1 -> 34
        if (index == 23)
        {
            weaponSelectToRandom = AppDataManager.Instance.FetchWeaponByID(22);
        }
        else
        {
            weaponSelectToRandom = AppDataManager.Instance.FetchWeaponByID(index);
        }
        // The int Range excludes its upper bound, so every weapon of the fetched group can be
        // picked.
        weaponRandomed = weaponSelectToRandom[UnityEngine.Random.Range(0, weaponSelectToRandom.Count)];
        listPrice.Clear();
        if (weaponRandomed.Price1 != 0 && weaponRandomed.Price1 >= minPriceMode && weaponRandomed.Price1 <= maxPriceMode)
        {
            listPrice.Add(1);
        }
        if (weaponRandomed.Price2 != 0 && weaponRandomed.Price2 >= minPriceMode && weaponRandomed.Price2 <= maxPriceMode)
        {
            listPrice.Add(2);
        }
        if (weaponRandomed.Price3 != 0 && weaponRandomed.Price3 >= minPriceMode && weaponRandomed.Price3 <= maxPriceMode)
        {
            listPrice.Add(3);
        }
        if (weaponRandomed.Price4 != 0 && weaponRandomed.Price4 >= minPriceMode && weaponRandomed.Price4 <= maxPriceMode)
        {
            listPrice.Add(4);
        }
        if (weaponRandomed.Price5 != 0 && weaponRandomed.Price5 >= minPriceMode && weaponRandomed.Price5 <= maxPriceMode)
        {
            listPrice.Add(5);
        }
        if (weaponRandomed.Price6 != 0 && weaponRandomed.Price6 >= minPriceMode && weaponRandomed.Price6 <= maxPriceMode)
        {

            listPrice.Add(6);
        }
        if (weaponRandomed.Price7 != 0 && weaponRandomed.Price7 >= minPriceMode && weaponRandomed.Price7 <= maxPriceMode)
        {
            listPrice.Add(7);
        }
        if (weaponRandomed.Price8 != 0 && weaponRandomed.Price8 >= minPriceMode && weaponRandomed.Price8 <= maxPriceMode)
        {
            listPrice.Add(8);
        }
        if (weaponRandomed.Price9 != 0 && weaponRandomed.Price9 >= minPriceMode && weaponRandomed.Price9 <= maxPriceMode)
        {
            listPrice.Add(9);
        }
        if (weaponRandomed.Price10 != 0 && weaponRandomed.Price10 >= minPriceMode && weaponRandomed.Price10 <= maxPriceMode)
        {
            listPrice.Add(10);
        }
        // When no price of the drawn weapon fits the band, the method calls itself and draws a new
        // weapon. It returns only after one draw succeeds and adds a row.
        if (listPrice.Count == 0)
        {
            ChooseWeaponJackpot(minPriceMode, maxPriceMode);
        }
        else
        {
            // The upper bound is exclusive here as well, so any matching price slot can be chosen.
            int ran = UnityEngine.Random.Range(0, listPrice.Count);
            // Price slots 1 to 5 and 6 to 10 map to the same five quality labels in the same
            // order.
            switch (listPrice[ran])
            {
                case 1:
                    priceCurrent = weaponRandomed.Price1;
                    qualityName = "Factory New";
                    break;
                case 2:
                    priceCurrent = weaponRandomed.Price2;
                    qualityName = "Minimal Wear";
                    break;
                case 3:
                    priceCurrent = weaponRandomed.Price3;
                    qualityName = "Field Tested";
                    break;
                case 4:
                    priceCurrent = weaponRandomed.Price4;
                    qualityName = "Well Worm";
                    break;
                case 5:
                    priceCurrent = weaponRandomed.Price5;
                    qualityName = "Battle Scarred";
                    break;
                case 6:
                    priceCurrent = weaponRandomed.Price6;
                    qualityName = "Factory New";
                    break;
                case 7:
                    priceCurrent = weaponRandomed.Price7;
                    qualityName = "Minimal Wear";
                    break;
                case 8:
                    priceCurrent = weaponRandomed.Price8;
                    qualityName = "Field Tested";
                    break;
                case 9:
                    priceCurrent = weaponRandomed.Price9;
                    qualityName = "Well Worm";
                    break;
                case 10:
                    priceCurrent = weaponRandomed.Price10;
                    qualityName = "Battle Scarred";
                    break;
                default:
                    break;
            }

            // Range(0, 100) yields 0 to 99, and r <= 10 covers 11 of those values, so about 11% of
            // draws get the stattrack flag.
            int r = UnityEngine.Random.Range(0, 100);
            if (r <= 10)
            {
                istattrack = 1;
            }
            else
            {
                istattrack = 0;
            }

            AddWeaponAutoJackPot();
        }
    }

    /// <summary>
    /// Opens the picking view with a freshly loaded owned list. As in JackPotCancelBtn, it discards
    /// any earlier picks, pot rows and SumPrice, and hides the POT text until something is picked.
    /// </summary>
    public void AddItemsButton()
    {
        MasterAudio.PlaySound("menu click");
        LoadWeapon();
        notiContracttext.SetActive(true);
        PopupJackpot2.SetActive(true);
        PopupJackpot1.SetActive(false);

        for (int i = 0; i < slotsJackPot.Count; i++)
        {
            Destroy(slotsJackPot[i]);
        }
        slotsJackPot.Clear();

        for (int i = 0; i < slots2.Count; i++)
        {
            Destroy(slots2[i]);
        }
        slots2.Clear();
        dataJackPotSelected.Clear();
        AddUpbtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.6f);
        AddUpbtn.GetComponent<Button>().interactable = false;
        SumPrice = 0f;
        txtSumPrice.SetActive(false);
    }
    /// <summary>
    /// Shows Next only while a later page exists and Previous only past page 1. When the list is
    /// empty ipageMax is 0, so neither Next branch runs and btNext keeps its current state.
    /// </summary>
    public void CheckPage()
    {
        if (_weaponList.Count % 9 != 0)
        {
            ipageMax = (_weaponList.Count / 9) + 1;
        }
        else
        {
            ipageMax = (_weaponList.Count / 9);
        }
        if (iPage == ipageMax)
        {
            btNext.SetActive(false);
        }
        else if (iPage < ipageMax)
        {
            btNext.SetActive(true);
        }
        if (iPage > 1)
        {
            btPreviour.SetActive(true);
        }
        else if (iPage <= 1)
        {
            btPreviour.SetActive(false);
        }
    }

    /// <summary>
    /// The iMode setter wraps 4 back to 0, so the index always stays within the four entries of
    /// listMode.
    /// </summary>
    public void ButtonChangeMode()
    {
        MasterAudio.PlaySound("menu click");
        iMode += 1;
        txtMode.text = "" + listMode[iMode];
    }

    private bool isCancel = false;
    /// <summary>
    /// Puts the pot back to an empty start state: 100%, zero totals, the line panel at its starting
    /// offset, and the content at the Y saved in Start. Scrolling is turned off until the next full
    /// pot.
    /// </summary>
    public void ResetJackPot()
    {
        iPercent = 100;
        SumPrice = 0f;
        TotalPrice = 0f;
        TitStart.SetActive(true);
        txtSumPriceChange.text = "" + Math.Round(SumPrice, 2) + "$";
        txtTotalPriceChange.text = "" + Math.Round(TotalPrice, 2) + "$";
        txtWeapon_Sum.text = "0/50";
        txtPercent.text = "Change " + iPercent + "%";
        panelLineWeapon.anchoredPosition = new Vector2(0, -260f);
        JackPotCancelBtn();

        ScrollViewJackPot.vertical = false;
        ContendTrans.transform.position = new Vector2(ContendTrans.transform.position.x, contendPos);
    }

    /// <summary>
    /// Deletes every picked record from DataWeapon by its Id, passed as a bound parameter.
    /// </summary>
    public void DeleteWeaponJackPot()
    {
        foreach(DataWeapon item in dataJackPotSelected)
        {
            dbManager.Execute("DELETE FROM DataWeapon WHERE Id = ?" , item.Id);
        }
    }

    List<DataWeapon> _lstWeaponRandom = new List<DataWeapon>();

    /// <summary>
    /// Inserts one DataWeapon row for each weapon drawn since the last Auto call.
    /// </summary>
    public void InsertWeaponJackpot()
    {
        for (int i = 0; i < _lstWeaponRandom.Count; i++)
        {
            SaveDataWeapon(_lstWeaponRandom[i].WeaponId, _lstWeaponRandom[i].Price, _lstWeaponRandom[i].QualityName, _lstWeaponRandom[i].Isstattrack);
        }
    }
    private void SaveDataWeapon(int _weaponId, float _price, string _qualityName, int _isStattrack)
    {
        string sqlCmd = "insert into dataweapon (weaponId, price, qualityname, isstattrack) values (?, ?, ?, ?)";
        dbManager.Execute(sqlCmd, _weaponId, _price, _qualityName, _isStattrack);
    }

    /// <summary>
    /// Moves the line panel up 31 units. Mathf.Lerp clamps t to 1, and deltaTime * 1000 is at least
    /// 1 whenever a frame takes a millisecond or more; at 60 fps t is about 16.7, so the full step
    /// is applied.
    /// </summary>
    void UpdateLineWeapon()
    {
        MasterAudio.PlaySound("menu click");
        float lerp = Mathf.Lerp(panelLineWeapon.anchoredPosition.y, panelLineWeapon.anchoredPosition.y + 31f, Time.deltaTime * 1000);
        Vector2 pos = new Vector2(panelLineWeapon.anchoredPosition.x, lerp);
        panelLineWeapon.anchoredPosition = pos;
    }
    /// <summary>
    /// Steps back one page and moves the panel by 393 units. The lerp clamps as in
    /// UpdateLineWeapon, so the move is the whole 393 in one call.
    /// </summary>
    public void Previour()
    {
        MasterAudio.PlaySound("menu click");
        iPage--;
        float lerp = Mathf.Lerp(panel.anchoredPosition.y, panel.anchoredPosition.y - 393, Time.deltaTime * 1000);
        Vector2 pos = new Vector2(panel.anchoredPosition.x, lerp);
        panel.anchoredPosition = pos;
        CheckPage();
    }
    /// <summary>
    /// Mirror of Previour: one page forward and 393 units up, after which the buttons are
    /// refreshed.
    /// </summary>
    public void Next()
    {
        MasterAudio.PlaySound("menu click");
        iPage++;
        float lerp = Mathf.Lerp(panel.anchoredPosition.y, panel.anchoredPosition.y + 393, Time.deltaTime * 1000);
        Vector2 pos = new Vector2(panel.anchoredPosition.x, lerp);
        panel.anchoredPosition = pos;
        CheckPage();
    }
}
