/*
 * Word identifiers for menus and credits, plus choice codes for the confirmation and pause menus.
 */
namespace PriraRia
{
	internal enum WordType
	{
		newGame = 0,
		Continue = 1,
		Win = 2,

		Mibelio = 3,
		Ian = 4,
		GalroMex = 5,
		DPSF = 6,
		Programming = 7,
		Music = 8,
		Design = 9,
		Art = 10,
		MibelioGame = 11,
		Ali = 12,
		Prinomex = 13,
		Backgrounds = 14,
		Sound = 15,
		Normal = 16,
		OneToFive = 17,
		FiveToTen = 18,
		TenToFifteen= 19,
		FifteenToTwenty= 20,
		TwentyToTwentyFive= 21,
		Hard= 22,
		WelreRel = 23,
		Freesound = 24,
		Bratatec = 25,
		Seldaza = 26

    }
	internal enum areYouSureMenu
	{
		no = 1,
		yes =2
	}
	
	//menu stuff
	internal enum PauseMenu
	{
		continueGame = 1,
		mouseControl = 2, // menu0 = mouse control menu1 = control pad
		useControlPad = 3,
		/// <summary>
		/// The values do not follow declaration order: showTime is 4, exitToMain is 5 and exitGame
		/// is 6.
		/// </summary>
		exitGame = 6,
		exitToMain = 5,
		showTime = 4
	}
}
