/*
 * Serializable pairing of a level name with its SceneLayout.
 */
using UnityEngine;

[System.Serializable]
public struct LevelDic
{
	public string levelName;
	[SerializeField]
	public SceneLayout sceneLayout;
}
