/*
 * Row classes mapped to SimpleSQL tables through their attributes: Cases describes a case,
 * CaseWeapon pairs a case id with a weapon id, and DataWeapon holds one weapon record.
 */
using SimpleSQL;
using System.Collections.Generic;
#region Case / CaseWeapon
public class Cases
{
    public List<Weapon> weapons;

    /// <summary>
    /// The caller must set this key because, unlike DataWeapon.Id, it is not auto-incremented.
    /// </summary>
    [PrimaryKey] public int Id { get; set; }

    [MaxLength(60)]
    [NotNull]
    public string Name { get; set; }

    [NotNull]
    [Default(0)]
    public int ActiveLevel { get; set; }

    [NotNull]
    [Default(false)]
    public bool IsSpecial { get; set; }
}

public class CaseWeapon
{
    [NotNull]
    [Default(0)]
    public int CaseID { get; set; }

    [NotNull]
    [Default(0)]
    public int WeaponID { get; set; }

}
#endregion

#region Weapon

public class DataWeapon
{
    /// <summary>
    /// Auto-incremented row key, separate from WeaponId, so several rows can share a WeaponId;
    /// DeleteInventory deletes rows by this Id.
    /// </summary>
    [PrimaryKey, AutoIncrement]
    public int Id { get; set; }

    [NotNull]
    [Default(0)]
    public int WeaponId { get; set; }

    [MaxLength(60)]
    [NotNull]
    [Default("")]
    public string SkinName { get; set; }

    [MaxLength(60)]
    [NotNull]
    [Default("")]
    public string WeaponName { get; set; }

    [NotNull]
    [Default(0)]
    public int Rarity { get; set; }

    [NotNull]
    [Default(0)]
    public int Type { get; set; }

    [NotNull]
    [Default(0f)]
    public float Price { get; set; }

    [MaxLength(60)]
    [NotNull]
    public string QualityName { get; set; }

    [NotNull]
    [Default(0)]
    public int Isstattrack { get; set; }
}

#endregion
