using UnityEngine;

/// <summary>
/// Has no behaviour; Start does nothing.
/// </summary>
public class GameCenterController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
       
    }
}
