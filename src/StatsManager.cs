/*
 * Fills a stats screen with counts and totals. Per-rarity counts come from a SimpleSQL database
 * and the rest are read from GameData. Start caches the database manager, so LoadinforStats only
 * works after Start has run on this component.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleSQL;
using System;

public class StatsManager : MonoBehaviour
{
    [SerializeField] Text industrial;
    [SerializeField] Text micSpec;
    [SerializeField] Text micSpec_St;
    [SerializeField] Text Restricted;
    [SerializeField] Text Restricted_St;
    [SerializeField] Text Classifield;
    [SerializeField] Text Classifield_St;
    [SerializeField] Text Convert;
    [SerializeField] Text Convert_St;
    [SerializeField] Text Convert_Red;
    [SerializeField] Text Convert_Red_St;
    [SerializeField] Text Convert_Knife;
    [SerializeField] Text Convert_Knife_St;
    [SerializeField] Text CaseOpened;
    [SerializeField] Text SouvernirOpened;
    [SerializeField] Text SpecialOpened;
    [SerializeField] Text CoinWasted;
    [SerializeField] Text CoinGained;
    private SimpleSQLManager dbManager;
    private static StatsManager _instance;
    /// <summary>
    /// Lazily finds the first StatsManager in the scene and caches it. It returns null if none
    /// exists.
    /// </summary>
    public static StatsManager Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<StatsManager>();
            }
            return _instance;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        // Looks up the object by the exact name "DB Manager". SelectQuery dereferences this field,
        // so LoadinforStats fails if called before Start.
        dbManager = GameObject.Find("DB Manager").GetComponent<SimpleSQLManager>();
    }

    public void LoadinforStats()
    {
        // Rarity 1 passes -1, so its count ignores the stattrack flag. Rarities 2 to 7 each get
        // two counts, flag 0 and flag 1.
        industrial.text = SelectQuery(1, -1).ToString();
        micSpec.text = SelectQuery(2, 0).ToString();
        micSpec_St.text = SelectQuery(2, 1).ToString();
        Restricted.text = SelectQuery(3, 0).ToString();
        Restricted_St.text = SelectQuery(3, 1).ToString();
        Classifield.text = SelectQuery(4, 0).ToString();
        Classifield_St.text = SelectQuery(4, 1).ToString();
        Convert.text = SelectQuery(5, 0).ToString();
        Convert_St.text = SelectQuery(5, 1).ToString();
        Convert_Red.text = SelectQuery(6, 0).ToString();
        Convert_Red_St.text = SelectQuery(6, 1).ToString();
        Convert_Knife.text = SelectQuery(7, 0).ToString();
        Convert_Knife_St.text = SelectQuery(7, 1).ToString();
        // Concatenating with "" turns the number into text.
        CaseOpened.text = "" + GameData.Instance.iOpencases;
        SouvernirOpened.text = "" + GameData.Instance.iOpenSouvernir;
        SpecialOpened.text = "" + GameData.Instance.iOpenSpecial;
        // Rounds to two decimals before appending "$", e.g. 3.14159 shows as "3.14$".
        CoinGained.text = "" + Math.Round(GameData.Instance.iCoin, 2) + "$";
        CoinWasted.text = "" + Math.Round(GameData.Instance.iCoinwasted, 2) + "$";
    }

    #region query theo rarity và stattrack

    /// <summary>
    /// Returns how many joined Weapon/DataWeapon rows match, not a sum of prices. Each ? is bound
    /// from args in order.
    /// </summary>
    private int SelectQuery(int _rarity, int _isstattrack)
    {
        string query = "select D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId ";
        object[] args;
        // -1 drops the stattrack condition, so the query filters on rarity alone.
        if (_isstattrack == -1)
        {
            query += "where w.rarity = ?";
            args = new object[] { _rarity };
        }
        else
        {
            query += "where w.rarity = ? and d.isstattrack = ?";
            args = new object[] { _rarity, _isstattrack };
        }
        return dbManager.Query<DataWeapon>(query, args).Count;
    }

    #endregion
}
