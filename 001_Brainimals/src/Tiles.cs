using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brainimals.Graphics;
namespace Brainimals
{
	//Each Tile that will be used to write text is from 
	//Brainimal_TemaLetter_Lobby_01.png
	//Brainimal_TemaLetter_Lobby_02.png
	//Brainimal_TemaLetter_Lobby_03.png
	//UpArrow_DownArrow.png
	//PlayerMarker.png

	//A    B    C    D    E    F    G    H    I    J    K    L    M    N    O    P    Q    R    S    T    U    V    W    X    Y    Z    1    2    3    4    5    6    7    8    9    0    =    +    -    *    /    .    ,    !    ?
	public enum TilePos_Lobby
	{
		Backg1,
		Backg2,
		Backg3,
		DownArrow,
		PlayerPointer,
		Frame,
		Icon_Backg,
		/// <summary>
		/// Pinning NoTile to 9 leaves index 7 unused and places Animal1 at 10.
		/// </summary>
		NoTile = 9,
		Animal1,
		
	}

	public enum TilePos_Quizz
	{
		Option = 0,
		ButtonPos = 3,
		Buzz = 4,
		BuzzLight = 5,
		Fail = 6,
		Star = 7,


		Pod = 10,
		Tavla=12,



		Animal1= 30,

		
	}

	/// <summary>
	/// Values are tile indices in the sheet; dialog code depends on this order, so insert entries
	/// only at the end.
	/// </summary>
	public enum TilePos_Tiles
	{
		//HAS TO FOLLOW A ORDER FOR DIALOGES
		Controller = 0,
		PlayerIx_Backg,
		PlayerIx_Light,
		Keyboard,
		BigButtonPad,
		/// <summary>
		/// NoTile is pinned to 9, so the entries after it continue from 10 regardless of the
		/// entries before.
		/// </summary>
		NoTile = 9,
		LS,
		RS,
		Dpad,
		Back,
		Start,
		X,
		A,
		Y,
		B,
		Xbox_button,
		RB,//20
		RT,
		LT,
		LB,		
		Key_Enter,
		Key_Space,
		Key_Back,
		Key_Esc,
		Key_Win,
		Key_Empty,//29

		MessageBar,//LastIX

	}
}
