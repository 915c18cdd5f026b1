using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using SimpleSQL;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scene, as Unity does from the scene file: the objects, their components and
/// every serialized field. A field with no object of its own gets a new child of its owner, named
/// after the field; the fields listed in Shared point at one object.
/// </summary>
public static class GameScene
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    static readonly Type[] Managers =
    {
        typeof(UiManager), typeof(CasesManager), typeof(ScrollViewRun), typeof(InventoryManager), typeof(NextpageInventory),
        typeof(DeleteInventory), typeof(StatsManager), typeof(PlayerProfile), typeof(ContractManager), typeof(JackpotManager),
        typeof(ScrollJackPot),
    };

    /// <summary>Fields that hold a prefab, not a scene object.</summary>
    static readonly HashSet<string> Prefabs = new HashSet<string>
    {
        "CaseSlot", "CaseSlot2", "CaseImage", "CaseImageRarity", "CaseImageNameTxt", "CaseTxtPrice", "txtCaseId",
        "TxtPriceSelected", "CaseSlotJackPot", "CaseImgRarityJackPot", "NameJackPot", "PriceJackPot",
    };

    /// <summary>GameObject fields whose object shows a Text; btOpenCase is a button, the others show an Image.</summary>
    static readonly HashSet<string> Texts = new HashSet<string>
    {
        "CaseImageNameTxt", "CaseTxtPrice", "txtCaseId", "TxtPriceSelected", "NameJackPot", "PriceJackPot", "txtSumPrice",
    };

    /// <summary>Objects that the scene starts with hidden.</summary>
    static readonly HashSet<string> Hidden = new HashSet<string>
    {
        "BoderPanel", "PopupInfoCase", "PopupBuyTime", "PopupSpecial", "PopupType", "PopupRarity", "PopupProfile", "PopupStat",
        "PopupInfoInventory", "PopupConfirm", "TitDelete", "PopupRankUp", "PopupListAvata", "PopupListAvataBottom", "PopupResult",
        "PopupRun", "PopupJackpot2", "CaseRun", "TitStartingJackPot", "PanelContent", "StattrackObj", "IsStattrackImg", "ShaderRun",
        "txtTitRunning",
    };

    /// <summary>Fields that hold the object of another field, mostly another manager's.</summary>
    static readonly string[][] Shared =
    {
        new[] { "UiManager.PopupCase", "CasesManager.PopupCase" },
        new[] { "UiManager.CaseOpen", "ScrollViewRun.CaseOpen" },
        new[] { "UiManager.CaseRun", "ScrollViewRun.CaseRun" },
        new[] { "InventoryManager.btNext", "NextpageInventory.btNext" },
        new[] { "InventoryManager.btPreviour", "NextpageInventory.btPreviour" },
        // The page buttons scroll the list that the managers move back up on a reload.
        new[] { "InventoryManager.SlotPanel", "NextpageInventory.panel" },
        new[] { "ContractManager.SlotPanel", "ContractManager.panel" },
    };

    /// <summary>The scene's buttons that call a manager's handler: handler, then button.</summary>
    public static readonly Dictionary<string, string> Buttons = new Dictionary<string, string>
    {
        { "ContractManager.TradeUpClick", "ContractManager.TradeUpbtn" }, { "ContractManager.CancelContract", "ContractManager.Cancelbtn" },
        { "ContractManager.Next", "ContractManager.Nextbtn" }, { "ContractManager.Previour", "ContractManager.Priviourbtn" },
        { "JackpotManager.UpdateWeaponJackPot", "JackpotManager.AddUpbtn" }, { "JackpotManager.Auto", "JackpotManager.btStartJackPot" },
        { "JackpotManager.JackPotCancelBtn", "JackpotManager.Cancelbtn" }, { "JackpotManager.Next", "JackpotManager.btNext" },
        { "JackpotManager.Previour", "JackpotManager.btPreviour" }, { "NextpageInventory.Next", "InventoryManager.btNext" },
        { "NextpageInventory.Previour", "InventoryManager.btPreviour" }, { "DeleteInventory.OnDelete", "DeleteInventory.StartDeletebtn" },
        { "ScrollViewRun.ButtonStartRunCase", "ScrollViewRun.btOpenCase" }, { "UiManager.ClickConfirm", "CasesManager.btConfirm" },
    };

    /// <summary>Buttons that the scene starts with disabled; the scripts enable them.</summary>
    static readonly HashSet<string> Disabled = new HashSet<string>
    {
        "ContractManager.TradeUpbtn", "ContractManager.Cancelbtn", "JackpotManager.AddUpbtn", "JackpotManager.btStartJackPot",
    };

    static Dictionary<Type, Component> scene;
    static SimpleSQLManager db;

    /// <summary>Loads the game's scene over the data in dataPath.</summary>
    public static void Load(string dataPath)
    {
        Application.persistentDataPath = dataPath;
        UnityEngine.Scene.Load(Build);
    }

    /// <summary>Loads the debug scene: the database and DemoInsert.</summary>
    public static void LoadDebug(string dataPath)
    {
        Application.persistentDataPath = dataPath;
        scene = null;
        UnityEngine.Scene.Load(() =>
        {
            new GameObject("DB Manager").AddComponent<SimpleSQLManager>();
            new GameObject("DemoInsert").AddComponent<DemoInsert>();
        });
    }

    static void Build()
    {
        db = new GameObject("DB Manager").AddComponent<SimpleSQLManager>();
        scene = Managers.ToDictionary(t => t, t => new GameObject(t.Name).AddComponent(t));

        var grid = new GameObject("Grid");
        ((RectTransform)grid.transform).sizeDelta = new Vector2(600, 400);
        grid.AddComponent<GridLayoutGroup>();
        var dynamicGrid = grid.AddComponent<DynamicGrid>();
        dynamicGrid.col = 3;
        dynamicGrid.row = 2;
        var anchorText = new GameObject("AnchorText");
        ((RectTransform)anchorText.transform).sizeDelta = new Vector2(200, 40);
        anchorText.AddComponent<Text>();
        anchorText.AddComponent<MyAnchorText>();

        // The spinning strips: cells side by side, each listed by the scroller and by the manager
        // that fills it, in the same order.
        var caseCells = Strip(scene[typeof(ScrollViewRun)], "ImageWeapon", "Text", "ImageColor");
        Set(scene[typeof(CasesManager)], "slotsRun", caseCells.Select(c => c.gameObject).ToList());
        var jackpotCells = Strip(scene[typeof(ScrollJackPot)], "Name", "PanelName");
        Set(scene[typeof(ScrollJackPot)], "slotsRun", jackpotCells.Select(c => c.gameObject).ToList());

        var specialCases = new UnityAction[]
        {
            Case.Pistol, Case.M4A1, Case.sniper_rifles, Case.SMG, Case.AK_47, Case.knives,
        };
        Set(scene[typeof(PlayerProfile)], "listCaseSpecial", specialCases.Select((open, i) =>
        {
            var button = Child(scene[typeof(PlayerProfile)], "CaseSpecial" + i, typeof(Button)).GetComponent<Button>();
            button.interactable = false;
            button.GetComponent<Image>().color = new Color(1f, 1f, 1f, 0.5f);
            button.onClick.AddListener(open);
            return button.gameObject;
        }).ToList());

        Set(scene[typeof(InventoryManager)], "CaseSlot", Slot<InforWeapon>("InventorySlot", s => s.Click, true));
        Set(scene[typeof(JackpotManager)], "CaseSlot", Slot<InforJackPot>("JackpotSlot", s => s.Click));
        Set(scene[typeof(JackpotManager)], "CaseSlot2", Slot<InforJackPot>("JackpotStakeSlot", s => s.ClickCancle));
        Set(scene[typeof(ContractManager)], "CaseSlot", Slot<InforContract>("ContractPoolSlot", s => s.Click));
        Set(scene[typeof(ContractManager)], "CaseSlot2", Slot<CancelContract>("ContractSlot", s => s.Click));

        foreach (var component in scene.Values) Wire(component);
        foreach (var pair in Shared) Set(Owner(pair[1]), Name(pair[1]), Get(pair[0]));
        foreach (var pair in Buttons)
        {
            var go = Button(pair.Key);
            var button = go.GetComponent<Button>() ?? go.AddComponent<Button>();
            button.interactable = !Disabled.Contains(pair.Value);
            button.onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), Owner(pair.Key), Name(pair.Key)));
        }
    }

    /// <summary>The button object that calls the handler Type.Method, or null.</summary>
    public static GameObject Button(string handler)
    {
        if (scene == null || !Buttons.TryGetValue(handler, out var path)) return null;
        var value = Get(path);
        return value as GameObject ?? ((Component)value).gameObject;
    }

    static CasesManager Case => (CasesManager)scene[typeof(CasesManager)];
    static Component Owner(string path) => scene.First(s => s.Key.Name == path.Split('.')[0]).Value;
    static string Name(string path) => path.Split('.')[1];

    /// <summary>As in the inspector, an object set on a component field gives its component of that type.</summary>
    static void Set(Component owner, string field, object value)
    {
        var f = owner.GetType().GetField(field, Fields);
        f.SetValue(owner, value is GameObject go && f.FieldType != typeof(GameObject) ? go.GetComponent(f.FieldType) : value);
    }
    static object Get(string path) => Owner(path).GetType().GetField(Name(path), Fields).GetValue(Owner(path));

    /// <summary>Gives every serialized field that is still empty an object of its type.</summary>
    static void Wire(Component owner)
    {
        foreach (var f in owner.GetType().GetFields(Fields))
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            string path = owner.GetType().Name + "." + f.Name;
            if (Shared.Any(pair => pair[1] == path)) continue;
            var value = f.GetValue(owner);
            if (value != null && !(value is UnityEngine.Object o && o == null)) continue;
            if (f.FieldType == typeof(SimpleSQLManager)) f.SetValue(owner, db);
            else if (f.FieldType == typeof(GameObject)) f.SetValue(owner, Child(owner, f.Name, null));
            else if (typeof(Component).IsAssignableFrom(f.FieldType)) f.SetValue(owner, Child(owner, f.Name, f.FieldType).GetComponent(f.FieldType));
        }
    }

    static GameObject Child(Component owner, string name, Type type)
    {
        bool prefab = Prefabs.Contains(name);
        var go = prefab ? UnityEngine.Scene.Prefab(name == "txtCaseId" ? "TextId" : name) : new GameObject(name);
        if (!prefab) go.transform.SetParent(owner.transform);
        if (type == null) type = Texts.Contains(name) ? typeof(Text) : name == "btOpenCase" ? typeof(Button) : typeof(Image);
        if (type == typeof(Button)) go.AddComponent<Image>();
        if (!typeof(Transform).IsAssignableFrom(type)) go.AddComponent(type);
        go.SetActive(!Hidden.Contains(name));
        return go;
    }

    /// <summary>A slot prefab whose button calls its click component.</summary>
    static GameObject Slot<T>(string name, Func<T, UnityAction> click, bool border = false) where T : Component
    {
        var slot = UnityEngine.Scene.Prefab(name);
        slot.AddComponent<Image>();
        var button = slot.AddComponent<Button>();
        var handler = slot.AddComponent<T>();
        button.onClick.AddListener(click(handler));
        if (border)
        {
            var panel = new GameObject("BoderPanel");
            panel.transform.SetParent(slot.transform);
            panel.AddComponent<Image>();
            panel.SetActive(false);
            Set(handler, "BoderPanel", panel);
        }
        return slot;
    }

    /// <summary>Nine cells 200 apart in a panel; a center marker sits beside the panel.</summary>
    static Image[] Strip(Component owner, params string[] cellChildren)
    {
        var view = new GameObject("StripView");
        view.transform.SetParent(owner.transform);
        var panel = new GameObject("Strip");
        panel.transform.SetParent(view.transform);
        var center = new GameObject("Center");
        center.transform.SetParent(view.transform);
        Set(owner, "panel", panel.transform);
        Set(owner, "center", center.transform);
        var cells = Enumerable.Range(0, 9).Select(i =>
        {
            var cell = new GameObject("Cell" + i);
            cell.transform.SetParent(panel.transform);
            ((RectTransform)cell.transform).anchoredPosition = new Vector2((i - 4) * 200, 0);
            foreach (var childName in cellChildren)
            {
                var child = new GameObject(childName);
                child.transform.SetParent(cell.transform);
                if (childName == "Text" || childName == "Name") child.AddComponent<Text>();
                else child.AddComponent<Image>();
            }
            return cell.AddComponent<Image>();
        }).ToArray();
        Set(owner, "bttn", cells);
        return cells;
    }
}
