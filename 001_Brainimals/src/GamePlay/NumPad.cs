/*
 * Builds one player's on-screen number pad and moves a selection pointer over it from controller
 * input. The constructor lays the keys out on a grid measured in buttonSize cells and parks the
 * pointer on Num5. D-pad and analog events go through movePointer, which finds the neighbouring
 * key in a fixed table and then snaps the pointer image to it. Button A steps the key's frame on
 * press and back on release, then hands the pressed key to AddLetter. Every event handler first
 * drops input whose ContolIx is not PlayerIx.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Brainimals.Graphics;

namespace Brainimals.GamePlay
{
    class NumPad
    {
        // Members
        GameState.Abs currentState;
        /// <summary>
        /// Holds one entry per NumLetter value below NUM, indexed by (int)NumLetter, so NUM acts as
        /// the key count and pointerPos or pressedPos index straight into this array.
        /// </summary>
        cImage_Parent[] buttons = new cImage_Parent[(int)NumLetter.NUM];
        /// <summary>
        /// A square marker on frame 2 of the same tile sheet, on the Pointer layer; it only follows
        /// pointerPos when updatePointerPos runs.
        /// </summary>
        cImage pointer = new cImage();
        /// <summary>
        /// The selected key; it starts on Num5, the centre cell of the 3x3 digit block.
        /// </summary>
        NumLetter pointerPos = NumLetter.Num5;
        /// <summary>
        /// The key A went down on, which its release lets up and sends.
        /// </summary>
        NumLetter pressedPos = NumLetter.Num5;
        /// <summary>
        /// Gathers analog stick travel across Pad_Event calls; each axis triggers a one-key move
        /// when it passes ±1 and is then reset to 0.
        /// </summary>
        Vector2 moveBuffert = Vector2.Zero;
        /// <summary>
        /// False until the first Pad_Event and never set back in this class, so only that first
        /// call moves by sign straight away; every later call goes through moveBuffert.
        /// </summary>
        bool padMove = false;

        // Player owner
        public int PlayerIx = 0;

        /// <summary>
        /// Places keys at whole-cell offsets from position. Digits 1 to 9 fill columns 0 to 2 of
        /// rows 0 to 2, with 1 at the top left. Back sits at column 3 row 0, and Enter is two cells
        /// tall at column 3 from row 2. Num0 is two cells wide in row 3, and Dot is at column 2 row
        /// 3. With buttonSize 50, Num6 lands at position + (100, 50).
        /// </summary>
        public NumPad(GameState.Abs state, Vector2 position, float buttonSize, int player)
        {
            PlayerIx = player;
            Vector2 tmpPos = Vector2.Zero;
            Vector2 tmpSize = Vector2.Zero;
            string txt = "";
          
            for (int i = 0; i < (int)NumLetter.NUM; i++)
            {


                currentState = state;
                // Keys are square by default; only Num0 and Enter override the size in their
                // cases.
                tmpSize = new Vector2(buttonSize);
                switch ((NumLetter)i)
                { 
                    case NumLetter.Num0:
                        tmpPos = new Vector2(0, buttonSize * 3);
                        tmpSize = new Vector2(buttonSize*2, buttonSize);
                        txt = "0";
                        break;
                    case NumLetter.Num1:
                        tmpPos = Vector2.Zero;
                        txt = "1";
                        break;
                    case NumLetter.Num2:
                        tmpPos = new Vector2(buttonSize, 0);
                        txt = "2";
                        break;
                    case NumLetter.Num3:
                        tmpPos = new Vector2(buttonSize * 2, 0);
                        txt = "3";
                        break;
                    case NumLetter.Num4:
                        tmpPos = new Vector2(0, buttonSize);
                        txt = "4";
                        break;
                    case NumLetter.Num5:
                        tmpPos = new Vector2(buttonSize, buttonSize);
                        txt = "5";
                        break;
                    case NumLetter.Num6:
                        tmpPos = new Vector2(buttonSize * 2, buttonSize);
                        txt = "6";
                        break;
                    case NumLetter.Num7:
                        tmpPos = new Vector2(0, buttonSize * 2);
                        txt = "7";
                        break;
                    case NumLetter.Num8:
                        tmpPos = new Vector2(buttonSize, buttonSize * 2);
                        txt = "8";
                        break;
                    case NumLetter.Num9:
                        tmpPos = new Vector2(buttonSize * 2, buttonSize * 2);
                        txt = "9";
                        break;
                    case NumLetter.Dot:
                        tmpPos = new Vector2(buttonSize * 2, buttonSize * 3);
                        txt = ".";
                        break;
                    case NumLetter.Enter:
                        tmpPos = new Vector2(buttonSize * 3, buttonSize * 2);
                        tmpSize = new Vector2(buttonSize, buttonSize * 2);
                        txt = "=";
                        break;
                    case NumLetter.Back:
                        tmpPos = new Vector2(buttonSize * 3, 0);
                        txt = "B";
                        break;
                    default:
                        break;
                }
                // Every key starts on frame 0 of NumTiles; Button_Event shifts that frame by one
                // while A is held.
                cImage_Parent btn = new cImage_Parent();
                btn.QuickInit(LoadedTexture.NumTiles, tmpPos + position, 
                    tmpSize, 0, Vector2.One, currentState, false,ImageLayers.Button, true);
                buttons[i] = btn;
            }
            // The pointer is one cell square, even over the wide Num0 and the tall Enter keys.
            pointer.QuickInit(LoadedTexture.NumTiles,Vector2.Zero,
                new Vector2(buttonSize), 2, 
                Vector2.One, currentState, false, ImageLayers.Pointer, true);
            pointer.ColorAndAlfa = Color.Black;
            // Places the pointer on Num5 at once, so it is positioned before any input arrives.
            updatePointerPos();

        }
        private void updatePointerPos()
        {
            // Copies the key's position, so the pointer and the key share the same anchor point.
            pointer.Position = buttons[(int)pointerPos].Position;
        }

        /// <summary>
        /// Looks up the neighbour of pointerPos in the given direction. NORTH leads to a smaller
        /// row and WEST to a smaller column. Keys on the edge jump to the far side, and the empty
        /// cell at column 3 row 1 is skipped. Moves marked wrap are kept only when stepped is true;
        /// for buffered analog moves they are undone. From Num1, WEST reaches Back on a D-pad
        /// press, but a stick push leaves the pointer on Num1.
        /// </summary>
        private void movePointer(FacingDir dir,bool stepped)
        {
            // Saved so that a refused wrap move can be put back.
            NumLetter prevPos = pointerPos;
            bool wrap = false;
            switch (pointerPos)
            {
                // Enter spans rows 2 and 3 of column 3. NORTH reaches Back directly past the empty
                // cell, while SOUTH reaches Back by wrapping.
                case NumLetter.Enter:
                    switch (dir)
                    { 
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num6;
                            break;
                        case FacingDir.EAST:
                            wrap = true;
                            pointerPos = NumLetter.Num4;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Back;
                            break;
                        case FacingDir.SOUTH:
                            wrap = true;
                            pointerPos = NumLetter.Back;
                            break;
                    }
                    break;
                case NumLetter.Dot:
                    switch (dir)
                    { 
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num0;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Enter;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num9;
                            break;
                        case FacingDir.SOUTH:
                            wrap = true;
                            pointerPos = NumLetter.Num3;
                            break;
                    }
                    break;
                case NumLetter.Back:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            wrap = true;
                            pointerPos = NumLetter.Num3;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Num1;
                            break;
                        case FacingDir.NORTH:
                            wrap = true;
                            pointerPos = NumLetter.Enter;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Enter;
                            break;
                    }
                    break;

                // Num0 spans two columns, so NORTH goes to Num8 above its right half and EAST goes
                // to Dot.
                case NumLetter.Num0:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            wrap = true;
                            pointerPos = NumLetter.Enter;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Dot;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num8;
                            break;
                        case FacingDir.SOUTH:
                            wrap = true;
                            pointerPos = NumLetter.Num2;
                            break;
                    }
                    break;

                case NumLetter.Num1:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            wrap = true;
                            pointerPos = NumLetter.Back;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Num2;
                            break;
                        case FacingDir.NORTH:
                            wrap = true;
                            pointerPos = NumLetter.Num0;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num4;
                            break;
                    }
                    break;

                case NumLetter.Num2:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num1;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Num3;
                            break;
                        case FacingDir.NORTH:
                            wrap = true;
                            pointerPos = NumLetter.Num0;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num5;
                            break;
                    }
                    break;
                case NumLetter.Num3:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num2;
                            break;
                        case FacingDir.EAST:
                            wrap = true;
                            pointerPos = NumLetter.Back;
                            break;
                        case FacingDir.NORTH:
                            wrap = true;
                            pointerPos = NumLetter.Dot;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num6;
                            break;
                    }
                    break;
                case NumLetter.Num4:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            wrap = true;
                            pointerPos = NumLetter.Enter;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Num5;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num1;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num7;
                            break;
                    }
                    break;
                case NumLetter.Num5:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num4;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Num6;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num2;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num8;
                            break;
                    }
                    break;
                case NumLetter.Num6:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num5;
                            break;
                        case FacingDir.EAST:
                            wrap = true;
                            pointerPos = NumLetter.Enter;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num3;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num9;
                            break;
                    }
                    break;
                case NumLetter.Num7:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            wrap = true;
                            pointerPos = NumLetter.Enter;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Num8;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num4;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num0;
                            break;
                    }
                    break;
                case NumLetter.Num8:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num7;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Num9;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num5;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Num0;
                            break;
                    }
                    break;
                case NumLetter.Num9:
                    switch (dir)
                    {
                        case FacingDir.WEST:
                            pointerPos = NumLetter.Num8;
                            break;
                        case FacingDir.EAST:
                            pointerPos = NumLetter.Enter;
                            break;
                        case FacingDir.NORTH:
                            pointerPos = NumLetter.Num6;
                            break;
                        case FacingDir.SOUTH:
                            pointerPos = NumLetter.Dot;
                            break;
                    }
                    break;
                // NUM or any value without a case leaves pointerPos unchanged, and
                // updatePointerPos then redraws the pointer in place.
                default:
                    break;
            }
            // Restoring pointerPos without calling updatePointerPos leaves the pointer image where
            // it already was, so a refused move shows no change.
            if (wrap && !stepped)
            {
                pointerPos = prevPos;
            }
            else
            {
                updatePointerPos();
            }
        }

        /// <summary>
        /// Receives the key from an A release in Button_Event.
        /// </summary>
        public void AddLetter(NumLetter letter)
        { 
        }

        /// <summary>
        /// Only A is handled. On press, the key under the pointer is saved in pressedPos and its
        /// frame stepped by +1. On release, that same key gets -1 and goes to AddLetter, even if
        /// the pointer moved while A was held. A release with no earlier press acts on the initial
        /// Num5.
        /// </summary>
        public void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            if (ContolIx == PlayerIx)
            {
                switch (Button)
                {
                    case numBUTTON.A:
                        if (bPressed)
                        {
                            pressedPos = pointerPos;
                            buttons[(int)pressedPos].AddFrame(1);
                        }
                        else
                        {
                            buttons[(int)pressedPos].AddFrame(-1);
                            // Called on release rather than press, so each full press sends the
                            // key once.
                            AddLetter(pressedPos);
                        }
                        break;
                    default:
                        break;
                }
                
            }
        }

        /// <summary>
        /// The first call after construction moves one key per axis by the sign of MoveValue,
        /// allowing wraps, and sets padMove. Later calls add a tenth of MoveValue to moveBuffert.
        /// When an axis passes ±1, that axis resets to 0 and the pointer moves one key with wraps
        /// refused. With MoveValue.X held at 1, roughly ten calls pass between moves; at 0.5,
        /// roughly twenty. A zero MoveValue adds nothing, so partial progress carries over.
        /// </summary>
        public void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (ContolIx == PlayerIx)
            {
                if (padMove)
                {
                    moveBuffert += (MoveValue * new Vector2(0.1f,0.1f));
                    // X is tested before Y, so when both axes pass the limit in the same call the
                    // horizontal move happens first.
                    if (moveBuffert.X < -1)
                    { moveBuffert.X = 0;  movePointer(FacingDir.WEST, false); }
                    else if (moveBuffert.X > 1)
                    { moveBuffert.X = 0; movePointer(FacingDir.EAST, false); }

                    if (moveBuffert.Y < -1)
                    { moveBuffert.Y = 0; movePointer(FacingDir.NORTH, false); }
                    else if (moveBuffert.Y > 1)
                    { moveBuffert.Y = 0; movePointer(FacingDir.SOUTH, false); }

                }
                else
                {
                    padMove = true;
                    // Both axes are tested, so a diagonal first input moves twice: from Num5 with
                    // (-1,-1), WEST to Num4, then NORTH to Num1.
                    if (MoveValue.X < 0)
                    { movePointer(FacingDir.WEST, true); }
                    else if (MoveValue.X > 0)
                    { movePointer(FacingDir.EAST, true); }

                    if (MoveValue.Y < 0)
                    { movePointer(FacingDir.NORTH, true); }
                    else if (MoveValue.Y > 0)
                    { movePointer(FacingDir.SOUTH, true); }
                
                }
            
            }
        }
        /// <summary>
        /// Like the pad path, events for other players are ignored.
        /// </summary>
        public void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            if (ContolIx == PlayerIx)
            {
                // Moves on every call with wraps allowed, applying X before Y: (1,1) from Num5
                // goes EAST to Num6, then SOUTH to Num9.
                if (MoveValue.X < 0)
                    movePointer(FacingDir.WEST, true);
                else if (MoveValue.X > 0)
                    movePointer(FacingDir.EAST, true);
                if (MoveValue.Y < 0)
                    movePointer(FacingDir.NORTH, true);
                else if (MoveValue.Y > 0)
                    movePointer(FacingDir.SOUTH, true);
            }
        }
    }
}
