/// <summary>
/// Language choice where CHINESE is 0, so an unset value defaults to it.
/// </summary>
public enum Localization
{
	CHINESE		= 0,
	TRADITIONAL = 1
}
