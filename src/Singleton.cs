using UnityEngine;

/// <summary>
/// One live instance per type, reachable through <c>instance</c> once its Awake has run. A second
/// instance destroys its own GameObject.
/// </summary>
public abstract class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    public static T instance { get; private set; }

    /// <summary>
    /// True while there is no live instance; a destroyed one counts as none.
    /// </summary>
    public static bool IsNull()
    {
        return instance == null;
    }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this as T;
        SingletonAwake();
    }

    protected virtual void SingletonAwake()
    {
    }
}
