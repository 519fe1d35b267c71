/// <summary>
/// 			Adding one key phrase here		
/// Could lead to modification of all language
/// <= IMPORTANT								
/// 	KEy-Format is:		<SectionKeyname>_<IndexValue>
/// </summary>
public enum HUDTextMap
{
	/// <summary>
	/// Every member sets its value explicitly, so reordering or inserting names never renumbers the
	/// others. Values are mostly spaced by ten to leave room for later inserts.
	/// </summary>
	COMIC_DEMO_1								= 10,
	COMIC_DREAM_INTRO_1							= 20,
	COMIC_DREAM_INTRO_2							= 30,
	COMIC_DREAM_ENDING_1						= 40,
	COMIC_DREAM_ENDING_2						= 50,
	COMIC_ENDING_1								= 60,
	COMIC_ENDING_2								= 70,
	COMIC_ENDING_3								= 80,
	COMIC_ENDING_4								= 90,
	COMIC_ENDING_5								= 100,
	COMIC_ENDING_6								= 110,
	COMIC_INTRO_1								= 120,
	COMIC_INTRO_2								= 130,
	COMIC_INTRO_3								= 140,
	COMIC_INTRO_4								= 150,
	COMIC_WARP_1								= 160,
	CREDITS_ART									= 170,
	CREDITS_BRATEVEXIS							= 180,
	CREDITS_CATSDOGS							= 190,
	CREDITS_DVDS								= 200,
	CREDITS_GAMEBY								= 210,
	CREDITS_INGAMETIME							= 220,
	CREDITS_INMEMORY							= 230,
	/// <summary>
	/// 235 uses the gap between 230 and 240 that the ten-step spacing left free.
	/// </summary>
	CREDITS_LOCALIZATION						= 235,
	CREDITS_MUSIC								= 240,
	CREDITS_PEOPLE								= 250,
	CREDITS_PROG								= 260,
	CREDITS_PROGRESS							= 265,
	CREDITS_RESPAWNCOUNT						= 270,
	CREDITS_SOUNDS								= 280,
	CREDITS_THANKS1								= 290,
	CREDITS_THANKS2								= 300,
	/// <summary>
	/// 305 to 309 fill the gap before 310 one step at a time, so no room is left for another entry
	/// ahead of MENU_BACK.
	/// </summary>
	LOCAL_NOTIFICATION				            = 305,
	ERROR_TIMEOUT                               = 306,
	ERROR_NOT_INITIALIZED                       = 307,
	ERROR_NOT_REGISTERED                        = 308,
	ERROR_NOT_SIGNED                            = 309,
	MENU_BACK									= 310,
	MENU_BONUS									= 320,
	/// <summary>
	/// The buy-dialog entries are not in numeric order (328, 323, 321, 325). Only the assigned
	/// numbers matter, and they must stay distinct from every other member. Enum.GetValues returns
	/// members sorted by value, not in source order.
	/// </summary>
	MENU_BUY_TITLE								= 328,
	MENU_BUY_DESCRIPTION						= 323,
	MENU_BUY_BUTTON								= 321,
	MENU_DONT_BUY_BUTTON						= 325,
	MENU_CONTINUE								= 330,
	/// <summary>
	/// The range 333 to 338 is packed one step apart, so further menu entries here must find
	/// another free number.
	/// </summary>
	MENU_DVDS									= 333,
	MENU_DEATH									= 334,
	MENU_ENDING_THANKS							= 335,
	MENU_ENERGY_STORE							= 336,
	MENU_ERROR                                  = 337,
	MENU_FREE                                   = 338,
	MENU_FULLSCREEN								= 340,
	MENU_GAME_CENTER							= 345,
	MENU_GIVEUP                                 = 350,
	MENU_INTERNETCONNECT                        = 355,
	MENU_LANGUAGE								= 360,
	MENU_LANGUAGE_LOCALIZED						= 365,
	MENU_LEADERBOARD							= 366,
	MENU_MAX									= 367,
	MENU_MUSIC									= 370,
	MENU_NEW									= 380,
	MENU_NEWGAMECONFIRM							= 382,
	MENU_NEWGAMENO								= 383,// "NO"
	MENU_NEWGAMEYES								= 384,// "YES"
	MENU_OK                                     = 385,
	MENU_OPTIONS								= 390,
	MENU_QUIT									= 400,
	MENU_RATE									= 405,
	MENU_REMOVE_ALL_ADDS						= 406,
	MENU_REMOVE_FORCED                          = 408,
	MENU_RESTORE								= 410,
	MENU_RESTORECONFIRM							= 420,
	MENU_RESTORETIMEOUT							= 425,
	MENU_RESUME									= 430,
	MENU_RETRY                                  = 435,
	MENU_SAVEQUIT								= 440,
	MENU_SFX									= 450,
	MENU_SHARE									= 451,
	MENU_STORE									= 452,
	MENU_THUMB                                  = 453,
	MENU_TIMEOUT								= 455,
	MENU_TITLE									= 460,// Title
	MENU_TIMER									= 465,// Timer
	MENU_UNLOCK									= 470,
	MENU_UNLOCKTEXT								= 472,
	MENU_VIBRATE								= 475,
	MENU_VSYNC									= 480,

	/// <summary>
	/// Values jump from 480 to 830 here, and nothing uses the numbers in between. The power-up
	/// entries alternate TITLE and DESC, each pair twenty apart.
	/// </summary>
	POWERUP_ARMOR_TITLE							= 830,
	POWERUP_ARMOR_DESC							= 840,
	POWERUP_BALLET_TITLE						= 850,
	POWERUP_BALLET_DESC							= 860,
	POWERUP_GAUNTLET_TITLE						= 870,
	POWERUP_GAUNTLET_DESC						= 880,
	POWERUP_JETPACK_TITLE						= 890,
	POWERUP_JETPACK_DESC						= 900,
	POWERUP_ZEROPOINT_TITLE						= 910,
	POWERUP_ZEROPOINT_DESC						= 920,

	/// <summary>
	/// 950 stands alone after the power-up block.
	/// </summary>
	ERROR_IAP_UNKNOWN							= 950,

}
