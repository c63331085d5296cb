/*
 * Tile indexes inside each tile-sheet texture, with one enum per sheet, cast to int when passed to
 * QuickInit as Lobby and Message do. Members with explicit values break the sequence, and the
 * members after them keep counting from there, so values need not be consecutive. For example, in
 * TilePos_Tiles, RT = 23 makes Key_Enter 24 and Key_Empty 29, and in TilePos_Main, Cloud1 is 5.
 */
namespace Game1
{
    public enum TilePos_Tiles
    { 
        Controller=0, PlayerIx_Backg, PlayerIx_Light, Keyboard, BigButtonPad, SmallDot, BuzzerSymb, BigButtonPad_Col,Numpad,
        Thumb,LS, RS, Dpad, Back=13, Start=14, A=15, B=16, X=17, Y=18, Xbox_button=19, LB=20, RB=21, LT=22, RT=23, Key_Enter,
        Key_Space, Key_Back, Key_Esc, Key_Win, Key_Empty, IconSad, IconHappy, fruitA, BlackBoard,Loading=37,
        WhiteCirkle,HelpMenu,fruitB,fruitX,fruitY,selectionA=47,heart,skygradient,Cornfield,MouseRunning=54,Cheese=56,
        MouseHappy,Fabian=70,Nanty=72,Wall=74,PriceNote,TrophyCheese=77,Trophy,PaperHole=85,Lock,Paper=90
    }

    public enum TilePos_Lobby
    { 
        /// <summary>
        /// NoTile is fixed at 9 and Animal1 at 10; the first five members take 0–4.
        /// </summary>
        Backg1=0,Backg2,Backg3,DownArrow,PlayerPointer,
        Frame,Icon_Backg,NoTile=9,Animal1=10,
        CLeg=22,CLying1=23,CLying2=24,CFalling=25,CSitting=26,CBase=27,CWingDown=28,CWingUp=29,CFeet=30,CFeetJump=31,
        CMouthClosed=32,CmouthOpen=33,CEyesOpen=34,CEyesClosed=35
    }

    public enum TilePos_Main
    {
        IconPractice, IconCheese, IconQ, IconTrophy, Arrow, Cloud1, Cloud2, LineStart, LineEnd, IconExit,
        Hen=13,HenBlink,HenSpeak,HenJump,HenPickDown,HenPickUp,Fingers=33,Stick2,Stick3,PopupHen,PressStart=38,PopUpEyes=43,PopUpEyesBlink=44
    }

    public enum TilePos_Quizz
    { 
        /// <summary>
        /// Declaration order does not set values: PodSack = 22 comes after PodSign = 48, and PodCan
        /// and GrassBakg continue from PodPlant as 13 and 14.
        /// </summary>
        Option = 0, Fruit1 = 4, Fruit2, Fruit3, Fruit4, Fruit5, TractorFrontWheel, Pod, PodPlant = 12, PodCan, GrassBakg, PodSign = 48,PodSack = 22,
        /// <summary>
        /// Members without values continue from the previous explicit one: TractorWheelBack is 130
        /// and LampOn is 137.
        /// </summary>
        Animal1 = 30, Eggbasket = 126, TimeEgg = 128,CornPlant=129, TractorWheelBack, SelectionSign = 132, Tractor, LampOff = 136, LampOn, TimeChicken = 138, MoneyPile = 148, Clay = 150
    }
}
