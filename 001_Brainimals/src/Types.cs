/*
 * Holds the shared enums and constant structs, split over the Brainimals, GameState, Graphics and
 * TreeD namespaces. Several enums end in NUM, whose value counts the members before it; sentinels
 * such as NoText = -1 or NoFont placed after NUM stay out of that count. PublicConstants sets the
 * player and avatar counts that Lobby lays out its grids from.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Brainimals.Graphics;
using Brainimals.Graphics.TreeD;


namespace Brainimals
{
	public enum FontStyle
	{
		NoText=-1,
		Arial_Europe,
		Comic,

		NUM
	}

	public enum FacingDir
	{
		NORTH,
		EAST,
		SOUTH,
		WEST,
		NUM
	};


	public struct ControlSense
	{
		public const float ANALOG_BUFFERT = 0.14f; // Buffart that sets analog + and - 
		public const float MOVE_NORMAL = 0.08f; //Value i order to not travel too fast over the screen
		public const float MOVE_INSHOP = 0.012f;//Value when item in selection menu
		public const float HIGH = 1.2f;
		public const float LOW = 0.8f;

	}


	/// <summary>
	/// UNNOWN takes 0, so A is 1 and NUM is 12; the lobby reacts to every button except UNNOWN and
	/// BACK.
	/// </summary>
	public enum numBUTTON
	{
		UNNOWN,
		A,
		B,
		X,
		Y,
		LB,
		RB,
		LT,
		RT,
		BigButton,
		START,
		BACK,
		NUM
	}

	public enum PracticeSelection
	{
		Add,
		Sub,
		Multi,
		Div,
		To10,
		X,
		Bool,
		NUM
	}

	/// <summary>
	/// NoFont follows NUM, so its value is 6 and NUM (5) does not count it.
	/// </summary>
	public enum LoadedFont
	{
		TestFontArial,
		Digital,
		TimesL,
		TimesS,
		Comic,
		NUM,
		NoFont
		
	}


	public struct Placements
	{
		public const int TILE_STANDARDSIZE = 128;
		public const int BACKG_W = 1024;
		public const int BACKG_H = 768;
		public const int QUIZZ_SIGN_MOVE_TIME = 200;//ms
	}

	//if the loaded textures is added more that c_texture_load.load_list also has to be added.
	public enum LoadedTexture
	{
		NO_TEXTURE,
		Tiles,
		NumTiles,
		MainTiles,
		ClassRoom,
		Lobby,
		Quizz,
		NUM
	}

	public enum NumLetter
	{
		Num0,
		Num1,
		Num2,
		Num3,
		Num4,
		Num5,
		Num6,
		Num7,
		Num8,
		Num9,
		Dot,
		Back,
		Enter,
		NUM
	}

	public enum ImageLayers
	{
		TopLayer,
		Lay1,
		Lay2,
		Lay3,
		Lay4,
		Lay5,
		Lay6,
		Lay7,
		Lay8,
		Lay9,
		PointerFront,
		Pointer,
		PointerBack,
		Selection,
		MenuText,
		Button,
		AvatarFront,
		Avatar,
		AvatarBack,
		Background,
		NUM
	}

	public struct PublicConstants
	{
		public const float LAYER_MIN_DIFF = 0.00001f;
		/// <summary>
		/// Lobby's join grid follows this value, but its avatar control loop is fixed at six and
		/// indexed by controller, so the two must stay equal.
		/// </summary>
		public const int MAX_PLAYERS = 6;
		public const int PLAYER_KEYBOARD = MAX_PLAYERS-2;//Typically 4
		public const int PLAYER_NUMPAD = MAX_PLAYERS-1;//Typically5
		/// <summary>
		/// Lobby's icon grid is fixed at 2 by 6 and its vertical avatar step is half this value, so
		/// both assume 12.
		/// </summary>
		public const int AVALABLE_AVATARS = 12;
		public const int DIFFCULT_MAX = 9;
		public const int BASIC_THINK_TIME = 30000;
		public const int SHOW_ANSWER_TIME = 1500;


	}

}

namespace Brainimals.GameState
{
	public enum DialogeType
	{
		NoDialog,
		ExitMain,
		ExitGame,
		Need2Players,
	}

	/// <summary>
	/// Shares its name with Brainimals.GamePlay.MessageType, so code that imports both namespaces
	/// must qualify it.
	/// </summary>
	public enum MessageType
	{
		No_Message,
		PauseMeny,
		DialogeBox,
		Acchivement,
	}

	public enum Types
	{
		NO_CHANGE,
		HeadMenu,
		Practise,
		Challenge,
		QuizzLobby,
		Quizz,
		QuizzResult,
		Pause,
		Trophy,
		NUM
	}
}

namespace Brainimals.Graphics
{
	public enum MotionRepeate
	{
		NO_REPEATE,
		BACK_N_FORWARD,
		BACK_TO_START,
		LOOP,
		NUM
	}

	public enum MotionType
	{
		NON,
		ANIMATE,
		MOVE,
		ROTATE,
		SCALE,
		TRANSPARENSY,
		NUM
	}

	public enum TextCenter
	{
		TopLeft,
		TopRight,
		CenterAll,
		CenterHeight,
	}

	public enum numIMAGE_TILETYPE
	{
		STANDARD,
		Background,
		BOLTS,
		TEXT,
		NUM
	}
}

namespace Brainimals.Graphics.TreeD
{
	public enum MeshType
	{
		Cube,
		Cone,
		Sign,
	}
}
