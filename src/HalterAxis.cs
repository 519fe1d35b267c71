/*
 * Axis selector where X is 1 and Y is 0, so the default is Y.
 */
using System;
using UnityEngine;

[System.Serializable]
public enum HalterAxis
{
    X = 1, Y = 0
}
