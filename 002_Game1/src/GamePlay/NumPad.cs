/*
 * An on-screen numeric keypad that builds a number string from keyboard keys, gamepad buttons and
 * stick or D-pad movement. The constructor lays out one button per NumLetter on a grid of four
 * rows and four columns, and adds a pointer image that follows pointerPos. Key and button events
 * end in AddLetter, which edits Input and the negative and enterInput flags. Pad events move
 * pointerPos and then call updatePointerPos. The owner polls UpdateMe for the current text and the
 * Enter flag, and calls Reset to clear that flag and, if asked, the text.
 */
using System;
using Game1.Graphics;
using Game1.Graphics.Relation;
using Game1.GameState;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game1.GamePlay
{
	/// <summary>
	/// Non scrolling GUI.
	/// </summary>
    class NumPad
    {
        /// <summary>
        /// State passed to the constructor; every button, label and the pointer are created against
        /// it.
        /// </summary>
        private Abs currentState = null;

        /// <summary>
        /// One button image per NumLetter, indexed by its int value, so NumLetter.NUM must equal
        /// the number of keys and come after all of them.
        /// </summary>
        cImage[] buttons = new cImage[(int)NumLetter.NUM];
        /// <summary>
        /// Pointer image drawn over the selected button; updatePointerPos moves it onto
        /// buttons[(int)pointerPos].
        /// </summary>
        cImage pointer = new cImage();
        /// <summary>
        /// Selected key; it starts on 5, the middle of the digit block.
        /// </summary>
        NumLetter pointerPos = NumLetter.Num5;
        bool padMove = false;
        /// <summary>
        /// True while gamepad A is held; updateKeyDown then shows the selected button in its
        /// pressed frame.
        /// </summary>
        bool keyDown = false;
        public int PlayerIx = 0;
        /// <summary>
        /// Text typed so far, such as "-12.5"; UpdateMe reports "0" while it is empty.
        /// </summary>
        string Input = "";
        /// <summary>
        /// Set by the Enter key and cleared only by Reset, so UpdateMe keeps reporting done until
        /// Reset is called.
        /// </summary>
        bool enterInput = false;
        /// <summary>
        /// Mirrors whether Input starts with '-'; the Minus key reads it to choose between adding
        /// and removing the sign.
        /// </summary>
        bool negative = false;
        /// <summary>
        /// When true, the stick picks a digit directly from its direction; when false, pad input
        /// steps the pointer one key at a time.
        /// </summary>
        public bool QuickControl = true;
        Func funtions;

        /// <summary>
        /// Builds the pad at position with square buttons of buttonSize. With 40, key 1 is at
        /// position, C at position + (120, 0) and = at position + (120, 120). player is stored in
        /// PlayerIx.
        /// </summary>
        public NumPad(Abs state, Vector2 position,float buttonSize, int player)
        {
            PlayerIx = player;
            Vector2 pos = Vector2.Zero;
            Vector2 size = Vector2.Zero;
            string strText = "";

            // Each pass picks the grid cell, label and optional hint frame for one key; keys
            // without a case keep frame 0 and get no overlay.
            for (int i = 0; i < (int)NumLetter.NUM;i++ )
            {
                int frame = 0;
                currentState = state;
                size = new Vector2(buttonSize, buttonSize);
                // Cells are in buttonSize units. Row 0 holds 1 2 3 C, rows 1 and 2 hold 4-6 and
                // 7-9, and row 3 holds - 0 . =. Column 3 of rows 1 and 2 stays empty.
                switch ((NumLetter)i)
                {
                    case NumLetter.Minus:
                        pos = new Vector2(0, buttonSize * 3); strText = "-";frame = (int)TilePos_Tiles.LT;
                        break;
                    case NumLetter.Num0:
                        pos = new Vector2(buttonSize, buttonSize * 3); strText = "0"; frame = (int)TilePos_Tiles.B;
                        break;
                    case NumLetter.Num1:
                        pos = new Vector2(0, 0);strText = "1";
                        break;
                    case NumLetter.Num2:
                        pos = new Vector2(buttonSize, 0); strText = "2";
                        break;
                    case NumLetter.Num3:
                        pos = new Vector2(buttonSize * 2, 0); strText = "3";
                        break;
                    case NumLetter.Num4:
                        pos = new Vector2(0, buttonSize); strText = "4";
                        break;
                    case NumLetter.Num5:
                        pos = new Vector2(buttonSize, buttonSize); strText = "5";
                        break;
                    case NumLetter.Num6:
                        pos = new Vector2(buttonSize * 2, buttonSize); strText = "6";
                        break;
                    case NumLetter.Num7:
                        pos = new Vector2(0, buttonSize * 2); strText = "7";
                        break;
                    case NumLetter.Num8:
                        pos = new Vector2(buttonSize, buttonSize * 2); strText = "8";
                        break;
                    case NumLetter.Num9:
                        pos = new Vector2(buttonSize * 2, buttonSize * 2); strText = "9";
                        break;
                    case NumLetter.Dot:
                        pos = new Vector2(buttonSize * 2, buttonSize * 3); strText = ".";frame = (int)TilePos_Tiles.Y;
                        break;
                    case NumLetter.Enter:
                        pos = new Vector2(buttonSize * 3, buttonSize * 3); strText = "=";frame = (int)TilePos_Tiles.RT;
                        break;
                    case NumLetter.Back:
                        pos = new Vector2(buttonSize * 3, 0); strText = "C";frame = (int)TilePos_Tiles.X;
                        break;
                }

               // The button image uses NumTiles frame 0. A Parent wraps it so the label text is
               // created as its child, placed with ObjCenter.CenterAll.
               cImage_Parent objButton = new cImage_Parent();
               objButton.QuickInit(LoadedTexture.NumTiles, pos + position, size, 0, Vector2.One, currentState, false, ImageLayers.Button,true);
               Parent parent = new Parent();
               parent.InitParent(objButton);
                parent.CreateChild_Text(LoadedFont.TestFontArial, state.HalfVector, Vector2.One, state,
                    ObjCenter.CenterAll, strText, Color.Black, -1, 0);

                buttons[i] = objButton;

                // Minus, 0, Dot, Enter and C get an overlay frame from Tiles named after the
                // gamepad button that Button_Event maps to the same key: LT, B, Y, RT and X.
                if (frame > 0)
                {cImage objImage = new cImage();
                    // The overlay is 90% of the button size and is offset from the button's
                    // position by 45% of that size.
                    objImage.QuickInit(LoadedTexture.Tiles, objButton.Position + objButton.Size * 0.45f, objButton.Size * 0.9f, frame, Vector2.One, state, false, ImageLayers.Lay2,true);
                    objImage.Transparensy = 0.8f;}
            }

            // The pointer uses NumTiles frame 2 at button size and is tinted black;
            // updatePointerPos sets its position straight away.
            pointer.QuickInit(LoadedTexture.NumTiles, Vector2.Zero, new Vector2(buttonSize, buttonSize), 2, Vector2.One, currentState, false, ImageLayers.Pointer,true);
          
            pointer.ColorAndAlfa = Color.Black;
            updatePointerPos();

        }


        //Input

        public void Key_Event(Keys key, bool bPressed,string input)
        {
          // Only presses are handled; releases are ignored.
          if (bPressed)
          {
              switch (key)
              {
                  // Comma and period both enter the decimal separator.
                  case Keys.Enter: AddLetter(NumLetter.Enter); break;
                  case Keys.OemMinus: AddLetter(NumLetter.Minus); break;
                  case Keys.OemComma: AddLetter(NumLetter.Dot); break;
                  case Keys.OemPeriod: AddLetter(NumLetter.Dot); break;

                  case Keys.Back: AddLetter(NumLetter.Back); break;
                  default:
                      // Other keys convert the input text to a number and cast it to NumLetter, so
                      // digits depend on Num0 to Num9 having the values 0 to 9. An empty string
                      // does nothing, and a non-numeric one makes Convert.ToInt16 throw a
                      // FormatException.
                      if (input != "")
                      {
                          AddLetter((NumLetter)Convert.ToInt16(input));
                      }
                      break;
              }
          
          
          
          }
        }

        /// <summary>
        /// Reports the current text and the Enter flag through the ref parameters without changing
        /// any state; Reset must be called to start a new entry.
        /// </summary>
        public void UpdateMe(ref bool done, ref string input)
        {
            if (Input == "")
            {
                input = "0";
            }
            else
            {
                input = Input; 
            }            
            done = enterInput;
        }

        /// <summary>
        /// Moves the pointer onto the selected button and refreshes the pressed frames, so every
        /// change of pointerPos needs a call to this method.
        /// </summary>
        void updatePointerPos()
        {
            
            pointer.Position =  buttons[(int)pointerPos].Position;
            updateKeyDown();

        }

        /// <summary>
        /// Sets every button to frame (0,0), then sets the selected one to (1,0) while A is held,
        /// so a button the pointer has left never stays shown as pressed.
        /// </summary>
        void updateKeyDown()
        {
            for (int i = 0; i < (int)NumLetter.NUM; i++)
            {
                buttons[i].NewFrame(Vector2.Zero);
            }
            
            if (keyDown)
            {
                buttons[(int)pointerPos].NewFrame(new Vector2(1,0));
            }
        }

        /// <summary>
        /// Moves one key in the grid and wraps at the edges. Column 3 holds only Back and Enter, so
        /// the 4-5-6 and 7-8-9 rows wrap within the digits, and vertical moves in column 3 swap
        /// between Back and Enter. When stepped is false, a move marked wrapMove is undone and the
        /// pointer image is left as it was.
        /// </summary>
        void movePointer(FacingDir dir, bool stepped)
        {
            // Kept so that a blocked wrap can restore the earlier key.
            NumLetter oldPos = pointerPos;
         bool wrapMove = false;

         // A direction with no case here leaves pointerPos unchanged, and the pointer is still
         // refreshed.
         switch (pointerPos)
         {
             // Every move from Enter counts as a wrap, including the vertical swap to C.
             case NumLetter.Enter:
                 wrapMove = true;
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Dot; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Minus; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Back; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Back; break;
                 } break;
             case NumLetter.Dot:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Num0; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Enter; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num9; break;
                     case FacingDir.SOUTH: wrapMove = true; pointerPos = NumLetter.Num3; break;
                 } break;
             case NumLetter.Back:
                 switch (dir)
                 {
                     case FacingDir.WEST: wrapMove = true; pointerPos = NumLetter.Num3; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Num1; break;
                     case FacingDir.NORTH: wrapMove = true; pointerPos = NumLetter.Enter; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Enter; break;
                 } break;
             case NumLetter.Num0:
                 switch (dir)
                 {
                     case FacingDir.WEST: wrapMove = true; pointerPos = NumLetter.Minus; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Dot; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num8; break;
                     case FacingDir.SOUTH: wrapMove = true; pointerPos = NumLetter.Num2; break;
                 } break;
             case NumLetter.Num1:
                 switch (dir)
                 {
                     case FacingDir.WEST: wrapMove = true; pointerPos = NumLetter.Back; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Num2; break;
                     case FacingDir.NORTH: wrapMove = true; pointerPos = NumLetter.Minus; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num4; break;
                 } break;
             case NumLetter.Num2:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Num1; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Num3; break;
                     case FacingDir.NORTH: wrapMove = true; pointerPos = NumLetter.Num0; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num5; break;
                 } break;
             case NumLetter.Num3:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Num2; break;
                     case FacingDir.EAST: wrapMove = true; pointerPos = NumLetter.Back; break;
                     case FacingDir.NORTH: wrapMove = true; pointerPos = NumLetter.Dot; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num6; break;
                 } break;
             case NumLetter.Num4:
                 switch (dir)
                 {
                     case FacingDir.WEST: wrapMove = true; pointerPos = NumLetter.Num6; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Num5; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num1; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num7; break;
                 } break;
             case NumLetter.Num5:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Num4; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Num6; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num2; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num8; break;
                 } break;
             case NumLetter.Num6:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Num5; break;
                     case FacingDir.EAST: wrapMove = true; pointerPos = NumLetter.Num4; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num3; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num9; break;
                 } break;
             case NumLetter.Num7:
                 switch (dir)
                 {
                     case FacingDir.WEST: wrapMove = true; pointerPos = NumLetter.Num9; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Num8; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num4; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Minus; break;
                 } break;
             case NumLetter.Num8:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Num7; break;
                     case FacingDir.EAST: pointerPos = NumLetter.Num9; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num5; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num0; break;
                 } break;
             case NumLetter.Num9:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Num8; break;
                     case FacingDir.EAST: wrapMove = true; pointerPos = NumLetter.Num7; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num6; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Dot; break;
                 } break;
             case NumLetter.Minus:
                 switch (dir)
                 {
                     case FacingDir.WEST: pointerPos = NumLetter.Enter; break;
                     case FacingDir.EAST: wrapMove = true; pointerPos = NumLetter.Num0; break;
                     case FacingDir.NORTH: pointerPos = NumLetter.Num7; break;
                     case FacingDir.SOUTH: pointerPos = NumLetter.Num1; break;
                 } break;      
         }

         // move, the only caller, passes stepped as true, so every listed move is taken when it
         // comes from there.
         if ((wrapMove) && (!stepped))
         {
             pointerPos = oldPos;
         }
         else{
             updatePointerPos();
         }
        }

        /// <summary>
        /// Always clears the Enter flag; with clear set to false, the typed text and sign are kept.
        /// </summary>
        public void Reset(bool clear)
        {
            if (clear)
            {
                Input = "";
                negative = false;
            }

            enterInput = false;
        }

        public void AddLetter(NumLetter letter)
        {
            switch (letter)
            {
                // Back drops the last character and then re-reads the sign, so deleting from "-"
                // leaves "" with negative false. On empty text it does nothing.
                case NumLetter.Back: if (Input.Length > 0) { Input = Input.Remove(Input.Length - 1, 1); negative = Input.StartsWith("-"); } break;
                case NumLetter.Dot:
                    // A second separator is refused, and a comma counts as one as well as a
                    // period.
                    bool hasIt = false;
                    foreach (char ch in Input)
                    {
                        if ((ch == ',') || (ch == '.'))
                        {
                            hasIt = true;
                            break;
                        }
                    }
                    if (!hasIt)
                    {
                        // A separator typed first gets a leading zero: "" becomes "0." and "-"
                        // becomes "-0.".
                        if (Input == ""){Input = "0.";}
                        else if(Input == "-"){Input = "-0.";}
                        else{Input += ".";}
                        
                    } break;
                // Enter only sets the flag; the text is left for UpdateMe to read.
                case NumLetter.Enter: enterInput = true; break;
                // Toggles a leading '-' at any point in the entry: "12" becomes "-12", and a
                // second Minus turns it back into "12".
                case NumLetter.Minus:
                    if(negative){Input= Input.Remove(0,1);}
                    else{Input = "-" + Input;}
                    negative = !negative;
                    break;
                // Every other NumLetter appends its int value as text, which gives the digit for
                // Num0 to Num9.
                default: Input += Convert.ToString((int)(letter));break;
            }
        }

        /// <summary>
        /// Pressing A only marks the key as held; releasing A types the selected key. The shortcut
        /// buttons also act on release, so holding them does nothing.
        /// </summary>
        public void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            // Pressing any button other than A falls through both branches and only refreshes the
            // frames.
            if ((bPressed) && (Button == numBUTTON.A))
            {
                keyDown = true;
            }
            else if(!bPressed)
            {
                switch (Button)
                {
                    case numBUTTON.A:
                        keyDown = false;
                        AddLetter(pointerPos);
                        break;
                    case numBUTTON.RT:
                        AddLetter(NumLetter.Enter);
                        break;
                    case numBUTTON.LT:
                        AddLetter(NumLetter.Minus);
                        break;
                    case numBUTTON.B:
                        AddLetter(NumLetter.Num0);
                        break;
                    case numBUTTON.Y:
                        AddLetter(NumLetter.Dot);
                        break;
                    case numBUTTON.X:
                        AddLetter(NumLetter.Back);
                        break;
                }

            }

            // Runs after every button event so that the pressed frame follows keyDown.
            updateKeyDown();
        }

        /// <summary>
        /// Stick and D-pad input take the same path through move.
        /// </summary>
        public void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            move(MoveValue, keyDownEvent, steppingTick);
        }

        public void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            move(MoveValue, keyDownEvent, steppingTick);
        }

        /// <summary>
        /// In quick mode, letting go of the stick snaps the pointer back to 5, the center of the
        /// digits.
        /// </summary>
        public void padUpEvent()
        {
            if (QuickControl)
            {
                pointerPos = NumLetter.Num5;
                updatePointerPos();
            }
        }

         /// <summary>
         /// Quick mode maps the stick to the 3x3 digit block with a 0.3 dead zone on each axis, and
         /// positive Y selects the lower row: (0.5, -0.5) gives 3 and (0, 0.1) gives 5. Stepping
         /// mode moves one key per axis on a fresh press or on that axis's repeat tick.
         /// </summary>
         void move(Vector2 MoveValue, bool keyDownEvent, bool[] steppingTick)
        {
            if (QuickControl)
            {
                if (MoveValue.X > 0.3f)
                {
                    if (MoveValue.Y > 0.3f){pointerPos = NumLetter.Num9;}
                    else if (MoveValue.Y < -0.3f){pointerPos = NumLetter.Num3;}
                    else{ pointerPos = NumLetter.Num6;}
                }
                else if (MoveValue.X < -0.3f)
                {
                    if (MoveValue.Y > 0.3f){pointerPos = NumLetter.Num7;}
                    else if (MoveValue.Y < -0.3f){pointerPos = NumLetter.Num1;}
                    else { pointerPos = NumLetter.Num4; } 
                }
                else
                {
                    if (MoveValue.Y > 0.3f){ pointerPos = NumLetter.Num8; }
                    else if (MoveValue.Y < -0.3f){ pointerPos = NumLetter.Num2; }
                    else{  pointerPos = NumLetter.Num5; }
                }
               updatePointerPos();
            }
            else
            {


                // steppingTick[0] repeats horizontal steps and steppingTick[1] vertical ones, so
                // the array needs at least two entries. A diagonal can step on both axes in one
                // call.
                if (keyDownEvent || steppingTick[0])
                {

                    if (MoveValue.X < 0)
                    {
                        movePointer(FacingDir.WEST, true);
                    }
                    else if (MoveValue.X > 0)
                    {
                        movePointer(FacingDir.EAST, true);
                    }
                }

                if (keyDownEvent || steppingTick[1])
                {
                    if (MoveValue.Y < 0)
                    {
                        movePointer(FacingDir.NORTH, true);
                    }
                    else if (MoveValue.Y > 0)
                    {
                        movePointer(FacingDir.SOUTH, true);
                    }
                                }
            }
        }


    }
}
