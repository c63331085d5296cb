/*
 * Shows one animal avatar as a framed Lobby tile. Its picture is chosen by index, and it can slide
 * sideways. The picture is a child of the frame, so moving the frame in Hide carries the picture
 * with it, and Position and Size report the frame's values.
 */
using System;
using Game1.Graphics;
using Microsoft.Xna.Framework;
using Game1.GameState;

namespace Game1.Quiz {
    class AvatarIcon {
        cImage_Parent frame = new cImage_Parent();
        int index = 0;

        public int Index {
            get {return index;}
        }
        
        public AvatarIcon(Abs state, int myIndex, Vector2 pos, Vector2 size) {
            index = myIndex;
            frame.QuickInit(LoadedTexture.Lobby, pos, size, (int)TilePos_Lobby.Frame, Vector2.One, state, false, ImageLayers.AvatarBack, true);
            cImage_Child image = new cImage_Child();
            // The child fills the frame at its own offset. Its tile comes from AvatarImage, so the
            // index fixes the picture.
            image.Child_QuickInit(frame, Vector2.One, Vector2.Zero, 0f, LoadedTexture.Lobby, AvatarImage(), Vector2.One, state, false);
        }

        public int AvatarImage() {
            // Avatar tiles follow Animal1 in order. For example, index 3 uses the third tile after
            // Animal1.
            return (int)TilePos_Lobby.Animal1 + index;
        }

        public Vector2 Position() {
            return frame.Position;
        }

        public Vector2 Size() {
            return frame.Size;
        }

        /// <summary>
        /// Moves the frame by lenght pixels over time milliseconds: left when hide is true, right
        /// when it is false. Calling it with both values in turn brings the frame back.
        /// </summary>
        public void Hide(Abs state, int time, int lenght, bool hide) {
            Vector2 dist = new Vector2(lenght, 0);
            if (hide) {
                dist.X = -lenght;
            }
            cImageMotion move = new cImageMotion();
            move.InitMotion(Graphics.MotionType.MOVE, state, frame, dist, Graphics.MotionRepeate.NO_REPEATE, time, true);
        }

        }
}
