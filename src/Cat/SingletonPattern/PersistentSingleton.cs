namespace Cat.SingletonPattern
{
    /// <summary>
    /// A singleton whose object, with everything on it, outlives scene loads.
    /// </summary>
    public abstract class PersistentSingleton<T> : Singleton<T> where T : UnityEngine.MonoBehaviour
    {
        protected override void SingletonAwake()
        {
            base.SingletonAwake();
            DontDestroyOnLoad(this);
        }
    }
}
