/*
 * Builds a Unity inventory screen from a local SQLite database through SimpleSQL. Filter buttons
 * set three codes (iSpecial, iType, iRarity), and each then calls CheckInventory. CheckInventory
 * picks one of eight joined Weapon/DataWeapon queries, stores the rows in _weaponList, then calls
 * LoadWeapon. LoadWeapon destroys the old slot objects and builds one slot per row, with its
 * image, rarity frame, name, price and id children. ShowPopupinfo fills the detail popup for a
 * chosen row and remembers it, so DeleteWeaponData_Query can delete that row and rebuild the list.
 * Start must run first, because it finds the database manager that every query uses.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;
using DG.Tweening;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;

public class InventoryManager : MonoBehaviour {

	public List<GameObject> slots = new List<GameObject>();
	/// <summary>
	/// Cached by the Instance getter below; stays null until first access.
	/// </summary>
	private static InventoryManager _instance;

	public static InventoryManager Instance{
		get{
			// Lazy lookup: the first access searches the scene with FindObjectOfType and later
			// accesses reuse the result, which is null if no InventoryManager exists.
			if (_instance == null) {
				_instance = FindObjectOfType<InventoryManager> ();
			}
			return _instance;
		}
	}


	public GameObject PopupSpecial;
	public GameObject PopupType;
	public GameObject PopupRarity;
	public GameObject PopupProfile;
	public GameObject PopupStat;
	public GameObject PopupInfoInventory;
	/// <summary>
	/// Open/closed state of the three filter popups, used by the Click methods to toggle and reset
	/// when a filter is chosen.
	/// </summary>
	bool isSpecial;
	bool isType;
	bool isRarity;

	public GameObject btNext;
	public GameObject btPreviour;
	[SerializeField]
	public GameObject SlotPanel;
	public GameObject CaseSlot;

	public GameObject CaseImage;
	public GameObject CaseImageRarity;
	public GameObject CaseImageNameTxt;
	public GameObject CaseTxtPrice;
	public GameObject txtCaseId;
	public GameObject IsStattrackImg;
	[SerializeField]
	private RectTransform PanelScrollview;

	public List<DataWeapon> _weaponList;
	[SerializeField]
	private Text txtNumberPage,txtNumberItem,txtSumPrice;
	
	public SimpleSQLManager dbManager;
	/// <summary>
	/// Backing value only; the iPage getter overwrites it from PlayerPrefs on every read, so the
	/// stored preference is the real page number.
	/// </summary>
	int _iPage = 1;
	/// <summary>
	/// Stattrak filter code: -1 means no filter, 0 means non-stattrak only, 1 means stattrak only,
	/// compared against d.isstattrack in CheckInventory.
	/// </summary>
	int iSpecial = -1;
	public int iPage{
		get{
			// Defaults to 1 when no "iPage" key has been saved yet.
			_iPage = PlayerPrefs.GetInt ("iPage",1);
			return _iPage;
		}
		set{
			_iPage = value;
			// Writes through to PlayerPrefs so the page survives a restart.
			PlayerPrefs.SetInt ("iPage",value);
		}
	}

	/// <summary>
	/// Number of 12-item pages, recomputed by LoadWeapon and shown by CheckPage.
	/// </summary>
	public int ipageMax;
	[SerializeField]
	private float sumPrice;
	[SerializeField]
	private Text txtSpecial,txtType,txtRarity;
	/// <summary>
	/// Type and rarity filter codes: 0 means no filter, 1 to 7 are matched against W.Type and
	/// W.Rarity.
	/// </summary>
	int iType,iRarity;
	public DataWeapon weaponData = new DataWeapon();
	/// <summary>
	/// The slot object and DataWeapon Id last opened in the info popup; DeleteWeaponData_Query acts
	/// on these two.
	/// </summary>
	GameObject objCurrent;
	int idWeaponCurrent;
	string nameType;
	[SerializeField]
	private Image imageWeapon;
	[SerializeField]
	private GameObject imageWeaponRarity1;
	[SerializeField]
	private GameObject imageWeaponRarity2;
	[SerializeField]
	private Text  txtNameWeapon;
	[SerializeField]
	private Text  txtNameCase;
	[SerializeField]
	private Text  txtPrice;
	[SerializeField]
	private Text  txtQuality;
	[SerializeField]
	private Text  textType;
	[SerializeField]
	private GameObject  RarityTop;
	[SerializeField]
	private GameObject  RarityCenter;
	[HideInInspector]
	public float panelInventoryPosY;


	void Start () {
		// The scene must contain an object named "DB Manager" with a SimpleSQLManager before
		// AllWeapon runs its first query.
		dbManager = GameObject.Find ("DB Manager").GetComponent<SimpleSQLManager> ();
		// Loads the unfiltered stattrak view; iType and iRarity are still 0 here, so the first
		// branch of CheckInventory runs.
		AllWeapon ();
		btPreviour.SetActive (false);
		panelInventoryPosY = SlotPanel.transform.position.y;
	}
	/// <summary>
	/// Rebuilds every slot from _weaponList. The list must already be filled by CheckInventory.
	/// Every row gets a slot, not only the 12 of the current page.
	/// </summary>
	public void LoadWeapon(){
		// The page resets to 1 only when there are rows; an empty result keeps the stored page.
		if (_weaponList.Count != 0) {
			iPage = 1;
		}
		//Destroy previous slots
		for (int i = 0; i < slots.Count; i++) {
			// Unity defers Destroy to the end of the frame, so the old slots may still be visible
			// for the rest of this frame.
			Destroy (slots[i]);
		}
		// Clearing keeps slots[i] aligned with _weaponList[i] for the loop below and for
		// SelectAllWeapon.
		slots.Clear ();
		sumPrice = 0;

		// Page count is the ceiling of Count/12, with at least 1 page. For example, 25 rows give
		// 25/12 = 2 plus 1 for the remainder, so 3 pages; 24 rows give exactly 2; 0 rows give 1.
		if (_weaponList.Count == 0) {
			ipageMax = 1;
		} else {
			if (_weaponList.Count % 12 != 0) {
				ipageMax = (_weaponList.Count / 12) + 1;
			} else {
				ipageMax = (_weaponList.Count / 12);
			}
		}
		CheckPage ();
		txtNumberItem.text = ""+ _weaponList.Count + " items";
		// Spawn slots from database
		for (int i = 0; i < _weaponList.Count; i++) {
			slots.Add (Instantiate (CaseSlot));
			slots [i].transform.SetParent (SlotPanel.transform);
			slots [i].transform.localScale = new Vector3(1f,1f,1f);

			//--- Case....
			GameObject CaseImageVer = Instantiate (CaseImage);
			CaseImageVer.transform.SetParent (slots [i].transform);
			CaseImageVer.transform.localScale = new Vector3(1f,1f,1f);

			//--- Image Weapon
			if (_weaponList [i].WeaponName == "Karambit"
				|| _weaponList [i].WeaponName == "Bayonet" 
				|| _weaponList [i].WeaponName == "Bowie" 
				|| _weaponList [i].WeaponName == "Butterfly" 
				|| _weaponList [i].WeaponName == "Falchion" 
				|| _weaponList [i].WeaponName == "Flip" 
				|| _weaponList [i].WeaponName == "Gut" 
				|| _weaponList [i].WeaponName == "Huntsman" 
				|| _weaponList [i].WeaponName == "M9 Bayonet" 
				|| _weaponList [i].WeaponName == "Shadow Daggers")
			{
				CaseImageVer.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Knives_3/" + _weaponList [i].WeaponName+"/"+ _weaponList [i].SkinName);
			} else {
				CaseImageVer.GetComponent<Image> ().sprite = Resources.Load<Sprite> ("AllWeapon/" + _weaponList [i].SkinName + " " + _weaponList [i].WeaponName);
			}
			//---y chinh cao do hinh anh

			CaseImageVer.GetComponent<RectTransform> ().anchoredPosition = new Vector2 (0f, 20f);
			//--- Rarity..
			GameObject CaseImageRar = Instantiate (CaseImageRarity);
			CaseImageRar.transform.SetParent (slots [i].transform);
			// The rarity frame is stretched slightly wider than the slot and tinted by rarity
			// code.
			CaseImageRar.transform.localScale = new Vector3(1.2f,1.1f,1f);
			SwichColor (CaseImageRar, _weaponList [i].Rarity);
			CaseImageRar.GetComponent<RectTransform> ().anchoredPosition = new Vector2(0.000009536743f,-53f);
			//--- txt NameCase.....

			GameObject CaseImageName = Instantiate (CaseImageNameTxt);
			CaseImageName.transform.SetParent (slots [i].transform);
			CaseImageName.transform.localScale = new Vector3(1f,1f,1f);
			// Isstattrack is stored as an integer, and only the value 1 counts as stattrak for the
			// label.
			if (_weaponList [i].Isstattrack == 1) {
				CaseImageName.GetComponent<Text> ().text = "StatTrak  " + _weaponList [i].WeaponName + "\n" + _weaponList [i].SkinName;
			} else {
				CaseImageName.GetComponent<Text> ().text = "" + _weaponList [i].WeaponName + "\n" + _weaponList [i].SkinName;
			}
			CaseImageName.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.000009536743f,-53f);


			//--- txt Case Price
			GameObject CaseImagePrice = Instantiate (CaseTxtPrice);
			CaseImagePrice.transform.SetParent (slots [i].transform);
			CaseImagePrice.transform.localScale = new Vector3(1f,1f,1f);
			CaseImagePrice.GetComponent<Text> ().text = "" + _weaponList [i].Price + "$";
			// The running total covers every listed row, so it always matches the filtered set and
			// not only the current page.
			sumPrice = sumPrice + _weaponList[i].Price ;

			//---y chinh cao do chu
			CaseImagePrice.GetComponent<RectTransform>().anchoredPosition = new Vector2(0.2f, -13f);
			GameObject txtCaseIdObj = Instantiate (txtCaseId);
			txtCaseIdObj.transform.SetParent (slots [i].transform);

			// Holds D.Id, the DataWeapon row id selected as Id by CheckInventory, not the Weapon
			// template id.
			txtCaseIdObj.GetComponent<Text> ().text = ""+ _weaponList[i].Id;
		}

		// The total is rounded to two decimals for display. For example, a sum of 3.456 and 1.2
		// shows as "4.66$".
		txtSumPrice.text = "" + Math.Round (sumPrice, 2) + "$";

	}

	#region Sel Rarity
	/// <summary>
	/// Tints an Image by rarity code 1 to 7, all with alpha 230. Any other code leaves the current
	/// colour unchanged, so a reused object keeps its old tint.
	/// </summary>
	public void SwichColor(GameObject obj, int color){
		switch (color) {
		case 1:
			obj.GetComponent<Image> ().color = new Color32 (118, 125, 133, 230);
			break;
		case 2:
			obj.GetComponent<Image> ().color = new Color32 (92, 123, 157, 230);
			break;
		case 3:
			obj.GetComponent<Image> ().color = new Color32 (53, 67, 138, 230);
			break;
		case 4:
			obj.GetComponent<Image> ().color = new Color32 (146, 40, 158, 230);
			break;
		case 5:
			obj.GetComponent<Image> ().color = new Color32 (98,50, 143, 230);
			break;
		case 6:
			obj.GetComponent<Image> ().color = new Color32 (181,64, 64, 230);
			break;
		case 7:
			obj.GetComponent<Image> ().color = new Color32 (224,189, 3, 230);
			break;
		}

	}
	#endregion
	#region Select All
	/// <summary>
	/// Sends a synthetic pointer click to each slot through ExecuteEvents, so each slot runs its
	/// own click handler. It relies on slots having at least as many entries as _weaponList, which
	/// LoadWeapon guarantees.
	/// </summary>
	public void SelectAllWeapon(){
		MasterAudio.PlaySound ("menu click");
		for (int i = 0; i < _weaponList.Count; i++) {
			var ped = new PointerEventData (EventSystem.current);
			ExecuteEvents.Execute (slots[i].gameObject,ped,ExecuteEvents.pointerClickHandler);
		}
	}
	/// <summary>
	/// Shows "Page x/y" and the paging buttons.
	/// </summary>
	public void CheckPage(){
		txtNumberPage.text = "Page " + iPage + "/" + ipageMax ;
		// Next hides on the last page. If iPage is above ipageMax, neither branch runs and the
		// button keeps its previous state.
		if (iPage == ipageMax) {
			btNext.SetActive (false);
		} else if (iPage < ipageMax) {
			btNext.SetActive (true);
		}
		// Previous appears only after page 1.
		if (iPage > 1) {
			btPreviour.SetActive (true);
		} else if (iPage <= 1) {
			btPreviour.SetActive (false);
		}
	}
	#endregion
	#region ON/OFF POPUP
	/// <summary>
	/// Toggles the special popup. It always closes the other two, so these Click methods leave at
	/// most one filter popup open.
	/// </summary>
	public void ClickSpecial(){
		if (!isSpecial) {
			PopupSpecial.SetActive (true);
			isSpecial = true;
		} else {
			PopupSpecial.SetActive (false);
			isSpecial = false;
		}
		PopupType.SetActive (false);
		PopupRarity.SetActive (false);
		isType = false;
		isRarity = false;
	}
	/// <summary>
	/// Same toggle rule as ClickSpecial, for the type popup.
	/// </summary>
	public void ClickType(){
		if (!isType) {
			PopupType.SetActive (true);
			isType = true;
		} else {
			PopupType.SetActive (false);
			isType = false;
		}
		PopupSpecial.SetActive (false);
		PopupRarity.SetActive (false);
		isSpecial = false;
		isRarity = false;
	}
	/// <summary>
	/// Same toggle rule as ClickSpecial, for the rarity popup.
	/// </summary>
	public void ClickRarity(){
		if (!isRarity) {
			PopupRarity.SetActive (true);
			isRarity = true;
		} else {
			PopupRarity.SetActive (false);
			isRarity = false;
		}
		PopupType.SetActive (false);
		PopupSpecial.SetActive (false);
		isSpecial = false;
		isType = false;
	}
	public void HideAll(){
		PopupType.SetActive (false);
		PopupSpecial.SetActive (false);
		PopupRarity.SetActive (false);
		isSpecial = false;
		isRarity = false;
		isType = false;
	}
	/// <summary>
	/// Entry point when the inventory tab opens: it clears only the stattrak filter, keeps the type
	/// and rarity filters, closes all popups and scrolls the panel back to its start.
	/// </summary>
	public void StartTabInventory(){
		AllWeapon ();
		isSpecial = false;
		isType = false;
		isRarity = false;
		PopupSpecial.SetActive (false);
		PopupType.SetActive (false);
		PopupRarity.SetActive (false);
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);

	}
	#endregion

	#region QUERY
	void SelectWeapon(int dataWeaponId){
		dbManager.Execute ("Select * from Weapon as a, DataWeapon as b where a.Id=b.Id=?", dataWeaponId);
	}

	/// <summary>
	/// Finds the row by DataWeapon Id with a linear scan; the last match wins. If no row matches,
	/// weaponData keeps the previously shown row.
	/// </summary>
	public void ShowPopupinfo(int id, GameObject obj){
		PopupInfoInventory.SetActive (true);
		foreach (DataWeapon data in _weaponList) {
			if (data.Id == id) {
				weaponData = data;
			}
		}
		#region Chuyen Mã Qua Mấy Cái Chuổi
		// Converts the Type code into a label. A code outside 1 to 7 leaves nameType as it was
		// from the previous popup.
		switch (weaponData.Type) {
		case 1://Pistol
			nameType = "Pistol";
			break;
		case 2://Rifle
			nameType ="Rifle";
			break;
		case 3://Sniper Rifle
			nameType ="Sniper Rifle";
			break;
		case 4://SMG
			nameType = "SMG";
			break;
		case 5://Shotgun
			nameType = "Shotgun";
			break;
		case 6://Machinegun
			nameType = "Machinegun";
			break;
		case 7://Knive
			nameType = "Knive";
			break;
		}
		#endregion Chuyen Mã Qua Mấy Cái Chuổi
		// Display popup info weappon inventory
		if (weaponData.WeaponName == "Karambit"
			|| weaponData.WeaponName == "Bayonet" 
			|| weaponData.WeaponName == "Bowie" 
			|| weaponData.WeaponName == "Butterfly" 
			|| weaponData.WeaponName == "Falchion" 
			|| weaponData.WeaponName == "Flip" 
			|| weaponData.WeaponName == "Gut" 
			|| weaponData.WeaponName == "Huntsman" 
			|| weaponData.WeaponName == "M9 Bayonet" 
			|| weaponData.WeaponName == "Shadow Daggers") {
			
			imageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite> ("Knives_3/"+ weaponData.WeaponName+ "/"+weaponData.SkinName);
		} else {
			imageWeapon.GetComponent<Image>().sprite = Resources.Load<Sprite> ("AllWeapon/" + weaponData.SkinName + " " + weaponData.WeaponName);
		}
		txtNameWeapon.GetComponent<Text>().text = ""+ weaponData.WeaponName +" | " + weaponData.SkinName ;
		//---Chuyen mau cac khung
		if (weaponData.Isstattrack == 1) {
			IsStattrackImg.SetActive (true);
		} else {
			IsStattrackImg.SetActive (false);
		}
		// All four frames share the rarity tint from SwichColor.
		SwichColor (imageWeaponRarity1,weaponData.Rarity );
		SwichColor (imageWeaponRarity2,weaponData.Rarity);
		SwichColor (RarityTop,weaponData.Rarity);
		SwichColor (RarityCenter,weaponData.Rarity);
		txtPrice.GetComponent<Text>().text = ""+ weaponData.Price + "$";
		textType.GetComponent<Text>().text =""+ nameType;
		txtQuality.GetComponent<Text>().text = ""+ weaponData.QualityName;

		// Saves the id and slot so a later delete targets this row.
		idWeaponCurrent = id;
		objCurrent = obj;
		//---Co Code them xoay xoay
		imageWeaponRarity1.transform.localEulerAngles = Vector3.zero;
		imageWeaponRarity2.transform.localEulerAngles = Vector3.zero;
		imageWeaponRarity1.transform.DOKill ();
		imageWeaponRarity2.transform.DOKill ();
		// Endless incremental loops turn 20 degrees every 0.4 seconds, which is 50 degrees per
		// second, with the two frames spinning in opposite directions.
		imageWeaponRarity1.transform.DOLocalRotate (Vector3.forward * 20f,0.4f,RotateMode.Fast).SetLoops (-1,LoopType.Incremental).SetEase (Ease.Linear);
		imageWeaponRarity2.transform.DOLocalRotate (-Vector3.forward * 20f,0.4f,RotateMode.Fast).SetLoops (-1,LoopType.Incremental).SetEase (Ease.Linear);
		MasterAudio.PlaySound("drop_blue");
	}

	/// <summary>
	/// Deletes the DataWeapon row saved by ShowPopupinfo. Only a popup opened since the last delete
	/// gives a meaningful target.
	/// </summary>
	public void DeleteWeaponData_Query(){
		dbManager.Execute ("DELETE FROM DataWeapon WHERE Id = ?", idWeaponCurrent);
		Destroy (objCurrent);
		// Re-queries with the current filters and rebuilds every slot, so the item count, page
		// count and price total are all updated.
		CheckInventory ();
		PopupInfoInventory.SetActive (false);
	}


	public void OpenProfile(){
		MasterAudio.PlaySound ("menu click");
		PopupProfile.SetActive (true);
	}
	public void OpenStats(){
		MasterAudio.PlaySound ("menu click");
		PopupStat.SetActive (true);
		// The popup is activated before the stats are loaded into it.
		StatsManager.Instance.LoadinforStats ();
	}
	public void ExitPopupInfo(){
		MasterAudio.PlaySound ("menu click");
		PopupInfoInventory.SetActive (false);
		// Stops the rotations started in ShowPopupinfo and leaves the frames upright for the next
		// open.
		imageWeaponRarity1.transform.localEulerAngles = Vector3.zero;
		imageWeaponRarity2.transform.localEulerAngles = Vector3.zero;
		imageWeaponRarity1.transform.DOKill ();
		imageWeaponRarity2.transform.DOKill ();
	}
	public void ExitProfile(){
		MasterAudio.PlaySound ("menu click");
		PopupProfile.SetActive (false);
	}
	public void ExitStats(){
		MasterAudio.PlaySound ("menu click");
		PopupStat.SetActive (false);
	}
	#endregion
	#region Control Filter
	/// <summary>
	/// Chooses one of eight queries, one for each combination of the three filters being set or
	/// unset, so _weaponList is always replaced. Each ? is bound in argument order. For example,
	/// Stattrack then Rifles2 gives iSpecial=1, iType=2 and iRarity=0, which runs the last branch
	/// as "w.type=2 and d.isstattrack=1".
	/// </summary>
	public void CheckInventory(){
		
		// 1 điều kiện
		if (this.iSpecial == -1 && this.iType == 0 && this.iRarity == 0) {
			string sqlC = "select ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.Isstattrack, D.QualityName, D.Price ";
			// The join keeps only owned items: each DataWeapon row points at its Weapon template
			// through WeaponId.
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			_weaponList = dbManager.Query<DataWeapon>(sqlC);

		} else if (this.iSpecial == -1 && this.iType == 0 && this.iRarity != 0) {
			string sqlC = "SELECT ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			sqlC += "WHERE W.Rarity = ?";
			_weaponList = dbManager.Query<DataWeapon>(sqlC, this.iRarity);

		} else if (this.iSpecial == -1 && this.iType != 0 && this.iRarity == 0) {
			string sqlC = "select ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			sqlC += "where w.type=?";
			_weaponList = dbManager.Query<DataWeapon>(sqlC, this.iType);

		} else if (this.iSpecial == -1 && this.iType != 0 && this.iRarity != 0) {
			string sqlC = "select ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			sqlC += "where w.type= ? and w.rarity=?";
			_weaponList = dbManager.Query<DataWeapon>(sqlC, iType, iRarity);
		}

		// 2 điều kiện
		else if (this.iSpecial != -1 && this.iType == 0 && this.iRarity == 0) {
			string sqlC = "select ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			sqlC += "where d.isstattrack=?";
			_weaponList = dbManager.Query<DataWeapon>(sqlC, this.iSpecial);

		} else if (this.iSpecial != -1 && this.iType == 0 && this.iRarity != 0) {
			string sqlC = "select ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			sqlC += "where w.rarity=? and d.isstattrack=?";
			_weaponList = dbManager.Query<DataWeapon>(sqlC, iRarity, iSpecial);

		} else if (this.iSpecial != -1 && this.iType != 0 && this.iRarity != 0) {
			string sqlC = "select ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			sqlC += "where w.rarity= ? and w.type= ? and d.isstattrack= ?";
			_weaponList = dbManager.Query<DataWeapon>(sqlC, iRarity, iType, iSpecial);

		} else if (this.iSpecial != -1 && this.iType != 0 && this.iRarity == 0) {
			string sqlC = "select ";
			sqlC += "D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack ";
			sqlC += "FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
			sqlC += "where w.type= ? and d.isstattrack= ?";
			_weaponList = dbManager.Query<DataWeapon>(sqlC, iType, iSpecial);
		}
		LoadWeapon ();
	}

	#region Part 1: STATTRACT
	/// <summary>
	/// Clears only the stattrak filter. Unlike the other filter methods, it does not reset the
	/// panel position; StartTabInventory does that itself.
	/// </summary>
	public void AllWeapon(){
		MasterAudio.PlaySound ("menu click");
		txtSpecial.text = "Special";
		PopupSpecial.SetActive (false);
		isSpecial = false;
		iSpecial = -1;
		CheckInventory ();

	}
	/// <summary>
	/// Code 1 keeps rows whose d.isstattrack equals 1; the other active filters are kept.
	/// </summary>
	public void Stattrack(){
		MasterAudio.PlaySound ("menu click");
		txtSpecial.text = "Stattraks";
		PopupSpecial.SetActive (false);
		isSpecial = false;
		iSpecial = 1;
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	/// <summary>
	/// Code 0 keeps non-stattrak rows, which is different from -1, meaning no filter.
	/// </summary>
	public void Stattrack_Non(){
		MasterAudio.PlaySound ("menu click");
		txtSpecial.text = "Non-Stattraks";
		PopupSpecial.SetActive (false);
		isSpecial = false;
		iSpecial = 0;
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	#endregion 
	#region Part 2: Type
	/// <summary>
	/// Each type method sets its label, closes the type popup, stores code 0 (no filter) or 1 to 7,
	/// re-queries and returns the panel to its start.
	/// </summary>
	public void AllType(){
		txtType.text = "Type";
		MasterAudio.PlaySound ("menu click");
		PopupType.SetActive (false);
		iType = 0;
		isType = false;
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Pistols1(){
		txtType.text = "Pistols";
		MasterAudio.PlaySound ("menu click");
		PopupType.SetActive (false);
		iType = 1;
		isType = false;
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Rifles2(){
		txtType.text = "Rifles";
		MasterAudio.PlaySound ("menu click");
		PopupType.SetActive (false);
		isType = false;
		iType = 2;
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void SniperRifles3(){
		txtType.text = "SniperRifles";
		PopupType.SetActive (false);
		isType = false;
		iType = 3;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void SMGs4(){
		txtType.text = "SMGs";
		PopupType.SetActive (false);
		isType = false;
		iType = 4;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Shotguns5(){
		txtType.text = "Shotguns";
		PopupType.SetActive (false);
		isType = false;
		iType = 5;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Machineguns6(){
		txtType.text = "Machineguns";
		PopupType.SetActive (false);
		isType = false;
		iType = 6;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Knives7(){
		txtType.text = "Knives";
		PopupType.SetActive (false);
		isType = false;
		iType = 7;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	#endregion
	#region Part 3: RARITY
	/// <summary>
	/// Each rarity method stores code 0 (no filter) or 1 to 7. These are the same codes that
	/// SwichColor maps to frame colours, from White at 1 to Gold at 7.
	/// </summary>
	public void AllRarity(){
		txtRarity.text = "Rarity";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 0;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void White1(){
		txtRarity.text = "White";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 1;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void LightBlue2(){
		txtRarity.text = "LightBlue";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 2;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Blue3(){
		txtRarity.text = "Blue";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 3;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Purple4(){
		txtRarity.text = "Purple";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 4;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Pink5(){
		txtRarity.text = "Pink";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 5;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Red6(){
		txtRarity.text = "Red";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 6;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}
	public void Gold7(){
		txtRarity.text = "Gold";
		PopupRarity.SetActive (false);
		isRarity = false;
		iRarity = 7;
		MasterAudio.PlaySound ("menu click");
		CheckInventory ();
		SlotPanel.transform.position = new Vector2(SlotPanel.transform.position.x,panelInventoryPosY);
	}

	#endregion
	#endregion
}
