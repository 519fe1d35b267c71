/*
 * Holds a numeric jump id together with a JumpBehaviour reference.
 */
using UnityEngine;

public class JumpMoveActivator : MonoBehaviour
{
    public float jumpId;
    public JumpBehaviour jump;
}
