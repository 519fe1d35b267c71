namespace Cat.LogSystem
{
    /// <summary>
    /// Logs through the engine with the owning type's name in front, e.g. "[LevelManager] isLoadingLevel true".
    /// Arguments, when given, are put into the message as string.Format does.
    /// </summary>
    public class CatLog<T>
    {
        private static readonly string Prefix = "[" + typeof(T).Name + "] ";

        public void Debug(string message, params object[] args)
        {
            UnityEngine.Debug.Log(Format(message, args));
        }

        public void Warning(string message, params object[] args)
        {
            UnityEngine.Debug.LogWarning(Format(message, args));
        }

        public void Error(string message, params object[] args)
        {
            UnityEngine.Debug.LogError(Format(message, args));
        }

        private static string Format(string message, object[] args)
        {
            return Prefix + (args.Length > 0 ? string.Format(message, args) : message);
        }
    }
}
