/*
 * Builds and updates one player slot on a join screen: a controller image, a name text and three
 * button icons with labels for joining, signing in and starting. The constructor lays everything
 * out from pos and size, swapping in key tiles and the labels "1" and "3" for the keyboard and
 * numpad slots. PlayerUpdate, called with the slot's current state, shows at most two of the
 * buttons. Hide slides the image and name sideways, and once it has hidden the slot, PlayerUpdate
 * changes nothing.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Media;
using Game1.GameState;
using Game1.Graphics;
namespace Game1.Quiz
{
	class JoinControl
	{
        /// <summary>
        /// Set by Hide with hide true; while true, PlayerUpdate leaves the name and buttons as they
        /// are.
        /// </summary>
        private bool hidden = false;

        private Game1.Character.ControlImage controlImg;
        /// <summary>
        /// Slot index, compared with PublicConstants.PLAYER_KEYBOARD and PLAYER_NUMPAD to choose
        /// key tiles and labels.
        /// </summary>
        public int Index = 0;

        // Text
        private Text nameText = new Text();


        //Group1
        private Image_TextBox join = new Image_TextBox();
        private Text joinText = new Text();
        private cImageMotion joinBounce = new cImageMotion();

        //Group2
        private cImage_Parent login = new cImage_Parent();
        private Text loginText = new Text();

        //Group3
        private Image_TextBox start = new Image_TextBox();
        private Text startText = new Text();

        //GroupMove
        private Abs currentState; 
        /// <summary>
        /// The six button icons and labels that Hide makes invisible.
        /// </summary>
        List<cCameraObject> joinGroup;


        public JoinControl(Abs state, int index, Vector2 pos, Vector2 size)
        {
            currentState = state;
            Index = index;

            controlImg = new Character.ControlImage(state, pos, size.X, true);
            nameText.InitMe(
              LoadedFont.TestFontArial,
              pos + new Vector2(-size.X * 0f, -size.Y * 0.8f),
              new Vector2(0.8f, 0.8f), 
              state, 
              ObjCenter.CenterAll,
              "",
              Color.DarkGreen, 
              ImageLayers.MenuText);


            int joinTile = (int)TilePos_Tiles.A;
            int loginTile = (int)TilePos_Tiles.Xbox_button;
            int startTile = (int)TilePos_Tiles.X;
            // Buttons are half the slot width, e.g. size.X 200 gives 100 px buttons, placed left
            // of and below pos.
            float bSize = size.X * 0.5f;
            float moveY = bSize;
            Vector2 ButtonPos = pos + new Vector2(-size.X * 0.7f, size.Y * 0.65f);
            
            
            string loginLabel = "Sign In";
            // Keyboard and numpad slots show key icons and a name label in place of controller
            // buttons; the numpad slot's label also mentions Shift.
            if(this.Index == PublicConstants.PLAYER_KEYBOARD || this.Index == PublicConstants.PLAYER_NUMPAD)
            {
                joinTile = (int)TilePos_Tiles.Key_Empty;
                loginTile = (int)TilePos_Tiles.Key_Win;
                startTile = (int)TilePos_Tiles.Key_Empty;
                loginLabel = "Name";
                if (this.Index == PublicConstants.PLAYER_NUMPAD)
                { 
                   loginLabel = "+Shift: Name";
                }
            }

          
            // Labels sit half a button width right of their icon.
            Vector2 textOffset = new Vector2(bSize * 0.5f, 0f);
          
            
            var TextSize = 0.8f;
            var TextSizeV2 = new Vector2(TextSize, TextSize);
            join.QuickInit(LoadedTexture.Tiles, ButtonPos, new Vector2(bSize, bSize), joinTile, Vector2.One, state, true, ImageLayers.Button, true);
            joinText.InitMe(LoadedFont.TestFontArial, ButtonPos + textOffset, TextSizeV2, state, ObjCenter.CenterHeight, "Join Game", Color.DarkGreen, ImageLayers.MenuText);
            
            // The join icon pulses in size back and forth with a 300 ms motion.
            joinBounce.InitMotion(MotionType.SCALE, state, join, bSize * new Vector2(0.3f, 0.3f), MotionRepeate.BACK_N_FORWARD, 300, true);
            
            // login shares ButtonPos with join; PlayerUpdate never shows both together, so they do
            // not overlap on screen.
            login.QuickInit(LoadedTexture.Tiles, ButtonPos , new Vector2(bSize, bSize), loginTile, Vector2.One, state, true, ImageLayers.Button, true);
            this.loginText.InitMe(LoadedFont.TestFontArial, ButtonPos + textOffset, TextSizeV2 * 0.8f, state, ObjCenter.CenterHeight, loginLabel, Color.Black, ImageLayers.MenuText);
            // start sits one button height below join and login.
            ButtonPos.Y = ButtonPos.Y + moveY;
            
            start.QuickInit(LoadedTexture.Tiles, ButtonPos, new Vector2(bSize, bSize), startTile, Vector2.One, state, true, ImageLayers.Button, true);
            startText.InitMe(LoadedFont.TestFontArial, ButtonPos + textOffset, TextSizeV2, state, ObjCenter.CenterHeight, "Start Game", Color.DarkGreen, ImageLayers.MenuText);

            if (this.Index == PublicConstants.PLAYER_KEYBOARD || this.Index == PublicConstants.PLAYER_NUMPAD)
            {
                var relSize = new Vector2(0.6f, 0.6f);
                var joinKeyLabel = new Game1.Graphics.Text_Child();
                joinKeyLabel.Size_Relative = relSize;
                // Key labels are added as child text of the join and start icons.
                joinKeyLabel.InitMe(LoadedFont.TestFontArial, join.Position, new Vector2(2f), state, ObjCenter.CenterAll , "1", Color.White, ImageLayers.MenuText);
                join.AddText(joinKeyLabel, true);

                var startKeyLabel = new Game1.Graphics.Text_Child();
                startKeyLabel.Size_Relative = relSize;
                startKeyLabel.InitMe(LoadedFont.TestFontArial, start.Position, new Vector2(2f), state, ObjCenter.CenterAll, "3", Color.White, ImageLayers.MenuText);
                start.AddText(startKeyLabel, true);
            }

            joinGroup = new List<cCameraObject>();
            joinGroup.Add(join);
            joinGroup.Add(joinText);
            joinGroup.Add(login);
            joinGroup.Add(this.loginText);
            joinGroup.Add(start);
            joinGroup.Add(startText);
        }


        /// <summary>
        /// With hide true the image and name slide left by lenght over time ms and the buttons are
        /// hidden; with hide false they slide right, while visibility and hidden stay unchanged.
        /// </summary>
        public void Hide(Abs state, int time, int lenght, bool hide)
        {
            Vector2 hideMove = new Vector2(lenght, 0);
            if(hide)
            {

                hideMove.X = -lenght;
                foreach(var i in joinGroup)
                {
                    i.Visible = false;
                }
                hidden = true;
            }
            cImageMotion hideControlImg = new cImageMotion();
            hideControlImg.InitMotion(MotionType.MOVE, state, controlImg, hideMove, MotionRepeate.NO_REPEATE, time, true);
            cImageMotion hideName = new cImageMotion();
            hideName.InitMotion(MotionType.MOVE, state, nameText, hideMove, MotionRepeate.NO_REPEATE, time, true);
        }


        public void PlayerUpdate(bool connected, bool joined, bool signedIn, string name, bool bigButtonPad)
        {

            if(!hidden)
            {
                // The name is re-centred on each update because its length can change.
                nameText.TextString = name;
                nameText.Centertext(ObjCenter.CenterAll, currentState);
                // showJoin, showLogin and showStart pick which of join, sign in and start show: not
                // connected shows none, connected but not joined shows join, joined shows start
                // plus sign in when not signed in.
                bool showJoin = false;
                bool showLogin = false;
                bool showStart = false;

                // The controller image is updated even when the controller is not connected.
                controlImg.Update(connected, bigButtonPad, Index);

                //Controller is Connected.
                if(connected)
                {
                    if(joined)
                    {
                        if(!signedIn)
                        {
                            showLogin = true;
                        }
                        showStart = true;
                    }
                    else
                    {
                        showJoin = true;
                    }

                }

                join.Visible = showJoin;
                joinText.Visible = showJoin;
                login.Visible = showLogin;
                loginText.Visible = showLogin;
                start.Visible = showStart;
                startText.Visible = showStart;

               
            }
        }




    }
}
