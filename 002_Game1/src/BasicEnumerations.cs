/*
 * Shared enumerations and compile-time constants for the game. The enums name fonts, textures,
 * songs, sounds, draw layers, alignments, directions, calculation kinds, keypad keys, avatars and
 * keyboard replies. The three structs only hold constants for player counts, timings, placement
 * sizes and control sensitivity. Several enums end with a NUM member that equals the number of
 * real entries before it, so it can size arrays or bound loops.
 */
using Microsoft.Xna.Framework;

namespace Game1
{
    public enum HandlerMessage { ExitToMain, NUM };

    public enum LoadedFont
    {
        TestFontArial, Digital, TimesL, TimesS, TimesBold,Comic, NUM, NoFont
    };

    public enum FontStyle
    {
        /// <summary>
        /// NoText is -1 so Arial_Europe starts at 0, which leaves NUM at 2, the count of real
        /// styles.
        /// </summary>
        NoText = -1, Arial_Europe = 0, Comic, NUM
    };

    public enum TextStyle
    {
        Body = 0, HeadBig, HeadMed, HeadSmall, ImageText, NUM
    };

    public enum ObjCenter
    {
        TopLeft = 0, TopRight, CenterAll, CenterWidth, CenterHeight, CenterWidthOnPoint, CenterAllOnPoint
    };

    /// <summary>
    /// Values follow declaration order, from TopLayer = 0 through Background = 30, with NUM = 31.
    /// </summary>
    public enum ImageLayers
    {
        TopLayer = 0, Top1, Top2, Top3, Top4,
        Lay0, Lay1, Lay2, Lay3, Lay4, Lay5, Lay6, Lay7, Lay8, Lay9,
        PointerFront, Pointer, PointerBack, Selection, MenuText, Button,
        AvatarFront, Avatar, AvatarBack,
        Backg0, Backg1, Backg2, Backg3, Backg4, Backg5, Background, NUM
    };

    /// <summary>
    /// content\Textures
    /// </summary>
    public enum LoadedTexture 
    {
        NO_TEXTURE, Tiles, NumTiles, MainTiles, ClassRoom, Lobby, Quizz, StartBakg, RaceGakg, Sign, PrisPall, WhiteBlock,NUM
    };

    public enum LoadedSong
    {
        Mumble, FarmJingle, Winner1, Winner2, ChickenRace, WaitLoop, Start, NUM
    };

    public enum LoadedSound
    {
        Click, Swoop, AnswerRight, AnswerWrong, BreakLoop, TimesUp, Anim_Cat, Anim_Dog, Anim_Mouse, Anim_Rat,
        Anim_Cow, Anim_Duck, Anim_Hen, Anim_Goat, Anim_Pig, Anim_Horse, Anim_Fox, Anim_Sheep,
        NUM
    };
    /// <summary>
    /// Horizontal values 0, 1, 2 and vertical values 0, 10, 20 sit in different decimal places, so
    /// one of each can be added into a single number, e.g. CenterX + Bottom = 21; Left and Top
    /// share 0.
    /// </summary>
    public enum Align { Left = 0, CenterX = 1, Right = 2, Top = 0, MiddleY = 10, Bottom = 20 };

    public enum FacingDir { NORTH = 0, EAST = 1, SOUTH = 2, WEST = 3, NUM = 4 }

    public enum Calc
    {
        Add = 0, Sub, AddSubMix, Div, Multi, AllMix, To10, X, Bool, NUM
    }

    public enum NumLetter
    {
        /// <summary>
        /// Digits equal their own value, followed by Dot = 10, Back = 11, Enter = 12 and Minus =
        /// 13, so the explicit NUM = 14 matches the count.
        /// </summary>
        Num0=0,Num1,Num2,Num3,Num4,Num5,Num6,Num7,Num8,Num9,Dot=10,Back,Enter,Minus, NUM=14
    }

    public enum Avatar
    { 
        /// <summary>
        /// NUM = 12 matches AVALABLE_AVATARS; Lobby moves through these indexes six per row.
        /// </summary>
        Hen=0,Pig,Mouse,Dog,Fox,Cow,Goat,Sheep,Duck,Horse,Rat,Cat, NUM=12
    }

    public enum KeyBoardReply
    {
        ChallengeName=0,PracticeName,KeyboardName,NumpadName,NUM=4
    }

    public struct PublicConstants
    {
        public const bool DEBUG_MODE = false;
        public const float LAYER_MIN_DIFF = 0.001f;
        public const int MAX_PLAYERS = 6;
        /// <summary>
        /// Controller indexes inside the MAX_PLAYERS range of 0 to 5: index 4 is the keyboard and
        /// index 5 is the numpad, and Lobby tests ContolIx against PLAYER_NUMPAD.
        /// </summary>
        public const int PLAYER_KEYBOARD = 4;
        public const int PLAYER_NUMPAD = 5;
        public const int AVALABLE_AVATARS = 12;
        public const int DIFFCULT_MAX = 9;
        public const int BASIC_THINK_TIME = 30000;
        public const int SHOW_ANSWER_TIME = 1500;
        public const int CHALLENGE_DIFF_BONUS = 100;
        public const int CHALLENGE_MISS_DRAW = 100;

        public const int HIGH_RES_X = 1200;
    }

    public struct Placements
    {
        public const int TILE_STANDARDSIZE = 128;

        //  Background size
        public const int BACKG_W = 1024;
        public const int BACKG_H = 768;

        public const int QUIZZ_SIGN_MOVE_TIME = 200;

        public const int PODIUM_YPOS = 2;

        public const int DOC_STARTSPACE = 24;
        public const int DOC_ENDSPACE = 24;
        public const int DOC_FADE_AREA = 24;
    }
    public struct ControlSense
    {
        public const float ANALOG_BUFFERT = 0.14f;
        public const float MOVE_NORMAL = 0.08f;
        public const float MOVE_INSHOP = 0.012f;

        public const float HIGH = 1.2f;
        public const float LOW = 0.8f;
    }
}
