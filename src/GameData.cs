/*
 * Holds the player's progress values, created lazily on first use of Instance and backed by
 * PlayerPrefs. Every property except AutoTime caches its value in a field whose sentinel (-1 or
 * the empty string) means not loaded. The first get reads PlayerPrefs with a default, and a set
 * updates both the field and PlayerPrefs. The exp, level, avatar and name setters also raise a
 * change event with the stored value. AutoTime keeps no cache and is reread from PlayerPrefs on
 * every get.
 */
using System;
using UnityEngine;

public class GameData
{
    #region Instance
    private static GameData _Instance;
    public static GameData Instance
    {
        get
        {
            // Built on first access; the private constructor leaves this the only way to get an
            // instance.
            if (_Instance == null)
            {
                _Instance = new GameData();
            }
            return _Instance;
        }
    }
    #endregion

    private GameData() { }
    //-------------------------------------------------------------------------------

    #region Exp
    private float _exp = -1;
    /// <summary>
    /// The -1 sentinel means not loaded, and the first get reads "Exp" with a default of 0. Because
    /// the setter clamps to 0 or more, the cache is never negative after that.
    /// </summary>
    public float exp
    {
        get
        {
            if (_exp < 0f)
            {
                _exp = PlayerPrefs.GetFloat("Exp", 0f);
            }
            return _exp;
        }
        set
        {
            // Negative input is stored as 0; for example, -5 saves 0 and passes 0 to listeners.
            if (value < 0f)
            {
                value = 0f;
            }
            _exp = value;
            PlayerPrefs.SetFloat("Exp", value);
            // Listeners fire only on set, not when the value is first loaded.
            if (OnExpChangedEvent != null){
                OnExpChangedEvent(value);
            }
        }
    }
    public delegate void OnExpChanged(float exp);
    public event OnExpChanged OnExpChangedEvent;
    #endregion
    //-----------------------------------------------------
    //Define level size : integer

    #region Level
    private int _level = -1;
    public int level
    {
        get
        {
            if (_level < 0)
            {
                // With no saved key the level starts at 1, though the setter still allows 0.
                _level = PlayerPrefs.GetInt("Level", 1);
            }
            return _level;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            _level = value;
            PlayerPrefs.SetInt("Level", value);
            if (OnLevelChangedEvent != null){
                OnLevelChangedEvent(value);
            }
        }
    }
    public delegate void OnLevelChanged(int level);
    public event OnLevelChanged OnLevelChangedEvent;
    #endregion
    //-------------------------------------------------
    //Define Avata

    #region Avata
    private int _iavata = -1;
    public int iavata
    {
        get
        {
            if (_iavata < 0)
            {
                _iavata = PlayerPrefs.GetInt("Avata", 0);
            }
            return _iavata;
        }
        set
        {
            if (value < 0)
            {
                value = 0;
            }
            _iavata = value;
            PlayerPrefs.SetInt("Avata", value);
            if (OnAvataChangedEvent != null){
                OnAvataChangedEvent(value);
            }
        }
    }
    public delegate void OnAvataChanged(int iavata);
    public event OnAvataChanged OnAvataChangedEvent;
    #endregion
    //------------------------------------------------------
    //Define Name player .

    #region Name
    private string _namePlayer = string.Empty;
    public string NamePlayer
    {
        get
        {
            // Empty means not loaded, so after an empty name is set, each get rereads PlayerPrefs.
            // With no saved key, the default text is returned.
            if (_namePlayer == string.Empty)
            {
                _namePlayer = PlayerPrefs.GetString("NamePlayer", "Enter Name...");
            }
            return _namePlayer;
        }
        set
        {
            _namePlayer = value;
            PlayerPrefs.SetString("NamePlayer", value);
            if (OnNameChangedEvent != null){
                OnNameChangedEvent(value);
            }
        }
    }
    public delegate void OnNameChanged(string name);
    public event OnNameChanged OnNameChangedEvent;
    #endregion

    //------------------------------------------------------
    //Get - Set Amount each cases

    #region iOpencases
    private int _iOpencases = -1;
    public int iOpencases
    {
        get
        {
            if (_iOpencases < 0)
            {
                _iOpencases = PlayerPrefs.GetInt("OpenCases", 0);
            }
            return _iOpencases;
        }
        set
        {
            // No clamping here: after a negative count is set, the cache looks unloaded, so each
            // get rereads PlayerPrefs, which returns the same negative value.
            _iOpencases = value;
            PlayerPrefs.SetInt("OpenCases", value);
        }
    }
    #endregion

    #region iOpenSouvernir
    private int _iOpenSouvernir = -1;
    public int iOpenSouvernir
    {
        get
        {
            if (_iOpenSouvernir < 0)
            {
                _iOpenSouvernir = PlayerPrefs.GetInt("OpenSouvernir", 0);
            }
            return _iOpenSouvernir;
        }
        set
        {
            _iOpenSouvernir = value;
            PlayerPrefs.SetInt("OpenSouvernir", value);
        }
    }

    #endregion

    #region iOpenSpecial
    private int _iOpenSpecial = -1;

    public int iOpenSpecial
    {
        get
        {
            if (_iOpenSpecial < 0)
            {
                _iOpenSpecial = PlayerPrefs.GetInt("OpenSpecial", 0);
            }
            return _iOpenSpecial;
        }
        set
        {
            _iOpenSpecial = value;
            PlayerPrefs.SetInt("OpenSpecial", value);
        }
    }
    #endregion

    #region Coin
    private float _iCoin = -1;
    public float iCoin
    {
        get
        {
            if (_iCoin < 0f)
            {
                _iCoin = PlayerPrefs.GetFloat("CoinGained", 0f);
            }
            return _iCoin;
        }
        set
        {
            _iCoin = value;
            PlayerPrefs.SetFloat("CoinGained", value);
        }
    }
    private float _iCoinwasted = -1;
    /// <summary>
    /// DeleteInventory.DeleteConfirm adds the Price of each deleted weapon here.
    /// </summary>
    public float iCoinwasted
    {
        get
        {
            if (_iCoinwasted < 0f)
            {
                _iCoinwasted = PlayerPrefs.GetFloat("Coinwasted", 0f);
            }
            return _iCoinwasted;
        }
        set
        {
            _iCoinwasted = value;
            PlayerPrefs.SetFloat("Coinwasted", value);
        }
    }
    #endregion

    #region Auto crate

    public delegate void OnChangedAutoTime(TimeSpan time);
    public event OnChangedAutoTime AutoTimeListener;

    public TimeSpan AutoTime
    {
        get
        {
            // Ticks are kept as a string because PlayerPrefs stores no long. A missing key gives
            // "0", which is a zero TimeSpan, and a non-numeric stored string makes long.Parse
            // throw.
            string s = PlayerPrefs.GetString("AutoTimeTick", "0");
            return TimeSpan.FromTicks(long.Parse(s));
        }
        // Private, so AddAutoTime is the only writer; each write notifies AutoTimeListener.
        private set
        {
            PlayerPrefs.SetString("AutoTimeTick", value.Ticks.ToString());

            if (AutoTimeListener != null)
                AutoTimeListener(value);
        }
    }

    public void AddAutoTime(TimeSpan time)
    {
        // Example: from a stored zero, adding 30 minutes saves 18000000000 ticks and passes that
        // span to listeners.
        AutoTime = AutoTime.Add(time);
    }

    #endregion
}
