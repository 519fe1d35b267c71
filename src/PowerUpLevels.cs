/*
 * Bit flags with one bit per power-up, so combinations OR together; for example,
 * JetPack|ArmoredSuit is 4+8=12.
 */
using System;
using UnityEngine;

[Flags]
public enum PowerUpLevels{
	None				= 0,
	BalletSuit			= (1 << 0),
	InvisibleGauntlets	= (1 << 1),
	JetPack				= (1 << 2),
	ArmoredSuit			= (1 << 3),
    EndlessJetpack      = (1 << 4)
}
