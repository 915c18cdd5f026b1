/*
 * Caches the database's weapons, cases and case-weapon links in memory and answers lookups from
 * those copies. Initialize must run first: it sets up the database, loads the three tables into
 * lists and then builds the id dictionaries.
 */
using System.Collections.Generic;
using UnityEngine;

public class AppDataManager
{
    public Dictionary<int,Cases> dicCase = new Dictionary<int,Cases>();
    public Dictionary<int,Weapon> dicWeapon = new Dictionary<int,Weapon>();
    private static AppDataManager _instance;

    public static AppDataManager Instance
    {
        get {
            if(_instance == null)
            {
                _instance = new AppDataManager();
            }

            return _instance;
        }
    }

    public List<Weapon> weapons;
    List<Cases> cases;
    List<CaseWeapon> caseweapons;
    public void Initialize() {
        DatabaseManager.Instance.Initialize();
        weapons = DatabaseManager.Instance.GetAllWeapons();
        cases = DatabaseManager.Instance.GetAllCases();
        caseweapons = DatabaseManager.Instance.GetAllCaseWeapon();
        // Dictionary.Add throws ArgumentException on a repeated Id. The dictionaries are never
        // cleared, so a second Initialize call throws, and so do duplicate ids in a table.
        DictionaryAdd();
    }
    
    /// <summary>
    /// Matches the link rows to weapons by id, and results follow link order. For case 3 with links
    /// (3,10) and (3,12), this returns weapon 10 then weapon 12; a repeated link adds the weapon
    /// twice.
    /// </summary>
    public List<Weapon> FetchWeaponByID(int idCase) {
        List<Weapon> listWeaponsInCase = new List<Weapon>();
        for(int i = 0; i < caseweapons.Count; i++) {
            if(caseweapons[i].CaseID == idCase) {
                for(int j = 0;j < weapons.Count; j++) {
                    if(weapons[j].Id == caseweapons[i].WeaponID) {
                        listWeaponsInCase.Add(weapons[j]);
                    }
                }
            }
        }
        return listWeaponsInCase;
    }

    public void DictionaryAdd() {
        foreach (var c in cases)
        {
            dicCase.Add(c.Id, c);
        }
        foreach (var w in weapons)
        {
            dicWeapon.Add(w.Id, w);
        }
    }
}
