/*
 * Table row holding one Quantity per WeaponId, which is the primary key.
 */
using SimpleSQL;
using UnityEngine;

public class Inventory
{
    [PrimaryKey]
	public int  WeaponId { get; set; }

	[NotNull]
	[Default(0)]
	public int Quantity { get; set; }
}
