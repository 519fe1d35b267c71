/*
 * Holds a single free-form type string set in the inspector.
 */
using UnityEngine;

public class NecrowarpScript : MonoBehaviour
{
    public string type;
}
