/*
 * Draws one player's lobby panel: a frame tinted in the player's colour, an image of the chosen
 * animal inside it, a pointer over that animal's icon in the selection grid, and a hidden "Ready!"
 * label. The owner drives it through PlayerUpdate, ReadyEvent and Hide; PlayerUpdate ties
 * visibility to the joined flag and moves the pointer through SelectedAvatar.
 */
using System;
using System.Collections.Generic;
using Brainimals.GameState;
using Brainimals.Graphics;
using Microsoft.Xna.Framework;

namespace Brainimals.Quiz
{
    class AvaterControl
    {
        cImage_Parent frame = new cImage_Parent();
        cImage_Child selected = new cImage_Child();
        Image_TextBox pointer = new Image_TextBox();

        Text ready = new Text();

        List<cCameraObject> pointerChilds = new List<cCameraObject>();

        int myIndex = 0;

        AvatarIcon iconPos = null;  //richtige Postions-Position

        public AvaterControl(int rndAvatar, Vector2 pos,Vector2 size,int index,Abs state, AvatarIcon icon)
        {
            iconPos = icon;
            myIndex = index;
            frame.QuickInit(LoadedTexture.Lobby, pos, size,(int)TilePos_Lobby.Frame, Vector2.One, state, false,
                ImageLayers.AvatarBack, true);

            // This child shows the chosen animal; SelectedAvatar changes its frame.
            selected.Child_QuickInit(frame, Vector2.One, Vector2.Zero, 0, LoadedTexture.Lobby, 0,
                Vector2.One, state, false);

            Func func = new Func();
            frame.ColorAndAlfa = func.PlayerColor(index);

            //ball for selecting
            pointer.QuickInit(LoadedTexture.Lobby, pos, iconPos.Size(), (int)TilePos_Lobby.PlayerPointer,Vector2.One, state, true, ImageLayers.PointerBack,true);

            // The first four players get a two-part pointer whose top image is turned by a facing
            // chosen from the index: 0 north, 1 east, 2 west, 3 south. Later players get their
            // number instead, so index 4 shows "5".
            if (index < 4)
            {
                Vector2 scale = new Vector2(0.8f, 0.8f);

                cImage_Child pointer1 = new cImage_Child();
                cImage_Child pointer2 = new cImage_Child();

                pointer1.Child_QuickInit(pointer, scale, Vector2.Zero, 0, LoadedTexture.Tiles, (int)TilePos_Tiles.PlayerIx_Backg, Vector2.One, state, true);
                pointer1.Layer = ImageLayers.Pointer;

                FacingDir facing = FacingDir.NORTH;
                switch (index)
                {
                    case 1: facing = FacingDir.EAST; break;
                    case 2: facing = FacingDir.WEST; break;
                    case 3: facing = FacingDir.SOUTH; break;
                }

                pointer2.Child_QuickInit(pointer, scale, Vector2.Zero,func.FaceingToRotation(facing), LoadedTexture.Tiles, (int)TilePos_Tiles.PlayerIx_Light, Vector2.One, state, true);
                pointer2.Layer = ImageLayers.PointerFront;


                pointerChilds.Add(pointer1);
                pointerChilds.Add(pointer2);

                // Only this branch places the pointer on a start avatar; for other players it
                // stays at pos until PlayerUpdate calls SelectedAvatar.
                SelectedAvatar(rndAvatar);
            } else
            {
                Vector2 scale = new Vector2(0.6f, 0.6f);

                Text_Child number = new Text_Child();
                number.Size_Relative = scale;

                number.InitMe(LoadedFont.TestFontArial, Vector2.One, Vector2.One, state, 
                    TextCenter.CenterAll,Convert.ToString(index+1), 
                    Microsoft.Xna.Framework.Color.White, ImageLayers.Pointer);

                pointer.AddText(number, true);

                pointerChilds.Add(number);

            }


            ready.InitMe(LoadedFont.TestFontArial, Vector2.One,
            Vector2.One, state, TextCenter.TopLeft, "Ready!", 
            Microsoft.Xna.Framework.Color.White, ImageLayers.TopLayer);

            ready.Rotation = 0.1f;

            ready.Visible = false;
        }

        public void ReadyEvent(bool isready)
        {
            // The label is moved to the frame on each call, so it follows a frame that has slid.
            ready.Position = frame.Position;

            ready.Visible = isready;

            pointer.Visible = !isready;
            foreach(cCameraObject child in pointerChilds)
            {
                child.Visible = !isready;
            }
        }

        public void SelectedAvatar(int index)
        {
            // Icons lie in two rows of six, the first one icon width right of iconPos. Avatar 2
            // sits at X plus 3 widths on the top row; avatar 7 at X plus 2 widths on the second
            // row.
            selected.NewFrame(new Vector2((int)TilePos_Lobby.Animal1+index, 0));

            if (index < 6)
            {
                pointer.Position = new Vector2(iconPos.Position().X + iconPos.Size().X * (index + 1), iconPos.Position().Y);
            } else
            {
                pointer.Position = new Vector2(iconPos.Position().X + iconPos.Size().X * (index-6+1), iconPos.Position().Y+iconPos.Size().Y);
                // Only on the second row, each pointer is shifted 5 pixels left and 5 down per
                // player index, so player 2 lands 10 left and 10 down.
                pointer.Position += new Vector2(-5 * myIndex , 5 * myIndex);
            }
        }

        public void PlayerUpdate(bool connected,bool joined, bool signedIn, string name, bool bigButtonPad,int avatar)
        {
            SelectedAvatar(avatar);
            // Setting visibility from joined also undoes the hiding done by ReadyEvent.
            pointer.Visible = joined;
            foreach(cCameraObject child in pointerChilds)
            {
                child.Visible = joined;
            }

            frame.Visible = joined;
        }

        public void Hide(Abs state, int time, int lenght, bool hide)
        {
            // Showing slides frame and pointer right by lenght and hiding slides them left by the
            // same amount, both over time milliseconds.
            Vector2 slide = new Vector2(lenght, 0);

            if (hide)
            {
                slide.X = -lenght;
            }

            cImageMotion frameSlide = new cImageMotion();
            frameSlide.InitMotion(Graphics.MotionType.MOVE, state, frame, slide,
                Graphics.MotionRepeate.NO_REPEATE, time, true);

            cImageMotion pointerSlide = new cImageMotion();
            pointerSlide.InitMotion(Graphics.MotionType.MOVE, state, pointer, slide,
                Graphics.MotionRepeate.NO_REPEATE, time, true);
        }
    }
}
