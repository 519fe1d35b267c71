/*
 * Exposes fixed platform flags; each getter returns a constant, so callers always take the same
 * branch.
 */
namespace Cat.PlataformUtils
{
    public static class PlatformUtils
    {
        public static bool IsMobileBuild
        {
            get
            {
                return true;
            }
        }

        public static bool IsHandHeld
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Returning false makes SplashController play its custom splash rather than load the menu
        /// directly.
        /// </summary>
        public static bool UnitySplashScreenEnabled
        {
            get
            {
                return false;
            }
        }
    }
}
