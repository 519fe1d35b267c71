/*
 * Serializable four-way choice: any side, left or down, right or up, or none.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum HackedFixPosition
{
    Any,
    LeftOrDown,
    RightOrUp,
    None
}
