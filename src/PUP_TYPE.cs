/*
 * Power-up kinds with implicit values 0 to 4 in declaration order.
 */
using UnityEngine;

public enum PUP_TYPE
{
	BalletSuit,
	JetPack,
    InvisbleGauntlets,
    Armor,
    EndlessJetpack
}
