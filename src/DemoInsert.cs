/*
 * Debug form for adding Weapon rows with Unity's immediate-mode GUI. OnGUI redraws the text fields
 * every frame, writes edits back into the string fields and parses them into numbers, using 0 or
 * false when parsing fails. The Insert button passes those values to SaveWeaponStats, and ResetGUI
 * then clears the fields and reloads the listed rows. Awake must find the DB manager before Start
 * calls ResetGUI, which reads the table.
 */
using System.Collections.Generic;
using SimpleSQL;
using System.Linq;
using UnityEngine;

public class DemoInsert : MonoBehaviour
{
    /// <summary>
    /// Reloaded only in ResetGUI, so the list shows the rows as they were at the last start or
    /// insert.
    /// </summary>
    private List<Weapon> _weaponList;
    /// <summary>
    /// Kept as strings because GUILayout.TextField edits text; each one is parsed on every OnGUI
    /// pass.
    /// </summary>
    private string _newWeaponID;
    private string _newWeaponName;
    private string _newWeaponRarity;
    private string _newWeaponType;
    private string _newWeaponPrice;
    private string _newWeaponIsStatrack;
    private string _newWeaponQuality;
    private SimpleSQLManager dbManager;
    private void Awake()
    {
        dbManager = GameObject.Find("DB Manager").GetComponent<SimpleSQLManager>();
        AppDataManager.Instance.Initialize();
    }
    private void Start()
    {
        // Start runs before the first OnGUI, so the list is filled before the foreach below reads
        // it.
        ResetGUI();
    }
    private void OnGUI()
    {
        GUILayout.BeginVertical();
        GUILayout.Space(10);
        GUILayout.BeginHorizontal();
        GUILayout.Space(10);
        GUILayout.BeginVertical();

        GUILayout.BeginHorizontal();
        GUILayout.Label("WeaponID : ", GUILayout.Width(150));
        _newWeaponID = GUILayout.TextField(_newWeaponID, GUILayout.Width(200));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("WeaponName : ", GUILayout.Width(150));
        _newWeaponName = GUILayout.TextField(_newWeaponName, GUILayout.Width(200));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("WeapomRarity : ", GUILayout.Width(150));
        _newWeaponRarity = GUILayout.TextField(_newWeaponRarity, GUILayout.Width(200));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("WeaponType : ", GUILayout.Width(150));
        _newWeaponType = GUILayout.TextField(_newWeaponType, GUILayout.Width(200));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("WeaponIsStatrack : ", GUILayout.Width(150));
        _newWeaponIsStatrack = GUILayout.TextField(_newWeaponIsStatrack, GUILayout.Width(200));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("WeaponPrice : ", GUILayout.Width(150));
        _newWeaponPrice = GUILayout.TextField(_newWeaponPrice, GUILayout.Width(200));
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();
        GUILayout.Label("WeaponQuality : ", GUILayout.Width(150));
        _newWeaponQuality = GUILayout.TextField(_newWeaponQuality, GUILayout.Width(200));
        GUILayout.EndHorizontal();

        // Empty or invalid text falls back to 0; for example, "12a" gives 0 and "12" gives 12.
        int weaponIDs;
        if (!int.TryParse(_newWeaponID, out weaponIDs))
        {
            weaponIDs = 0;
        }
        int weaponRarities;
        if (!int.TryParse(_newWeaponRarity, out weaponRarities))
        {
            weaponRarities = 0;
        }
        int weaponTypes;
        if (!int.TryParse(_newWeaponType, out weaponTypes))
        {
            weaponTypes = 0;
        }
        bool weaponStattracks;
        int weaponQualities;
        float weaponPrices;
        if (!int.TryParse(_newWeaponQuality, out weaponQualities))
            weaponQualities = 0;

        // float.TryParse without a culture argument uses the current culture, so the accepted
        // decimal separator follows the system settings.
        if (!float.TryParse(_newWeaponPrice, out weaponPrices))
            weaponPrices = 0;

        // Only "true" or "false", in any letter case, parse; "1" or empty text gives false.
        if (!bool.TryParse(_newWeaponIsStatrack, out weaponStattracks))
            weaponStattracks = false;

        GUILayout.BeginHorizontal();
        // Button returns true only in the frame it is clicked, so one click inserts one row.
        if (GUILayout.Button("Insert", GUILayout.Width(100)))
        {
            SaveWeaponStats(weaponIDs, _newWeaponName, weaponRarities, weaponTypes, weaponStattracks, weaponPrices, weaponQualities);
            ResetGUI();
        }
        GUILayout.EndHorizontal();

        GUILayout.Space(20);
        GUILayout.BeginHorizontal();
        GUILayout.Label("WeaponName", GUILayout.Width(100));
        GUILayout.Label("Rarity", GUILayout.Width(100));
        GUILayout.Label("Type", GUILayout.Width(100));
        GUILayout.Label("IsStatrack", GUILayout.Width(100));
        GUILayout.Label("Price", GUILayout.Width(100));
        GUILayout.Label("Quality", GUILayout.Width(100));
        GUILayout.EndHorizontal();
        GUILayout.Label("-------------------------------------------------------------------------------------------------------------------------------------------------");
        // Each row prints only name, rarity and type, under the first three headers.
        foreach (var weapon in _weaponList)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(weapon.WeaponName, GUILayout.Width(100));
            GUILayout.Label(weapon.Rarity.ToString(), GUILayout.Width(100));
            GUILayout.Label(weapon.Type.ToString(), GUILayout.Width(100));
            GUILayout.EndHorizontal();
        }
        GUILayout.EndVertical();
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }
    private void ResetGUI()
    {
        _newWeaponID = string.Empty;
        _newWeaponType = string.Empty;
        _newWeaponRarity = string.Empty;
        _newWeaponQuality = string.Empty;
        _newWeaponPrice = string.Empty;
        _newWeaponName = string.Empty;
        _newWeaponIsStatrack = string.Empty;
        // Copies the table into a new list so the GUI loop iterates a fixed snapshot.
        _weaponList = new List<Weapon>(dbManager.Table<Weapon>().Select(ps => ps));
    }
    /// <summary>
    /// Builds a Weapon whose Id is the parsed WeaponID, with an empty SkinName and the given name,
    /// rarity and type, then inserts it through the manager.
    /// </summary>
    private void SaveWeaponStats(int weaponID, string weaponName, int weaponRarities, int weaponTypes, bool weaponStattracks, float weaponPrices, int weaponQualities)
    {
        Weapon newWeapon = new Weapon
        {
            Id = weaponID,
            SkinName = string.Empty,
            WeaponName = weaponName,
            Rarity = weaponRarities,
            Type = weaponTypes,
        };
        dbManager.Insert(newWeapon);
    }
    private void CreateTable()
    {
        dbManager.CreateTable<Weapon>();
    }
}
