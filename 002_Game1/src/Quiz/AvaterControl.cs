/*
 * Builds and drives one player's slot in avatar selection. It has a frame tinted with the player's
 * color that shows the chosen animal, a pointer that sits over the chosen icon in a shared icon
 * grid, and a tilted "Ready!" label with a black shadow. The first four players get a pointer made
 * of a background tile and a direction arrow; later players get a number label instead.
 * PlayerUpdate and SelectedAvatar keep the frame picture and the pointer position in step with the
 * chosen avatar. ReadyEvent swaps the pointer for the ready label, and Hide slides the frame and
 * pointer sideways.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Game1.GameState;
using Game1.Graphics;
using System.Collections.Generic;
using System;

namespace Game1.Quiz
{
    class AvaterControl
    {
        cImage_Parent frame = new cImage_Parent();
        cImage_Child selected = new cImage_Child();
        Image_TextBox pointer = new Image_TextBox();
        Text ready = new Text();
        Text readyShadow = new Text();
        /// <summary>
        /// Everything attached to the pointer, so visibility changes reach the pointer and all its
        /// parts together.
        /// </summary>
        List<cCameraObject> pointerChilds = new List<cCameraObject>();

        int myIndex = 0;

        /// <summary>
        /// Supplies the icon position and size used to place the pointer; set in the constructor
        /// and read on every SelectedAvatar call.
        /// </summary>
        AvatarIcon iconPos = null;
        
        public AvaterControl(int rndAvatar, Vector2 pos, Vector2 size, int index, Abs state, AvatarIcon icon)
        {
            iconPos = icon;
            myIndex = index;
            frame.QuickInit(LoadedTexture.Lobby, pos, size, (int)TilePos_Lobby.Frame, Vector2.One, state, false, ImageLayers.AvatarBack, true);
            frame.PaintLayer -= 0.001f;
            selected.Child_QuickInit(frame, Vector2.One, Vector2.Zero, 0, LoadedTexture.Lobby, 0, Vector2.One, state, false);
            Func func = new Func();
            // The frame tint comes from the player index.
            frame.ColorAndAlfa = func.PlayerColor(index);
            
            pointer.QuickInit(LoadedTexture.Lobby, pos, iconPos.Size(), (int)TilePos_Lobby.PlayerPointer, Vector2.One, state, true, ImageLayers.PointerBack,true);
            
            // Indices 0 to 3 get an arrow turned by index: 0 north, 1 east, 2 west, 3 south.
            if (index < 4)
            {
                Vector2 tileSize = new Vector2(0.8f);

                cImage_Child guideBack = new cImage_Child();
                cImage_Child arrow = new cImage_Child();
                guideBack.Child_QuickInit(pointer, tileSize, Vector2.Zero, 0, LoadedTexture.Tiles, (int)TilePos_Tiles.PlayerIx_Backg, Vector2.One, state, true);
                guideBack.Layer = ImageLayers.Pointer;

                FacingDir dir = FacingDir.NORTH;
                switch (index)
                {
                    case 1:
                        dir = FacingDir.EAST;
                        break;
                    case 2:
                        dir = FacingDir.WEST;
                        break;
                    case 3:
                        dir = FacingDir.SOUTH;
                        break;
                }
                arrow.Child_QuickInit(pointer, tileSize, Vector2.Zero, func.FaceingToRotation(dir), LoadedTexture.Tiles, (int)TilePos_Tiles.PlayerIx_Light, Vector2.One, state, true);
                arrow.Layer = ImageLayers.PointerFront;
                pointerChilds.Add(guideBack);
                pointerChilds.Add(arrow);
                // Only these players are placed on the given avatar here; later players keep the
                // pointer at pos until SelectedAvatar is called.
                SelectedAvatar(rndAvatar);
            }
            else
            {
                Vector2 labelSize = new Vector2(0.6f);

                Text_Child label = new Text_Child();
                label.Size_Relative = labelSize;
                // The label shows the one-based player number, so index 4 reads 5.
                label.InitMe(LoadedFont.TestFontArial, Vector2.One, Vector2.One, state, ObjCenter.CenterAll, Convert.ToString(index + 1), Color.White, ImageLayers.Pointer);
                pointer.AddText(label, true);
                pointerChilds.Add(label);
            }

            // Both labels start hidden; ShowReady moves them onto the frame before showing them.
            ready.InitMe(LoadedFont.TestFontArial, Vector2.One, Vector2.One, state, ObjCenter.TopLeft, "Ready!", Color.LightGreen, ImageLayers.TopLayer);
            readyShadow.InitMe(LoadedFont.TestFontArial, ready.Position + func.V2(3f), Vector2.One, state, ObjCenter.TopLeft, "Ready!", Color.Black, ImageLayers.Lay0);
            ready.Rotation = 0.1f;
            readyShadow.Rotation = 0.1f;
            ready.Visible = false;
            readyShadow.Visible = false;
            
        }


        public void ReadyEvent(bool isready)
        {
            ShowReady(isready);
            // Being ready hides the pointer and all its parts; not being ready shows them again.
            pointer.Visible = !isready;
            foreach (cCameraObject i in pointerChilds)
            {
                i.Visible = !isready;
            }
        }

        public void ShowReady(bool show)
        {
            // The position is read from the frame on every call, so the label follows a frame that
            // has slid. The shadow sits 3 pixels right of and below the label.
            ready.Position = frame.Position;
            readyShadow.Position = ready.Position + new Vector2(3);

            ready.Visible = show;
            readyShadow.Visible = show;
            
        }

        public void SelectedAvatar(int index)
        {
            // The frame column is Animal1 plus the avatar index.
            selected.NewFrame(new Vector2((int)TilePos_Lobby.Animal1 + index, 0));
            // Avatars 0 to 5 sit in the first icon row, starting one icon width in, with no
            // per-player offset. Later avatars use the second row, in column index − 5, shifted by
            // (−5, +5) per player index. For example, with icons at (100, 200), size 64, avatar 7
            // and player 2, the pointer goes to (228, 264) and then to (218, 274).
            if (index < 6)
            {
                pointer.Position = new Vector2(iconPos.Position().X + iconPos.Size().X * (index + 1), iconPos.Position().Y);
            }
            else
            {
                pointer.Position = new Vector2(iconPos.Position().X + iconPos.Size().X * (index - 6 + 1), iconPos.Position().Y + iconPos.Size().Y);
                pointer.Position += new Vector2(-5 * myIndex, 5 * myIndex);

            }
        }


        public void PlayerUpdate(bool connected, bool joined, bool signedIn, string name, bool bigButtonPad, int avatar)
        {
            SelectedAvatar(avatar);
            // joined sets the visibility of the pointer, its parts and the frame, while the avatar
            // is applied on every call.
            pointer.Visible = joined;
            foreach (cCameraObject i in pointerChilds)
            {
                i.Visible = joined;
            }

            frame.Visible = joined;
        }

        public void Hide(Abs state, int time, int lenght, bool hide)
        {
            // Frame and pointer slide lenght pixels along X over time, left when hiding and right
            // otherwise; the ready labels are not moved here.
            Vector2 slide = new Vector2(lenght, 0);

            if (hide)
            {
                slide.X = -lenght;
            }

            cImageMotion frameSlide = new cImageMotion();
            frameSlide.InitMotion(MotionType.MOVE, state, frame, slide, MotionRepeate.NO_REPEATE, time, true);

            cImageMotion pointerSlide = new cImageMotion();
            pointerSlide.InitMotion(MotionType.MOVE, state, pointer, slide, MotionRepeate.NO_REPEATE, time, true);
            
        }
    }
}
