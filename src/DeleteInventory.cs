/*
 * Runs the inventory's delete mode. OnDelete sets the static isDelete flag, dims and disables the
 * start button, swaps the titles and loads every DataWeapon row. While the flag is set,
 * InforWeapon slot clicks call SelectDelete and CheckSelectAll to fill dataSelected. DeleteButton
 * opens the confirmation popup, and DeleteConfirm adds each chosen row's Price to
 * GameData.iCoinwasted, deletes the row by Id and restores normal mode. OffDelete and CancelDelete
 * leave without deleting and clear the selection.
 */
using DarkTonic.MasterAudio;
using SimpleSQL;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class DeleteInventory : MonoBehaviour
{
    /// <summary>
    /// Static, so it outlives any one instance; it tracks whether the select-all button is in its
    /// cancel state, and OnDelete resets it.
    /// </summary>
    private static bool isSelectAll = false;
    [SerializeField] private GameObject TitInventory;
    [SerializeField] private GameObject TitDelete;
    [SerializeField] private Button StartDeletebtn;
    [SerializeField] private Button ExitDeletebtn;
    [SerializeField] private GameObject PopupConfirm;
    [SerializeField] private Text txtConfirm;
    [SerializeField] private Text txtSelectAll;
    [SerializeField] private Text txtCountSelected;
    private SimpleSQLManager dbManager;
    /// <summary>
    /// Holds the last row matched in SelectDelete; if an id matches nothing, the previous match (or
    /// this empty row) is what gets added or removed.
    /// </summary>
    private DataWeapon WeaponSelected = new DataWeapon();
    /// <summary>
    /// Snapshot taken in OnDelete; SelectDelete looks ids up here and CheckSelectAll compares its
    /// count with dataSelected.
    /// </summary>
    public List<DataWeapon> dataAllWeaonList = new List<DataWeapon>();
    private List<DataWeapon> dataSelected = new List<DataWeapon>();
    private Button startDeleteButton;

    #region instance

    private static DeleteInventory _instance;
    public static DeleteInventory Instance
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
    #endregion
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
        // Deletes go through this scene object, found by name, while OnDelete reads rows through
        // InventoryManager's dbManager.
        dbManager = GameObject.Find("DB Manager").GetComponent<SimpleSQLManager>();
        txtCountSelected.text = "" + dataSelected.Count + " Selected";
        startDeleteButton = StartDeletebtn.GetComponent<Button>();
    }
    public void OnDelete()
    {
        MasterAudio.PlaySound("menu click");
        InventoryManager.Instance.HideAll();
        isDelete = true;
        StartDeletebtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.7f);
        startDeleteButton.interactable = false;
        TitDelete.SetActive(true);
        TitInventory.SetActive(false);
        dataAllWeaonList = new List<DataWeapon>(InventoryManager.Instance.dbManager.Table<DataWeapon>().Select(ps => ps));
        txtCountSelected.text = "" + dataSelected.Count + " Selected";
        txtSelectAll.text = "Select All";
        isSelectAll = false;
    }
    public void OffDelete()
    {
        MasterAudio.PlaySound("menu click");
        isDelete = false;
        StartDeletebtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        startDeleteButton.interactable = true;
        TitDelete.SetActive(false);
        InventoryManager.Instance.CheckInventory();
        TitInventory.SetActive(true);
        PopupConfirm.SetActive(false);
        dataSelected.Clear();
    }
    public void SelectDelete(int id,bool isSelected)
    {
        MasterAudio.PlaySound("menu click");
        foreach (DataWeapon i in dataAllWeaonList)
        {
            if(id == i.Id)
            {
                WeaponSelected = i;
            }
        }
        if (isSelected)
        {
            dataSelected.Add(WeaponSelected);
        }
        else
        {
            // DataWeapon does not override Equals, so Remove matches by reference; this works
            // because WeaponSelected is the same object taken from dataAllWeaonList.
            dataSelected.Remove(WeaponSelected);
        }
        txtCountSelected.text = "" + dataSelected.Count + " Selected";
    }
    public void CheckSelectAll()
    {
        MasterAudio.PlaySound("menu click");
        // Example: with 5 rows loaded, 4 selected shows Select All and 5 selected shows Cancel
        // All.
        if(dataSelected.Count < dataAllWeaonList.Count)
        {
            txtSelectAll.text = "Select All";
            isSelectAll = false;
        }
        else
        {
            txtSelectAll.text = "Cancel All";
            isSelectAll = true;
        }
    }
    public void SelectAllbtn()
    {
        MasterAudio.PlaySound("menu click");
        dataSelected.Clear();
        InventoryManager.Instance.CheckInventory();
        // Both branches start from an empty selection and a refreshed inventory; the count text
        // below shows dataSelected as it stands at the end of the call.
        if(isSelectAll == false)
        {
            InventoryManager.Instance.SelectAllWeapon();
            isSelectAll = true;
        }
        else
        {
            if (isSelectAll == true)
            {
                txtSelectAll.text = "Select All";
                dataSelected.Clear();
                InventoryManager.Instance.CheckInventory();
                isSelectAll = false;
            }
        }
        txtCountSelected.text = "" + dataSelected.Count + " Selected";
    }
    public void DeleteButton()
    {
        MasterAudio.PlaySound("menu click");
        PopupConfirm.SetActive(true);
        // The popup opens even with nothing selected; confirming then deletes nothing and only
        // resets the view.
        if(dataSelected.Count > 0)
        {
            txtConfirm.text = "" + dataSelected.Count + " This item will be \n deleted immediately.\nYou can't undo this action";
        }
        else
        {
            txtConfirm.text = " No Weapon Select !";
        }   
    }
    public void DeleteConfirm()
    {
        MasterAudio.PlaySound("menu click");
        foreach (DataWeapon i in dataSelected)
        {
            // Prices add up before each delete; for example, rows priced 1.5 and 2 add 3.5 to
            // iCoinwasted. The Id is passed as a query parameter.
            GameData.Instance.iCoinwasted += i.Price;
            dbManager.Execute("DELETE FROM DataWeapon WHERE Id = ?", i.Id);
        }
        InventoryManager.Instance.CheckInventory();
        PopupConfirm.SetActive(false);
        dataSelected.Clear();
        txtCountSelected.text = "" + dataSelected.Count + " Selected";
        TitDelete.SetActive(false);
        TitInventory.SetActive(true);
        isDelete = false;
        StartDeletebtn.GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
        startDeleteButton.interactable = true;
        // Returns the slot panel to the stored panelInventoryPosY height and keeps its x.
        InventoryManager.Instance.SlotPanel.transform.position = new Vector2(InventoryManager.Instance.SlotPanel.transform.position.x, InventoryManager.Instance.panelInventoryPosY);
    }
    public void CancelDelete()
    {
        MasterAudio.PlaySound("menu click");
        InventoryManager.Instance.CheckInventory();
        dataSelected.Clear();
        txtCountSelected.text = "" + dataSelected.Count + " Selected";
        PopupConfirm.SetActive(false);
    }
    /// <summary>
    /// InforWeapon.Click reads this to choose between the info popup and toggling a slot's
    /// selection.
    /// </summary>
    public static bool isDelete = false;

}
