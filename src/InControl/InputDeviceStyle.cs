/*
 * Controller style names are grouped by family. Their values are implicit from position, so
 * Unknown is 0 and the default. Inserting a member mid-list shifts every later value.
 */
namespace InControl
{
	/// <summary>
	/// @brief Input device style enum.
	/// </summary>
	public enum InputDeviceStyle
	{
		Unknown,

		Xbox360,
		XboxOne,

		PlayStation2,
		PlayStation3,
		PlayStation4,
		PlayStationVita,
		PlayStationMove,

		Ouya,
		Steam,

		AppleMFi,
		AmazonFireTV,
		NVIDIAShield,

		NintendoNES,
		NintendoSNES,
		Nintendo64,
		NintendoGameCube,
		NintendoWii,
		NintendoWiiU,
		NintendoSwitch,

		Vive,
		Oculus
	}
}
