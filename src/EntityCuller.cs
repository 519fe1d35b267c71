using UnityEngine;

public class EntityCuller : MonoBehaviour
{
    /// <summary>
    /// Whether level entities are culled; leaving a level for the main menu turns it off.
    /// </summary>
    public static bool cull;
}
