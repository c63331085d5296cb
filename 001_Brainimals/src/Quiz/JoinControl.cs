/*
 * Builds and updates one player's slot on a join screen: a controller picture, a name above it,
 * and three tile buttons with text labels beside them. The constructor creates every piece once.
 * PlayerUpdate then picks the picture tile and which button pairs show from the connection, join
 * and sign-in flags. Hide slides the picture and the name sideways. Slots whose Index equals
 * PLAYER_KEYBOARD or PLAYER_NUMPAD get keyboard tiles, digit labels on two buttons and "Change
 * Name" wording instead of "Sign In".
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using Brainimals.GameState;
using Brainimals.Graphics;

namespace Brainimals.Quiz
{
    class JoinControl
    {
        // Members
        Graphics.cImage_Parent image = new Graphics.cImage_Parent();
        Graphics.Text nameText = new Graphics.Text();
        Graphics.Image_TextBox join = new Graphics.Image_TextBox();
        Graphics.Text joinText = new Graphics.Text();
        /// <summary>
        /// A repeating back-and-forth scale motion on the join button, with an amplitude of 0.3 of
        /// a button size.
        /// </summary>
        Graphics.cImageMotion joinBounce = new Graphics.cImageMotion();
        Graphics.cImage_Parent login = new Graphics.cImage_Parent();
        Graphics.Text loginText = new Graphics.Text();
        Graphics.Image_TextBox start = new Graphics.Image_TextBox();
        Graphics.Text startText = new Graphics.Text();

        /// <summary>
        /// The player slot number, compared with PLAYER_KEYBOARD and PLAYER_NUMPAD to switch to the
        /// keyboard look.
        /// </summary>
        public int Index = 0;

        public JoinControl(GameState.Abs state, int index, Vector2 pos, Vector2 size)
        {
            Index = index;
            image.QuickInit(LoadedTexture.Tiles, pos, size, (int)TilePos_Tiles.Controller, Vector2.One, state, true, ImageLayers.Pointer, true);
            // The name sits up and to the left of pos, with its scale tied to the width: size
            // (100,100) places it at pos + (-50,-70) with scale 2.
            nameText.InitMe(LoadedFont.TestFontArial, pos + new Vector2(-size.X * 0.5f, -size.Y * 0.7f), new Vector2(size.X * 0.02f), state, Graphics.TextCenter.CenterAll, "", Color.DarkGreen, ImageLayers.MenuText);

            int joinTile = (int)TilePos_Tiles.X;
            int loginTile = (int)TilePos_Tiles.B;
            int startTile = (int)TilePos_Tiles.Y;
            // Buttons are half the slot width and spaced one button apart vertically, so start
            // sits directly under the shared join/login spot.
            float buttonSize = size.X * 0.5f;
            float buttonSpacing = buttonSize;
            // The button column begins below and left of pos: size (100,100) gives pos + (-70,65).
            // Labels start half a button further right through buttonOffs.
            Vector2 buttonPos = pos + new Vector2(-size.X * 0.7f, size.Y * 0.65f);
            string buttonText = "Sign In";
            Vector2 buttonOffs = new Vector2(buttonSize * 0.5f, 0);
            if (Index == PublicConstants.PLAYER_KEYBOARD || Index == PublicConstants.PLAYER_NUMPAD)
            {
                joinTile = (int)TilePos_Tiles.Key_Empty;
                loginTile = (int)TilePos_Tiles.Key_Win;
                startTile = (int)TilePos_Tiles.Key_Empty;
                buttonText = "Change Name";
            }

            join.QuickInit(LoadedTexture.Tiles, buttonPos, new Vector2(buttonSize), joinTile, Vector2.One, state, true, ImageLayers.Button, true);
            joinText.InitMe(LoadedFont.TestFontArial, buttonPos + buttonOffs, Vector2.One, state, TextCenter.CenterHeight, "Join Game", Color.DarkGreen, ImageLayers.MenuText);
            joinBounce.InitMotion(MotionType.SCALE, state, join, buttonSize * new Vector2(0.3f), MotionRepeate.BACK_N_FORWARD, 300, true);

            // Login shares the join button's position; PlayerUpdate never shows both, because join
            // needs not joined and login needs joined.
            login.QuickInit(LoadedTexture.Tiles, buttonPos, new Vector2(buttonSize), loginTile, Vector2.One, state, true, ImageLayers.Button, true);
            loginText.InitMe(LoadedFont.TestFontArial, buttonPos + buttonOffs, Vector2.One, state, TextCenter.CenterHeight, buttonText, Color.Black, ImageLayers.MenuText);
            
            buttonPos.Y += buttonSpacing;
            start.QuickInit(LoadedTexture.Tiles, buttonPos, new Vector2(buttonSize), startTile, Vector2.One, state, true, ImageLayers.Button, true);
            startText.InitMe(LoadedFont.TestFontArial, buttonPos + buttonOffs, Vector2.One, state, TextCenter.CenterHeight, "Start Game", Color.DarkGreen, ImageLayers.MenuText);

            // Keyboard slots get small digit labels attached as children to the join and start
            // buttons; Size_Relative is set before InitMe.
            if (Index == PublicConstants.PLAYER_KEYBOARD || Index == PublicConstants.PLAYER_NUMPAD)
            {
                Vector2 textscale = new Vector2(0.6f, 0.6f);
                Graphics.Text_Child joinKeyLabel = new Graphics.Text_Child();
                joinKeyLabel.Size_Relative = textscale;
                joinKeyLabel.InitMe(LoadedFont.TestFontArial, join.Position, new Vector2(2), state, TextCenter.CenterAll, "1", Color.White, ImageLayers.MenuText);
                join.AddText(joinKeyLabel, true);

                Graphics.Text_Child startKeyLabel = new Graphics.Text_Child();
                startKeyLabel.Size_Relative = textscale;
                startKeyLabel.InitMe(LoadedFont.TestFontArial, start.Position, new Vector2(2), state, TextCenter.CenterAll, "0", Color.White, ImageLayers.MenuText);
                start.AddText(startKeyLabel, true);
            }
        }

        public void Hide(GameState.Abs state, int time, int lenght, bool hide)
        {
            // The offset is positive when showing and negative when hiding. Only the picture and
            // the name move, and buttons hidden here return only through PlayerUpdate.
            Vector2 motion = new Vector2(lenght, 0);
            if (hide)
            {
                motion.X = -lenght;
                join.Visible = false;
                joinText.Visible = false;
                login.Visible = false;
                loginText.Visible = false;
                start.Visible = false;
                startText.Visible = false;
            }

            // Each call makes new motion objects with the same time and offset, so the picture and
            // the name move together.
            Graphics.cImageMotion imgMove = new Graphics.cImageMotion();
            imgMove.InitMotion(MotionType.MOVE, state, image,
                motion, MotionRepeate.NO_REPEATE, time, true);

            Graphics.cImageMotion nameMove = new Graphics.cImageMotion();
            nameMove.InitMotion(MotionType.MOVE, state, nameText,
                motion, MotionRepeate.NO_REPEATE, time, true);
        }

        /// <summary>
        /// Update and change the player states
        /// </summary>
        public void PlayerUpdate(bool connected, bool joined, bool signedIn, string name, bool bigButtonPad)
        {
            // Keyboard slots show the keyboard tile even when bigButtonPad is true; for other
            // slots, bigButtonPad picks the big button pad tile over the controller.
            TilePos_Tiles thisPadShowing = TilePos_Tiles.Controller; // we start with a controller
            // update the name
            nameText.TextString = name;
            bool joinButton = false;
            bool signInButton = false;
            bool startButton = false;
            if ((Index == PublicConstants.PLAYER_KEYBOARD || Index == PublicConstants.PLAYER_NUMPAD))
            {
                thisPadShowing = TilePos_Tiles.Keyboard;
            }
            else if (bigButtonPad)
            {
                thisPadShowing = TilePos_Tiles.BigButtonPad;
            }
            // The chosen tile value is used as the frame's x index, with y 0.
            image.NewFrame(new Vector2((int)thisPadShowing, 0));

            // If disconnected, no buttons show and the picture is greyed at half transparency. If
            // connected but not joined, only join shows. If joined but not signed in, login and
            // start show. If joined and signed in, only start shows.
            if (connected)
            {
                image.ColorAndAlfa = Color.White;
                image.Transparensy = 1f;
                if (joined)
                {
                    if (!signedIn)
                    {
                        signInButton = true;
                    }
                    startButton = true;
                }
                else
                {
                    joinButton = true;
                }
            }
            else
            {
                image.ColorAndAlfa = Color.Gray;
                image.Transparensy = 0.5f;
            }
            // All six visibilities are set on every call, so each update fully replaces the
            // previous button state.
            join.Visible = joinButton;
            joinText.Visible = joinButton;
            login.Visible = signInButton;
            loginText.Visible = signInButton;
            start.Visible = startButton;
            startText.Visible = startButton;
        }
    }
}
