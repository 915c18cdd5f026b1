using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SimpleSQL;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A new player's game, loaded as the example loads it: fresh singletons, prefs and data folder,
/// seeded draws. Run takes the example's commands and returns what they printed.
/// </summary>
public class Play
{
    public readonly Host Host = new Host();
    public readonly string DataPath = Path.Combine(Path.GetTempPath(), "cases-test-" + Guid.NewGuid().ToString("N"));
    public readonly string Started;
    static readonly TextWriter StandardError = Console.Error;

    public Play(int seed = 1, bool debug = false, string dataPath = null)
    {
        if (dataPath != null) DataPath = dataPath;
        foreach (var type in typeof(UiManager).Assembly.GetTypes())
            foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
        PlayerPrefs.DeleteAll();
        UnityEngine.Random.InitState(seed);
        Console.SetError(StandardError);
        Directory.CreateDirectory(DataPath);
        Started = Host.Start(debug, DataPath);
    }

    public string Run(params string[] lines) => string.Concat(lines.Select(Host.Run));

    /// <summary>Runs the commands and returns what they logged to standard error.</summary>
    public string Logged(params string[] lines)
    {
        var log = new StringWriter();
        Console.SetError(log);
        try { Run(lines); }
        finally { Console.SetError(StandardError); }
        return log.ToString();
    }

    public static T Get<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

    public static object Field(object owner, string name) =>
        owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);

    /// <summary>The text that a Text field of the scene's component T shows.</summary>
    public static string Text<T>(string field) where T : Component
    {
        var value = Field(Get<T>(), field);
        return (value is GameObject go ? go.GetComponent<UnityEngine.UI.Text>() : (UnityEngine.UI.Text)value).text;
    }

    /// <summary>The object that a field of the scene's component T holds.</summary>
    public static GameObject Object<T>(string field) where T : Component
    {
        var value = Field(Get<T>(), field);
        return value as GameObject ?? ((Component)value).gameObject;
    }

    /// <summary>The owned items, as the inventory's join reads them.</summary>
    public List<DataWeapon> Owned() => Get<SimpleSQLManager>().Query<DataWeapon>(
        "SELECT D.Id, W.SkinName, W.WeaponName, W.Type, W.Rarity, D.QualityName, D.Price, D.Isstattrack FROM Weapon W JOIN DataWeapon D ON W.Id = D.WeaponId");

    /// <summary>Stores an owned item of the given Weapon row, as a case opening does.</summary>
    public void Own(int weaponId, float price = 1f, int stattrack = 0) => Get<SimpleSQLManager>().Execute(
        "insert into dataweapon (weaponId, price, qualityname, isstattrack) values (?, ?, ?, ?)", weaponId, price, "Field Tested", stattrack);
}
