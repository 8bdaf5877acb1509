/*
 * Identifiers for music themes, looping sounds and one-shot sound effects.
 */
using UnityEngine;

public enum AudioId
{
	/// <summary>
	/// Values count up from zero in declaration order, so inserting a member renumbers every later
	/// one.
	/// </summary>
	CityTheme,
	WarTheme,
	WorldTheme,
	Click,
	QuestStartButton,
	ChestOpen,
	Gold,
	ButtonTimeBoost,
	WavesTheme,
	BattleStepsLoop,
	BattleAnimation,
	Teleportation,
	ArrowRotation,
	OpenDailyChest,
	CloseDailyChest,
	IdleDailyChest1,
	IdleDailyChest2,
	IdleDailyChest3,
	GettingChestGold,
	GetItem1,
	GetItem2,
	GetItem3,
	GetItem4,
	GetItem5,
	GetItem6,
	GetItem7
}
