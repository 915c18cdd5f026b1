/*
 * Wraps a SimpleSQL connection that holds the weapon, case and case-weapon tables. Initialize
 * finds the manager component in the scene, then creates and seeds the tables only when the
 * database has none. Every query and insert method uses dbManager, so Initialize must have run
 * first. AppDataManager reads the three full tables from here.
 */
using SimpleSQL;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class DatabaseManager
{ 
    public SimpleSQLManager dbManager;
    private static DatabaseManager _instance;

    public static DatabaseManager Instance
    {
        get 
        {
            if(_instance == null)
            {
                _instance = new DatabaseManager();
            }
            return _instance;
        }
    }

    public void Initialize()
    {
        // Needs a scene object named "DB Manager" that carries a SimpleSQLManager; if none exists,
        // Find returns null and this line throws.
        dbManager = GameObject.Find("DB Manager").GetComponent<SimpleSQLManager>();
        // A new install has no tables yet: they are created and filled once, and later starts
        // keep what the player owns.
        if (dbManager.Query<Cases>("SELECT name AS Name FROM sqlite_master WHERE type = ?", "table").Count == 0)
        {
            CreateDatabase();
        }
    }

    public List<Weapon> SelectWeaponInCase() {
        // Returns only the weapons whose Quality column equals 1.
        List<Weapon> SpectialCase = dbManager.Query<Weapon>(@"SELECT * FROM Weapon WHERE Quality = 1");
        return SpectialCase;
    }

    public List<Weapon> GetAllWeapons()
    {
        return dbManager.Query<Weapon>("SELECT * FROM Weapon");
    }

    public List<Cases> GetAllCases() {
        return dbManager.Query<Cases>("SELECT * FROM Cases");
    }

    public List<CaseWeapon> GetAllCaseWeapon() {
        return dbManager.Query<CaseWeapon>("SELECT * FROM CaseWeapon");
    }

    void CreateDatabase()
    {
        // The tables are created before the seeding calls because those calls insert rows into
        // them. The links are seeded last, after the cases and weapons they refer to.
        dbManager.CreateTable<CaseWeapon>();
        dbManager.CreateTable<Weapon>();
        dbManager.CreateTable<Cases>();
        dbManager.CreateTable<DataWeapon>();
        CreateCaseStattrack.Instance.CreateCase();
        CreateWeaponScript.Instance.CreateWeaponStattrack();
        CreateCaseWeapon.Instance.CreateCaseWeaponStattrack();

   }

    /// <summary>
    /// The caller supplies the id instead of having it generated, and the ten price arguments map
    /// one to one onto Price1 through Price10.
    /// </summary>
    public void InsertWeapon(int id, string skinName, string weaponName, int weaponRarity, int weaponType, float weaponPrice1, float weaponPrice2, float weaponPrice3, float weaponPrice4, float weaponPrice5, float weaponPrice6, float weaponPrice7, float weaponPrice8, float weaponPrice9, float weaponPrice10)
    {
        Weapon weapon = new Weapon
        {
            Id = id,
            SkinName = skinName,
            WeaponName = weaponName,
            Rarity = weaponRarity,
            Type = weaponType,
            Price1 = weaponPrice1,
            Price2 = weaponPrice2,
            Price3 = weaponPrice3,
            Price4 = weaponPrice4,
            Price5 = weaponPrice5,
            Price6 = weaponPrice6,
            Price7 = weaponPrice7,
            Price8 = weaponPrice8,
            Price9 = weaponPrice9,
            Price10 = weaponPrice10
        };
        dbManager.Insert(weapon);
    }
    public void InsertCase(int id, string nameCase, int levelCase, bool isSpecialCase) { 
        Cases newCase = new Cases
        {
            Id = id,
            Name = nameCase,
            ActiveLevel = levelCase,
            IsSpecial = isSpecialCase
        };
        dbManager.Insert(newCase);
    }

    /// <summary>
    /// Stores one case-to-weapon link row; FetchWeaponByID in AppDataManager later turns these rows
    /// into weapon lists.
    /// </summary>
    public void InsertWeaponToCase(int casesId, int weaponId) {
        CaseWeapon caseWeapon = new CaseWeapon
        {
            CaseID = casesId,
            WeaponID = weaponId,
        };
        dbManager.Insert(caseWeapon);
    }
}
