using UnityEngine;

/// <summary>
/// The unique id a level object is saved under.
/// </summary>
public class C2Object : MonoBehaviour
{
    [SerializeField] private int uid;

    public int Uid
    {
        get { return uid; }
    }
}
