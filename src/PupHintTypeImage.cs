/*
 * Serializable pairing of a power-up type with its hint image GameObject.
 */
using UnityEngine;

[System.Serializable]
public struct PupHintTypeImage
{
	public PUP_TYPE type;
	public GameObject image;
}
