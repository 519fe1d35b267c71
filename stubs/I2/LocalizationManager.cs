// Stand-in for I2 Localization's namespace (I2.Loc), written for this project; the game's own LocalizationManager is used.
namespace I2.Loc
{
    public static class LocalizationManager
    {
    }
}
