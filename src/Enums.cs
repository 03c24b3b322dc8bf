/*
 * Enumerations that the rows, managers and screens share. Table columns name their members, so
 * the names are the table values.
 */
// DropEffectObject indexes its drop models by these values, Gold to Item in this order.
public enum RewardType
{
	None = -1,
	Gold,
	Diamond,
	Box,
	Material,
	TowerTicket,
	Item,
	Potion,
	Noads,
	UnlimitedAttackSpeed,
}

// ShopItemCell reads 0 as a gold price.
public enum PriceType
{
	None = -1,
	Gold,
	Diamond,
	Cash,
	AD,
}

public enum StatusType
{
	None = -1,
	Attack,
	AttackSpeed,
	Critical,
	CriticalDamage,
	Hp,
}

public enum SkillType
{
	None,
	Attack,
	AttackSpeed,
	CriticalRate,
	CriticalDamage,
	Hp,
	BossDamage,
	DummyDamage,
	DropBoxRate,
}

// A weapon's attack skill, which a hit may fire; Character calls the same mode Active.
public enum SkillMode
{
	None,
	Attack,
	Active = Attack,
}

public enum QuestType
{
	None,
	TouchAttack,
	KillUnit,
	MakeWeapon,
	EnchantWeapon,
	UsePotion,
	BoxOpen,
	TowerStart,
	TowerClear,
}

public enum RecipeType
{
	None,
	Weapon,
	Awaken,
}

public enum RewardOperationType
{
	None,
	All,
	Random,
}

public enum BoxRewardType
{
	None,
	UnitDropRandom,
	Fixed,
}

/// <summary>
/// Tab order of the inventory popup.
/// </summary>
public enum InventoryLayerType
{
	None = -1,
	Weapon,
	Material,
}

/// <summary>
/// Indexes the per-level arrays of a tower row.
/// </summary>
public enum StageLevel
{
	None = -1,
	Easy,
	Normal,
	Hard,
	Hell,
}

/// <summary>Potion row ids: rows 1 up to Max - 1 are made at start.</summary>
public enum PotionID
{
	None,
	BoxDropRate = 3,
	Max,
}
