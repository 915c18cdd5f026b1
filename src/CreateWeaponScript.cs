using System;

/// <summary>
/// Seeds the Weapon table: the weapons of each case (id = case id * 10 + slot), the knives (ids
/// 500-689, rarity 7) and the rare special item rows 1000-1005 that CasesManager turns into a
/// knife. Runs after the cases are inserted, since it reads them.
/// </summary>
public class CreateWeaponScript
{
    private static CreateWeaponScript _instance;

    public static CreateWeaponScript Instance
    {
        get
        {
            if(_instance == null)
            {
                _instance = new CreateWeaponScript();
            }
            return _instance;
        }
    }

    private readonly string[][] weaponsByType =
    {
        new string[0],
        new[] { "Glock-18", "USP-S", "P250", "Desert Eagle", "Five-SeveN", "Tec-9" },
        new[] { "AK-47", "M4A1-S", "M4A4", "FAMAS", "Galil AR", "AUG" },
        new[] { "AWP", "SSG 08", "SCAR-20", "G3SG1" },
        new[] { "MP7", "MP9", "P90", "UMP-45", "MAC-10", "PP-Bizon" },
        new[] { "Nova", "XM1014", "MAG-7", "Sawed-Off" },
        new[] { "Negev", "M249" },
    };
    private readonly string[] skins = { "Crimson", "Cobalt", "Forest", "Desert", "Arctic", "Carbon", "Copper", "Ember", "Jade", "Onyx", "Ivory", "Storm", "Dusk", "Frost" };

    /// <summary>
    /// The first id of each knife's block. CasesManager draws 550-561, 563-574, 576-587, 639-650
    /// and 678-689 for rows 1005, 1001, 1002, 1003 and 1004, so each of those lies in one block.
    /// </summary>
    public readonly int[] KnifeStarts = { 500, 525, 550, 563, 576, 589, 614, 639, 652, 678 };
    private readonly string[] knives = { "Karambit", "Bayonet", "Huntsman", "Bowie", "Butterfly", "Flip", "Gut", "Falchion", "M9 Bayonet", "Shadow Daggers" };

    /// <summary>
    /// Price1-Price5 are the StatTrak wears and Price6-Price10 the plain ones, each this multiple
    /// of the rarity's base price, so every case reaches all four jackpot price tiers.
    /// </summary>
    private readonly float[] wear = { 5f, 3f, 2f, 1.5f, 1f, 2.5f, 1.5f, 1f, 0.6f, 0.1f };
    private readonly float[] basePrice = { 0f, 0.2f, 0.5f, 3f, 8f, 20f, 50f, 25f };

    public void CreateWeaponStattrack()
    {
        foreach (Cases c in DatabaseManager.Instance.GetAllCases())
        {
            for (int slot = 0; slot < SlotCount(c); slot++)
            {
                string weaponName = WeaponName(c, slot);
                InsertPriced(c.Id * 10 + slot, skins[(c.Id * 3 + slot) % skins.Length], weaponName, Rarity(c, slot), TypeOf(weaponName));
            }
        }
        for (int id = 500; id < 690; id++)
        {
            InsertPriced(id, skins[id % skins.Length], KnifeName(id), 7, 7);
        }
        for (int id = 1000; id <= 1005; id++)
        {
            InsertPriced(id, "Rare Special Item", "Knife", 7, 7);
        }
    }

    /// <summary>
    /// The knives case holds knife rows only; souvenir packages hold rarities 1-6, the other cases
    /// rarities 2-6.
    /// </summary>
    public int SlotCount(Cases c)
    {
        if (c.Id == 32)
        {
            return 0;
        }
        return IsSouvenir(c) ? 6 : 5;
    }

    public bool IsSouvenir(Cases c)
    {
        return c.Name.Contains("Souvenir");
    }

    private int Rarity(Cases c, int slot)
    {
        return IsSouvenir(c) ? slot + 1 : slot + 2;
    }

    /// <summary>
    /// A special case holds weapons of its own kind; the others mix every type.
    /// </summary>
    private string WeaponName(Cases c, int slot)
    {
        string[] names;
        switch (c.Id)
        {
            case 28:
                names = weaponsByType[4];
                break;
            case 29:
                names = new[] { "M4A1-S" };
                break;
            case 30:
                names = weaponsByType[3];
                break;
            case 35:
                names = new[] { "AK-47" };
                break;
            case 40:
                names = weaponsByType[1];
                break;
            default:
                names = weaponsByType[1 + (c.Id + slot) % 6];
                break;
        }
        return names[(c.Id + slot) % names.Length];
    }

    private int TypeOf(string weaponName)
    {
        return Array.FindIndex(weaponsByType, names => Array.IndexOf(names, weaponName) >= 0);
    }

    private string KnifeName(int id)
    {
        int block = KnifeStarts.Length - 1;
        while (id < KnifeStarts[block])
        {
            block--;
        }
        return knives[block];
    }

    private void InsertPriced(int id, string skinName, string weaponName, int rarity, int type)
    {
        float[] p = new float[wear.Length];
        for (int i = 0; i < wear.Length; i++)
        {
            p[i] = (float)Math.Round(basePrice[rarity] * wear[i], 2);
        }
        DatabaseManager.Instance.InsertWeapon(id, skinName, weaponName, rarity, type, p[0], p[1], p[2], p[3], p[4], p[5], p[6], p[7], p[8], p[9]);
    }
}
