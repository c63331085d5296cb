/*
 * Draws a player's input-device icon as a root image with child sprites attached: a large pad with
 * a colour overlay, and a guide arrow with a back plate. The constructor builds this tree once.
 * Update is then called with the device state. It picks the icon tile, shows or hides the
 * children, turns the guide by player index and dims the icon while the device is disconnected.
 * Every child is placed relative to the control image through AddChild.
 */
using System;
using Game1.Graphics;
using Game1.Graphics.Relation;

namespace Game1.Character
{
    /// <summary>
    /// Parent supplies InitParent and AddChild, which tie each child image to the root using the
    /// ChildType given.
    /// </summary>
    class ControlImage : Parent
    {

        private cImage control;
        private cImage guideCol;
        private cImage guideBack;
        private Func functions = new Func();
        private cImage bigPad = new cImage();
        private cImage bigPadCol = new cImage();

        public ControlImage(GameState.Abs state, Microsoft.Xna.Framework.Vector2 pos, float sz, bool staticCam)
        {
            control = new cImage();
            // The control sprite starts on the gamepad tile with a square size of sz; Update swaps
            // the tile later.
            control.QuickInit(LoadedTexture.Tiles, pos, functions.V2(sz), (int)TilePos_Tiles.Controller, Microsoft.Xna.Framework.Vector2.One, state, true, ImageLayers.Lay7, staticCam);
            InitParent(control);

            bigPad.ChildInit(LoadedTexture.Tiles, (int)TilePos_Tiles.BigButtonPad, Microsoft.Xna.Framework.Vector2.One, state, true);
            bigPadCol.ChildInit(LoadedTexture.Tiles, (int)TilePos_Tiles.BigButtonPad_Col, Microsoft.Xna.Framework.Vector2.One, state, true);

            // The pad and its colour overlay get the same offset, size and rotation arguments, so
            // they stack exactly; only the integer argument differs (3 and 2).
            this.AddChild(bigPad, new Microsoft.Xna.Framework.Vector2(0.5f, 0.1f), Microsoft.Xna.Framework.Vector2.One, 0.1f, 3, ChildType.PosSizeRotation);
            this.AddChild(bigPadCol, new Microsoft.Xna.Framework.Vector2(0.5f, 0.1f), Microsoft.Xna.Framework.Vector2.One, 0.1f, 2, ChildType.PosSizeRotation);


            guideBack = new cImage();
            guideCol = new cImage();
            guideBack.ChildInit(LoadedTexture.Tiles, (int)TilePos_Tiles.PlayerIx_Backg, Microsoft.Xna.Framework.Vector2.One, state, true);
            guideCol.ChildInit(LoadedTexture.Tiles, (int)TilePos_Tiles.PlayerIx_Light, Microsoft.Xna.Framework.Vector2.One, state, true);
            Microsoft.Xna.Framework.Vector2 guidePos = new Microsoft.Xna.Framework.Vector2(0f, 0f);
            Microsoft.Xna.Framework.Vector2 guideSz = functions.V2(0.6f);
            // The guide back and colour share one position and a 0.6 square size. They use
            // ChildType.PositionSize rather than the pad's PosSizeRotation, and Update sets their
            // Rotation itself.
            this.AddChild(guideBack, guidePos, guideSz, 0f, -1, ChildType.PositionSize);
            this.AddChild(guideCol, guidePos, guideSz, 0f, -2, ChildType.PositionSize);


            

        }

        /// <summary>
        /// connected dims the icon when false. bigButtonPad only matters for a gamepad-style index.
        /// playerIx picks the sprite, the guide rotation and the overlay colour.
        /// </summary>
        public void Update(bool connected, bool bigButtonPad, int playerIx)
        {
            TilePos_Tiles spritePos = TilePos_Tiles.Controller;
            // Numpad and keyboard players get their own icon tile with all four children hidden.
            if (playerIx == PublicConstants.PLAYER_NUMPAD)
            {
                spritePos = TilePos_Tiles.Numpad;
                bigPad.Visible = false;
                bigPadCol.Visible = false;
                guideCol.Visible = false;
                guideBack.Visible = false;
            }
            else if (playerIx == PublicConstants.PLAYER_KEYBOARD)
            {
                spritePos = TilePos_Tiles.Keyboard;
                bigPad.Visible = false;
                bigPadCol.Visible = false;
                guideCol.Visible = false;
                guideBack.Visible = false;
            }
            else
            {

                guideCol.Visible = true;
                guideBack.Visible = true;
                // The arrow colour and its back turn together; index 0 points the default way.
                switch (playerIx)
                {
                    // Rotations are in radians: index 1 turns a quarter (pi/2), 2 three quarters
                    // (3pi/2) and 3 a half (pi). Any other index leaves the previous rotation
                    // unchanged.
                    case 0:
                        guideCol.Rotation = 0;
                        break;
                    case 1:
                        guideCol.Rotation = 1.57079633f;
                        break;
                    case 2:
                        guideCol.Rotation = 4.71238898f;
                        break;
                    case 3:
                        guideCol.Rotation = 3.14159265f;
                        break;
                }
                guideBack.Rotation = guideCol.Rotation;

                if (bigButtonPad)
                {
                    // The overlay takes the player's colour from PlayerColor (index 1 gives red)
                    // while the pad itself stays white.
                    bigPadCol.ColorAndAlfa = functions.PlayerColor(playerIx);
                    bigPad.ColorAndAlfa = Microsoft.Xna.Framework.Color.White;
                    bigPadCol.Visible = true;
                    bigPad.Visible = true;
                }
                else
                {
                    bigPadCol.ColorAndAlfa = functions.PlayerColor(playerIx);
                    bigPad.ColorAndAlfa = Microsoft.Xna.Framework.Color.Gray;
                    // Without a big button pad both pad images are hidden; their colours are still
                    // set.
                    bigPadCol.Visible = false;
                    bigPad.Visible = false;
                    
                }
            }

            // The tile is applied after the branches, so every path, including the numpad and
            // keyboard ones, sets the control sprite.
            control.TilePos((int)spritePos);

            // A disconnected device is drawn gray at half transparency on the control and guide
            // images; the pad images are not touched here.
            if (connected)
            {
                control.ColorAndAlfa = Microsoft.Xna.Framework.Color.White;
                control.Transparensy = 1.0f;
                guideCol.Transparensy = 1.0f;
                guideBack.Transparensy = 1.0f;
            }
            else
            {
                control.ColorAndAlfa = Microsoft.Xna.Framework.Color.Gray;
                control.Transparensy = 0.5f;
                guideCol.Transparensy = 0.5f;
                guideBack.Transparensy = 0.5f;
            }
        }

    }
}
