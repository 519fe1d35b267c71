namespace Cat.LogSystem
{
    /// <summary>
    /// Logging for code that has no type of its own to name.
    /// </summary>
    public static class CatLog
    {
        public static void Error(string message)
        {
            UnityEngine.Debug.LogError(message);
        }
    }
}
