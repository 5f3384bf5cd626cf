/*
 * Lists serializable treasure ids: fourteen items numbered 0 to 13, then three gems, with GreenGem
 * at 14.
 */
using System;


[Serializable]
public enum TreasureId
{
	Ship,
	Handwheel,
	GoldAnchor,
	Barometer,
	PirateHatKorz,
	PirateHatCandy,
	PirateHatKompot,
	Chest,
	Vase,
	Sphinx,
	Spyglass,
	Shell,
	Cannon,
	Flag,
	
	GreenGem,
	RedGem,
	BlueGem,
}
