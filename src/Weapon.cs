/*
 * Defines one weapon record for the SimpleSQL database layer: an integer key, skin and weapon
 * names capped at 60 characters, integer rarity and type codes, and ten float prices, all
 * non-null, with the numeric columns defaulting to zero.
 */
using System;
using SimpleSQL;

/// <summary>
/// Represents data for weapon.
/// </summary>
public class Weapon {
	public Weapon() {}

	[PrimaryKey]
	public int Id { get; set; }
	
	[NotNull]
    [MaxLength(60)]
	public string SkinName { get; set; }
	
	[NotNull]
	[MaxLength(60)]
	public string WeaponName { get; set; }
	
	[NotNull]
	[Default(0)]
	public int Rarity { get; set; }

	[NotNull]
	[Default(0)]
	public int Type { get; set; }

	/// <summary>
	/// Price1 through Price10 all follow the same non-null, zero-default rule, and nothing in this
	/// class gives any slot a particular meaning.
	/// </summary>
	[NotNull]
	[Default(0.0f)]
	public float Price1 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price2 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price3 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price4 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price5 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price6 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price7 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price8 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price9 { get; set; }

	[NotNull]
	[Default(0.0f)]
	public float Price10 { get; set; }
}
