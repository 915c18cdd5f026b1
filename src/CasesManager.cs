/*
 * Drives a case-opening screen. A case method loads that case's weapons from AppDataManager, fills
 * a grid of preview slots over several frames and loads the case and key art. RandomWeapon then
 * fills the run slots with weighted draws and records them in weaponsRun. ShowInfoWeapon(index)
 * takes the weapon at that slot and resolves ids 1000–1005 to a random dictionary entry. It then
 * rolls a wear price and a stattrack flag, shows the result popup, writes one row through
 * SimpleSQL and updates GameData counters. All state passes through instance fields, so
 * RandomWeapon must follow a case load, and ShowInfoWeapon must follow RandomWeapon.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using SimpleSQL;
using UnityEngine;
using UnityEngine.UI;

public class CasesManager : MonoBehaviour
{
    /// <summary>
    /// Looks up the scene's CasesManager on first access and caches it; it stays null while the
    /// scene has none, so the lookup repeats on each access until one exists.
    /// </summary>
    public static CasesManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<CasesManager>();
            }
            return _instance;
        }
    }

    private void Awake()
    {
        // AppDataManager is initialized here so its data is ready before Start loads the default
        // case through FetchWeaponByID.
        AppDataManager.Instance.Initialize();
    }

    private void Start()
    {
        // dbManager comes from a scene object named "DB Manager", and SaveDataWeapon writes
        // through it.
        this.dbManager = GameObject.Find("DB Manager").GetComponent<SimpleSQLManager>();
        // Opens the screen on case id 1 by default.
        this.Chroma2Case();
    }

    /// <summary>
    /// Switches the screen to a case id. It returns the previous preview objects, loads the case's
    /// weapons, restarts the slot-building coroutine and sorts the weapons into tiers. The tiers
    /// are ready at once, while the slots appear over later frames.
    /// </summary>
    public void AddWeapon(int id)
    {
        MasterAudio.PlaySound("menu click");
        // The loop indexes all four lists by the slot index, so they must stay the same length.
        // WaitFor adds to all four in one step with no yield between them, which keeps them equal.
        for (int i = 0; i < this.slots.Count; i++)
        {
            this.slots[i].Recycle();
            this.CaseImageList[i].Recycle();
            this.CaseImageRarityList[i].Recycle();
            this.CaseImageNameTxtList[i].Recycle();
        }
        this.slots.Clear();
        this.CaseImageNameTxtList.Clear();
        this.CaseImageRarityList.Clear();
        this.CaseImageList.Clear();
        this.weaponsFetchByID = AppDataManager.Instance.FetchWeaponByID(id);
        // Any earlier run is stopped first because WaitFor indexes slots[i] from zero. That only
        // matches while the lists start empty, and two runs would interleave their additions.
        StopCoroutine("WaitFor");
        StartCoroutine("WaitFor");
        this.WeaponByRarity();
        // AddStats reads this later to pick which opening counter to raise.
        this.idCaseCurrent = id;
    }

    /// <summary>
    /// Builds one preview slot per fetched weapon, waiting 0.05 s before each, so a 20-weapon case
    /// takes about one second to fill. Each slot gets three children: the weapon sprite, a rarity
    /// bar colored by InventoryManager and a name label.
    /// </summary>
    private IEnumerator WaitFor()
    {
        for (int i = 0; i < this.weaponsFetchByID.Count; i++)
        {
            yield return new WaitForSeconds(0.05f);
            this.slots.Add(this.CaseSlot.Spawn());
            this.slots[i].transform.SetParent(this.SlotPanel.transform);
            this.slots[i].transform.localScale = new Vector3(1f, 1f, 1f);
            GameObject itemObj = this.CaseImage.Spawn();
            this.CaseImageList.Add(itemObj);
            itemObj.transform.SetParent(this.slots[i].transform);
            itemObj.transform.localScale = new Vector3(1f, 1f, 1f);
            // The sprite path is "AllWeapon/" plus skin name, a space and weapon name;
            // Resources.Load returns null when no asset matches.
            itemObj.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon/" + this.weaponsFetchByID[i].SkinName + " " + this.weaponsFetchByID[i].WeaponName);
            itemObj.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 20f);
            GameObject itemObjRarity = this.CaseImageRarity.Spawn();
            this.CaseImageRarityList.Add(itemObjRarity);
            itemObjRarity.transform.SetParent(this.slots[i].transform);
            itemObjRarity.transform.localScale = new Vector3(1f, 1f, 1f);
            InventoryManager.Instance.SwichColor(itemObjRarity, this.weaponsFetchByID[i].Rarity);
            itemObjRarity.GetComponent<RectTransform>().anchoredPosition = new Vector2(9.536743E-06f, -42f);
            GameObject itemObjectTxtName = this.CaseImageNameTxt.Spawn();
            this.CaseImageNameTxtList.Add(itemObjectTxtName);
            itemObjectTxtName.transform.SetParent(this.slots[i].transform);
            itemObjectTxtName.transform.localScale = new Vector3(1f, 1f, 1f);
            itemObjectTxtName.GetComponent<Text>().text = this.weaponsFetchByID[i].WeaponName + "\n" + this.weaponsFetchByID[i].SkinName;
            itemObjectTxtName.GetComponent<RectTransform>().anchoredPosition = new Vector2(9.536743E-06f, -42f);
        }
    }

    /// <summary>
    /// Fills every run slot with an independent weighted draw, so duplicates are possible.
    /// weaponsRun ends with one entry per slot in slot order, which ShowInfoWeapon relies on when
    /// it is given a slot index.
    /// </summary>
    public void RandomWeapon()
    {
        this.weaponsRun.Clear();
        for (int i = 0; i < this.slotsRun.Count; i++)
        {
            this.RandomWeaponNew();
            // Each run slot needs children named "ImageWeapon", "Text" and "ImageColor". Find
            // returns null for a missing one, and the chained GetComponent then throws.
            this.slotsRun[i].transform.Find("ImageWeapon").GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon/" + this.WeaponRarity.SkinName + " " + this.WeaponRarity.WeaponName);
            this.slotsRun[i].transform.Find("Text").GetComponent<Text>().text = this.WeaponRarity.WeaponName + "\n" + this.WeaponRarity.SkinName;
            this.SwichColor(this.slotsRun[i].transform.Find("ImageColor").GetComponent<Image>(), this.WeaponRarity.Rarity);
            this.weaponsRun.Add(this.WeaponRarity);
        }
    }

    /// <summary>
    /// Band draw over the tier lists built by WeaponByRarity. A roll up to 0.8 prefers tier 5
    /// (rarity 7), up to 2.4 tier 4, up to 4.9 tier 3, up to 21.1 tier 2, and the rest tier 1. The
    /// band widths are 0.8, 1.6, 2.5 and 16.2 points, leaving about 78.9 for tier 1.
    /// </summary>
    public void RandomWeaponByRarity()
    {
        if (!this.isKnife)
        {
            float num = UnityEngine.Random.Range(0f, 100f);
            if (num > 0f && num <= 0.8f)
            {
                // When the preferred tier is empty, the fallback tries tier 1 first and then
                // climbs up to one below the preferred tier. So a roll of 0.5 in a case with no
                // rarity-7 weapon yields a tier-1 weapon when one exists, not a tier-4 one.
                if (this.weaponRarity5.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity5[UnityEngine.Random.Range(0, this.weaponRarity5.Count)];
                    return;
                }
                if (this.weaponRarity1.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity1[UnityEngine.Random.Range(0, this.weaponRarity1.Count)];
                    return;
                }
                if (this.weaponRarity2.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity2[UnityEngine.Random.Range(0, this.weaponRarity2.Count)];
                    return;
                }
                if (this.weaponRarity3.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity3[UnityEngine.Random.Range(0, this.weaponRarity3.Count)];
                    return;
                }
                if (this.weaponRarity4.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity4[UnityEngine.Random.Range(0, this.weaponRarity4.Count)];
                    return;
                }
            }
            else if (num > 0.8f && num <= 2.4f)
            {
                if (this.weaponRarity4.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity4[UnityEngine.Random.Range(0, this.weaponRarity4.Count)];
                    return;
                }
                if (this.weaponRarity1.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity1[UnityEngine.Random.Range(0, this.weaponRarity1.Count)];
                    return;
                }
                if (this.weaponRarity2.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity2[UnityEngine.Random.Range(0, this.weaponRarity2.Count)];
                    return;
                }
                if (this.weaponRarity3.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity3[UnityEngine.Random.Range(0, this.weaponRarity3.Count)];
                    return;
                }
            }
            else if (num > 2.4f && num <= 4.9f)
            {
                if (this.weaponRarity3.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity3[UnityEngine.Random.Range(0, this.weaponRarity3.Count)];
                    return;
                }
                if (this.weaponRarity1.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity1[UnityEngine.Random.Range(0, this.weaponRarity1.Count)];
                    return;
                }
                if (this.weaponRarity2.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity2[UnityEngine.Random.Range(0, this.weaponRarity2.Count)];
                    return;
                }
            }
            else if (num > 4.9f && num <= 21.1f)
            {
                if (this.weaponRarity2.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity2[UnityEngine.Random.Range(0, this.weaponRarity2.Count)];
                    return;
                }
                if (this.weaponRarity1.Count != 0)
                {
                    this.WeaponRarity = this.weaponRarity1[UnityEngine.Random.Range(0, this.weaponRarity1.Count)];
                    return;
                }
            }
            else if (num > 21.1f && num < 100f && this.weaponRarity1.Count != 0)
            {
                this.WeaponRarity = this.weaponRarity1[UnityEngine.Random.Range(0, this.weaponRarity1.Count)];
                return;
            }
        }
        else
        {
            // Knife mode skips the roll and draws uniformly from tier 5.
            this.WeaponRarity = this.weaponRarity5[UnityEngine.Random.Range(0, this.weaponRarity5.Count)];
        }
    }

    /// <summary>
    /// Weighted pick over all fetched weapons using prefix sums of GetWeight. Example: weights 50,
    /// 40 and 10 give arrSumWeight [0, 50, 90, 100], so a roll of 0–49 picks index 0, 50–89 picks
    /// index 1 and 90–99 picks index 2. At least one weapon must be fetched, or the final index
    /// throws.
    /// </summary>
    private void RandomWeaponNew()
    {
        // Weights are rebuilt on every call from the current case, so nothing carries over from a
        // previous case.
        this.arrWeight = new int[this.weaponsFetchByID.Count];
        for (int i = 0; i < this.weaponsFetchByID.Count; i++)
        {
            this.arrWeight[i] = GetWeight(this.weaponsFetchByID[i].Rarity);
        }
        this.arrSumWeight = new int[this.arrWeight.Length + 1];
        this.arrSumWeight[0] = 0;
        for (int i = 1; i < (this.arrWeight.Length + 1); i++)
        {
            this.arrSumWeight[i] = this.arrSumWeight[i - 1] + this.arrWeight[i - 1];
        }

        // The int overload of Range excludes its max, so the roll stays below the total and
        // always falls in one interval.
        int randomInt = UnityEngine.Random.Range(0, this.arrSumWeight[this.arrSumWeight.Length - 1]);
        // Compare maps the roll to its interval index, which is also the weapon's index in
        // weaponsFetchByID.
        this.WeaponRarity = this.weaponsFetchByID[Compare(randomInt, this.arrSumWeight)];
    }

    /// <summary>
    /// Rarity 1–3 weigh 50, 4 weighs 40, 5 weighs 30 and 6 weighs 10; any other value, including 7,
    /// weighs 1. Example: one weapon each of rarity 3, 6 and 7 totals 61, so the rarity-7 weapon
    /// comes up 1 time in 61. No weight is zero, so the prefix sums strictly rise.
    /// </summary>
    private int GetWeight(int Rarity)
    {
        int result = 0;
        if (Rarity == 1 || Rarity == 2 || Rarity == 3)
        {
            result = 50;
        }
        else if (Rarity == 4)
        {
            result = 40;
        }
        else if (Rarity == 5)
        {
            result = 30;
        }
        else if (Rarity == 6)
        {
            result = 10;
        }
        else
        {
            result = 1;
        }

        return result;
    }

    /// <summary>
    /// Returns i for the interval arr[i] &lt;= value &lt; arr[j]. Later matches overwrite earlier
    /// ones, so the result is the largest i with arr[i] &lt;= value, provided value is below the
    /// last element. Trace with [0, 50, 90, 100] and 72: i=0 matches at j=2, i=1 matches at j=2 and
    /// i=2 fails, giving 1. With no match it returns 0. The work grows with the square of the array
    /// length.
    /// </summary>
    private int Compare(int value, int[] arr)
    {
        int result = 0;
        for (int i = 0; i < (arr.Length - 1); i++)
        {
            for (int j = i + 1; j < arr.Length; j++)
            {
                if ((value >= arr[i]) && (value < arr[j]))
                {
                    result = i;
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Rarity 1–3 go into tier 1, and 4, 5, 6 and 7 into tiers 2 to 5. Any other Rarity value lands
    /// in no tier and can only come from RandomWeaponNew.
    /// </summary>
    private void WeaponByRarity()
    {
        this.weaponRarity1.Clear();
        this.weaponRarity2.Clear();
        this.weaponRarity3.Clear();
        this.weaponRarity4.Clear();
        this.weaponRarity5.Clear();
        foreach (Weapon item in this.weaponsFetchByID)
        {
            if (item.Rarity == 1 || item.Rarity == 2 || item.Rarity == 3)
            {
                this.weaponRarity1.Add(item);
            }
            else if (item.Rarity == 4)
            {
                this.weaponRarity2.Add(item);
            }
            else if (item.Rarity == 5)
            {
                this.weaponRarity3.Add(item);
            }
            else if (item.Rarity == 6)
            {
                this.weaponRarity4.Add(item);
            }
            else if (item.Rarity == 7)
            {
                this.weaponRarity5.Add(item);
            }
        }
    }

    /// <summary>
    /// Opens the result popup for the run slot at index, which must be valid in weaponsRun. Each
    /// call adds 20 exp and 2.53 to iCoinwasted, saves a row and counts an opening. Calling it
    /// twice for one draw records two openings.
    /// </summary>
    public void ShowInfoWeapon(int index)
    {
        MasterAudio.PlaySound("drop_blue");
        GameData.Instance.exp += 20f;
        GameData.Instance.iCoinwasted += 2.53f;
        this.unlocking.SetActive(false);
        this.PopupInfoCase.SetActive(true);
        this.SwichColor(this.imageCenter1, this.weaponsRun[index].Rarity);
        this.SwichColor(this.imageCenter2, this.weaponsRun[index].Rarity);
        // Ids 1000–1005 are not shown as they are. Each is replaced by a random entry of dicWeapon
        // from its own key range, whose sprite comes from the "Knives_3" folder and whose label
        // puts the skin name first.
        if (this.weaponsRun[index].Id != 1000 && this.weaponsRun[index].Id != 1001 && this.weaponsRun[index].Id != 1002 && this.weaponsRun[index].Id != 1003 && this.weaponsRun[index].Id != 1004 && this.weaponsRun[index].Id != 1005)
        {
            this.WeaponShowSave = this.weaponsRun[index];
            // RandomPrice must run before the label is built and before SaveDataWeapon, since it
            // sets priceCurrent, qualityName and istattrack, which both read.
            this.RandomPrice();
            this.imageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite>("AllWeapon/" + this.WeaponShowSave.SkinName + " " + this.WeaponShowSave.WeaponName);
            this.txtInfo.GetComponent<Text>().text = this.qualityName + " - " + this.priceCurrent + "$\n" + this.WeaponShowSave.WeaponName + " | " + this.WeaponShowSave.SkinName;
        }
        else if (this.weaponsRun[index].Id == 1000 || this.weaponsRun[index].Id == 1001 || this.weaponsRun[index].Id == 1002 || this.weaponsRun[index].Id == 1003 || this.weaponsRun[index].Id == 1004 || this.weaponsRun[index].Id == 1005)
        {
            switch (this.weaponsRun[index].Id)
            {
                case 1000:
                    // The int Range excludes its max, so this draws keys 500–689. The other cases
                    // draw twelve keys each, such as 563–574.
                    this.WeaponShowSave = AppDataManager.Instance.dicWeapon[UnityEngine.Random.Range(500, 690)];
                    break;
                case 1001:
                    this.WeaponShowSave = AppDataManager.Instance.dicWeapon[UnityEngine.Random.Range(563, 575)];
                    break;
                case 1002:
                    this.WeaponShowSave = AppDataManager.Instance.dicWeapon[UnityEngine.Random.Range(576, 588)];
                    break;
                case 1003:
                    this.WeaponShowSave = AppDataManager.Instance.dicWeapon[UnityEngine.Random.Range(639, 651)];
                    break;
                case 1004:
                    this.WeaponShowSave = AppDataManager.Instance.dicWeapon[UnityEngine.Random.Range(678, 690)];
                    break;
                case 1005:
                    this.WeaponShowSave = AppDataManager.Instance.dicWeapon[UnityEngine.Random.Range(550, 562)];
                    break;
            }
            this.RandomPrice();
            this.imageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite>("Knives_3/" + this.WeaponShowSave.WeaponName + "/" + this.WeaponShowSave.SkinName);
            this.txtInfo.GetComponent<Text>().text = this.priceCurrent + "$\n" + this.WeaponShowSave.SkinName + " | " + this.WeaponShowSave.WeaponName;
        }
        // These bars use the resolved weapon, while the center images took the run-slot weapon's
        // rarity. For ids 1000–1005 the two can differ.
        this.SwichColor(this.imageRarityTop, this.WeaponShowSave.Rarity);
        this.SwichColor(this.imageRarityBottom, this.WeaponShowSave.Rarity);
        this.SaveDataWeapon(this.WeaponShowSave.Id, this.priceCurrent, this.qualityName, this.istattrack);
        // Each loop step turns 20 degrees in 0.4 s on top of the last one, giving endless rotation
        // at 50 degrees a second, in opposite directions for the two images. The loops run until
        // DoKillAnim stops them.
        this.imageCenter1.transform.DOLocalRotate(new Vector3(0f, 0f, 20f), 0.4f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        this.imageCenter2.transform.DOLocalRotate(new Vector3(0f, 0f, -20f), 0.4f, RotateMode.Fast).SetLoops(-1, LoopType.Incremental).SetEase(Ease.Linear);
        this.AddStats();
    }

    /// <summary>
    /// Puts both center images back to zero rotation and kills their tweens. ShowInfoWeapon starts
    /// new endless loops on each call, so skipping this between openings leaves the old loops
    /// running alongside the new ones.
    /// </summary>
    public void DoKillAnim()
    {
        this.imageCenter1.transform.localEulerAngles = Vector3.zero;
        this.imageCenter2.transform.localEulerAngles = Vector3.zero;
        this.imageCenter1.transform.DOKill();
        this.imageCenter2.transform.DOKill();
    }

    /// <summary>
    /// Counts an opening by case id: up to 20, 33 and 34 as cases, 21–27 and 31 (DustCase) as
    /// souvenir, 28–32, 35 and 40 as special. Every opening adds the price to iCoin.
    /// </summary>
    private void AddStats()
    {
        if (this.idCaseCurrent <= 20 || this.idCaseCurrent == 33 || this.idCaseCurrent == 34)
        {
            GameData.Instance.iOpencases += 1;
        }
        else if ((this.idCaseCurrent >= 21 && this.idCaseCurrent <= 27) || this.idCaseCurrent == 31)
        {
            GameData.Instance.iOpenSouvernir += 1;
        }
        else if ((this.idCaseCurrent > 27 && this.idCaseCurrent <= 32) || this.idCaseCurrent == 35 || this.idCaseCurrent == 40)
        {
            GameData.Instance.iOpenSpecial += 1;
        }
        // Coins are added for every case id, including ids that match none of the three counters.
        GameData.Instance.iCoin += this.priceCurrent;
    }

    /// <summary>
    /// Picks a wear uniformly among the nonzero price slots 1–10, then rolls stattrack. Slots 6–10
    /// reuse the quality names of slots 1–5, so a weapon priced only in slots 1 and 6 shows
    /// "Factory New" with either price. With all ten prices zero the list is empty and the index
    /// lookup throws.
    /// </summary>
    private void RandomPrice()
    {
        this.listPrice.Clear();
        if (this.WeaponShowSave.Price1 != 0f)
        {
            this.listPrice.Add(1);
        }
        if (this.WeaponShowSave.Price2 != 0f)
        {
            this.listPrice.Add(2);
        }
        if (this.WeaponShowSave.Price3 != 0f)
        {
            this.listPrice.Add(3);
        }
        if (this.WeaponShowSave.Price4 != 0f)
        {
            this.listPrice.Add(4);
        }
        if (this.WeaponShowSave.Price5 != 0f)
        {
            this.listPrice.Add(5);
        }
        if (this.WeaponShowSave.Price6 != 0f)
        {
            this.listPrice.Add(6);
        }
        if (this.WeaponShowSave.Price7 != 0f)
        {
            this.listPrice.Add(7);
        }
        if (this.WeaponShowSave.Price8 != 0f)
        {
            this.listPrice.Add(8);
        }
        if (this.WeaponShowSave.Price9 != 0f)
        {
            this.listPrice.Add(9);
        }

        if (this.WeaponShowSave.Price10 != 0f)
        {
            this.listPrice.Add(10);
        }

        int index = UnityEngine.Random.Range(0, this.listPrice.Count);
        switch (this.listPrice[index])
        {
            case 1:
                this.priceCurrent = this.WeaponShowSave.Price1;
                this.qualityName = "Factory New";
                break;
            case 2:
                this.priceCurrent = this.WeaponShowSave.Price2;
                this.qualityName = "Minimal Wear";
                break;
            case 3:
                this.priceCurrent = this.WeaponShowSave.Price3;
                this.qualityName = "Field Tested";
                break;
            case 4:
                this.priceCurrent = this.WeaponShowSave.Price4;
                this.qualityName = "Well Worm";
                break;
            case 5:
                this.priceCurrent = this.WeaponShowSave.Price5;
                this.qualityName = "Battle Scarred";
                break;
            case 6:
                this.priceCurrent = this.WeaponShowSave.Price6;
                this.qualityName = "Factory New";
                break;
            case 7:
                this.priceCurrent = this.WeaponShowSave.Price7;
                this.qualityName = "Minimal Wear";
                break;
            case 8:
                this.priceCurrent = this.WeaponShowSave.Price8;
                this.qualityName = "Field Tested";
                break;
            case 9:
                this.priceCurrent = this.WeaponShowSave.Price9;
                this.qualityName = "Well Worm";
                break;
            case 10:
                this.priceCurrent = this.WeaponShowSave.Price10;
                this.qualityName = "Battle Scarred";
                break;
        }

        // Range(0, 100) yields 0–99 and values 0–10 set the flag, so stattrack comes up 11 times
        // in 100.
        int rdInt = UnityEngine.Random.Range(0, 100);
        this.istattrack = (rdInt <= 10) ? 1 : 0;
        this.StattrackObj.SetActive(this.istattrack == 1);
    }

    /// <summary>
    /// Loads the case art from the case name and the key art from the same name plus "k", sizing
    /// both to their sprites. It clears isKnife, so a case method that needs knife mode must set it
    /// after this call, as knives() does.
    /// </summary>
    private void LoadinforCaseKey(string nameCaseKey)
    {
        this.imageCase.GetComponent<Image>().sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/" + nameCaseKey);
        this.imageCase.SetNativeSize();
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/" + nameCaseKey + "k");
        this.Key.SetNativeSize();
        this.txtNameCaseKey.GetComponent<Text>().text = nameCaseKey;
        this.isKnife = false;
    }

    /// <summary>
    /// Sets an Image's color by Rarity 1–7, each at alpha 230; any other value leaves the color
    /// unchanged. It works on an Image directly, unlike the InventoryManager.SwichColor used for
    /// preview slots.
    /// </summary>
    public void SwichColor(Image obj, int color)
    {
        switch (color)
        {
            case 1:
                obj.GetComponent<Image>().color = new Color32(118, 125, 133, 230);
                return;
            case 2:
                obj.GetComponent<Image>().color = new Color32(92, 123, 157, 230);
                return;
            case 3:
                obj.GetComponent<Image>().color = new Color32(53, 67, 138, 230);
                return;
            case 4:
                obj.GetComponent<Image>().color = new Color32(146, 40, 158, 230);
                return;
            case 5:
                obj.GetComponent<Image>().color = new Color32(98, 50, 143, 230);
                return;
            case 6:
                obj.GetComponent<Image>().color = new Color32(181, 64, 64, 230);
                return;
            case 7:
                obj.GetComponent<Image>().color = new Color32(224, 189, 3, 230);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Builds a DataWeapon row from the arguments and writes it with SimpleSQLManager.Insert.
    /// </summary>
    private void SaveDataWeaponStats(string skinName, string weaponName, int weaponRarity, int weaponType, float weaponPrice, string qualityName, int iStattrack)
    {
        DataWeapon item = new DataWeapon
        {
            SkinName = skinName,
            WeaponName = weaponName,
            Rarity = weaponRarity,
            Type = weaponType,
            QualityName = qualityName,
            Isstattrack = iStattrack
        };
        this.dbManager.Insert(item);
    }

    /// <summary>
    /// Records one opening: the weapon id after placeholder resolution, its price, its quality name
    /// and the stattrack flag 0 or 1.
    /// </summary>
    private void SaveDataWeapon(int _weaponId, float _price, string _qualityName, int _isStattrack)
    {
        // Positional ? parameters; the argument order must match the column list.
        string commandText = "insert into dataweapon (weaponId, price, qualityname, isstattrack) values (?, ?, ?, ?)";
        this.dbManager.Execute(commandText, _weaponId, _price, _qualityName, _isStattrack);
    }

    /// <summary>
    /// Every case handler follows one pattern: hide the case picker, set the display name, load the
    /// case id's weapons, then load the art for that name. The ids in this group are 1–20, 33 and
    /// 34, which AddStats counts as regular cases.
    /// </summary>
    public void Chroma2Case()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Chroma 2 Case";
        this.AddWeapon(1);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Chroma3Case()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Chroma 3 Case";
        this.AddWeapon(2);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void ChromaCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Chroma Case";
        this.AddWeapon(3);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void CsGoCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "CSGO Weapon Case";
        this.AddWeapon(4);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void CsGo2Case()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "CSGO Weapon Case 2";
        this.AddWeapon(5);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void CsGo3Case()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "CSGO Weapon Case 3";
        this.AddWeapon(6);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void eSports2013()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "eSports 2013 Case";
        this.AddWeapon(7);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void eSports2013Winter()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "eSports 2013 Winter Case";
        this.AddWeapon(8);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void eSports2014Summer()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "eSports 2014 Summer Case";
        this.AddWeapon(9);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Falchion()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Falchion Case";
        this.AddWeapon(10);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Huntsman()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Huntsman Weapon Case";
        this.AddWeapon(11);
        this.LoadinforCaseKey(this.nameCase);
    }

    /// <summary>
    /// Same display name and art as Huntsman, but it loads case id 12.
    /// </summary>
    public void Huntsmanold()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Huntsman Weapon Case";
        this.AddWeapon(12);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Bravo()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Operation Bravo Case";
        this.AddWeapon(13);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Breakout()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Operation Breakout Weapon Case";
        this.AddWeapon(14);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Phoenix()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Operation Phoenix Weapon Case";
        this.AddWeapon(15);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Vanguard()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Operation Vanguard Weapon Case";
        this.AddWeapon(16);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Wildfire()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Operation Wildfire Case";
        this.AddWeapon(17);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Revolver()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Revolver Case";
        this.AddWeapon(18);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Shadow()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Shadow Case";
        this.AddWeapon(19);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void Offensive()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Winter Offensive Weapon Case";
        this.AddWeapon(20);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void gamma2()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Gamma 2 case";
        this.AddWeapon(33);
        this.LoadinforCaseKey(this.nameCase);
    }

    public void gamma3()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Gamma Case";
        this.AddWeapon(34);
        this.LoadinforCaseKey(this.nameCase);
    }

    /// <summary>
    /// Package and special cases replace the name-based key sprite with the "Revolver Casek" art,
    /// which is why this runs after LoadinforCaseKey. Package ids 21–27 and 31 count as souvenir
    /// openings.
    /// </summary>
    public void CacheCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Cache Souvenir Package";
        this.AddWeapon(21);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void CobblestoneCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Cobblestone Souvenir Package";
        this.AddWeapon(22);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void DustCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Dust II Souvenir Package";
        this.AddWeapon(31);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void InfernoCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Inferno Souvenir Package";
        this.AddWeapon(24);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void MirageCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Mirage Souvenir Package";
        this.AddWeapon(25);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void NukeCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Nuke Souvenir Package";
        this.AddWeapon(26);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void OverpassCase()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Overpass Souvenir Package";
        this.AddWeapon(27);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    /// <summary>
    /// Ids 28–30, 32, 35 and 40 count as special openings in AddStats.
    /// </summary>
    public void SMG()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "SMG special case";
        this.AddWeapon(28);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void M4A1()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "M4A1-S special case";
        this.AddWeapon(29);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void sniper_rifles()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "sniper rifles special case";
        this.AddWeapon(30);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void knives()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "knives special case";
        this.AddWeapon(32);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
        // Set last because LoadinforCaseKey clears it; in knife mode RandomWeaponByRarity draws
        // only from tier 5.
        this.isKnife = true;
    }

    public void AK_47()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "AK-47 special case";
        this.AddWeapon(35);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    public void Pistol()
    {
        this.PopupCase.SetActive(false);
        this.nameCase = "Pistol special case";
        this.AddWeapon(40);
        this.LoadinforCaseKey(this.nameCase);
        this.Key.sprite = Resources.Load<Sprite>("1.CUT_FILE/2.CASE_LIST/data case/key/Revolver Casek");
        this.Key.SetNativeSize();
    }

    /// <summary>
    /// Scratch list of the nonzero price slot numbers, rebuilt by each RandomPrice call.
    /// </summary>
    private List<int> listPrice = new List<int>();
    [SerializeField]
    private GameObject SlotPanel;
    public GameObject CaseSlot;
    public GameObject CaseImage;
    public GameObject CaseImageRarity;
    public GameObject CaseImageNameTxt;
    public GameObject PopupInfoCase;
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
    public GameObject btConfirm;
    [SerializeField]
    private Text txtInfo;
    public GameObject unlocking;
    /// <summary>
    /// Weapons of the case loaded by AddWeapon; they feed the preview slots, the tier lists and the
    /// weighted draw.
    /// </summary>
    public List<Weapon> weaponsFetchByID = new List<Weapon>();
    /// <summary>
    /// Runs parallel to slotsRun: entry i is the weapon shown in run slot i after RandomWeapon.
    /// </summary>
    public List<Weapon> weaponsRun = new List<Weapon>();
    private string nameCase;
    [SerializeField]
    private Image imageCase;
    [SerializeField]
    private Image Key;
    [SerializeField]
    private Text txtNameCaseKey;
    /// <summary>
    /// Selects knife-only mode in RandomWeaponByRarity; knives() sets it and LoadinforCaseKey
    /// clears it.
    /// </summary>
    public bool isKnife;
    /// <summary>
    /// Output of the random draw methods, read right after each draw.
    /// </summary>
    private Weapon WeaponRarity;
    /// <summary>
    /// Weapon shown in the result popup after placeholder resolution; RandomPrice and
    /// SaveDataWeapon read it.
    /// </summary>
    private Weapon WeaponShowSave;
    /// <summary>
    /// Set by RandomPrice and read by ShowInfoWeapon and AddStats.
    /// </summary>
    private float priceCurrent;
    private string qualityName;
    /// <summary>
    /// 1 for stattrack and 0 otherwise; set by RandomPrice.
    /// </summary>
    private int istattrack;
    [SerializeField]
    private GameObject StattrackObj;
    /// <summary>
    /// Tier lists filled by WeaponByRarity: tier 1 holds rarities 1–3, and tiers 2–5 hold rarities
    /// 4–7.
    /// </summary>
    private List<Weapon> weaponRarity1 = new List<Weapon>();
    private List<Weapon> weaponRarity2 = new List<Weapon>();
    private List<Weapon> weaponRarity3 = new List<Weapon>();
    private List<Weapon> weaponRarity4 = new List<Weapon>();
    public List<Weapon> weaponRarity5 = new List<Weapon>();
    /// <summary>
    /// Case id passed to the last AddWeapon; it picks the AddStats counter.
    /// </summary>
    private int idCaseCurrent;
    /// <summary>
    /// Preview objects made by WaitFor. The four lists are parallel by index and are returned
    /// together in AddWeapon.
    /// </summary>
    public List<GameObject> slots = new List<GameObject>();
    public List<GameObject> CaseImageList = new List<GameObject>();
    public List<GameObject> CaseImageRarityList = new List<GameObject>();
    public List<GameObject> CaseImageNameTxtList = new List<GameObject>();
    /// <summary>
    /// Their count sets how many draws RandomWeapon makes.
    /// </summary>
    public List<GameObject> slotsRun = new List<GameObject>();
    public GameObject PopupCase;
    private SimpleSQLManager dbManager;
    private System.Random _rd = new System.Random();
    private static CasesManager _instance;
    /// <summary>
    /// Scratch arrays for RandomWeaponNew: the per-weapon weights and their prefix sums, which are
    /// one element longer.
    /// </summary>
    private int[] arrWeight;
    private int[] arrSumWeight;
}
