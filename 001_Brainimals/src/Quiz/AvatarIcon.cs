/*
 * Builds a lobby avatar as a frame image plus a child image whose tile is chosen by the avatar
 * index, and can slide the frame sideways. The constructor sets index before building the child,
 * because AvatarImage reads it.
 */
using System;
using Microsoft.Xna.Framework;
using Brainimals.GameState;
using Brainimals.Graphics;

namespace Brainimals.Quiz
{
    class AvatarIcon
    {
        cImage_Parent frame = new cImage_Parent();
        int index = 0;
        public int Index { get { return index; } }

        public AvatarIcon(Abs state, int myIndex, Vector2 pos, Vector2 size)
        {
            index = myIndex;
            frame.QuickInit(LoadedTexture.Lobby, pos, size, (int)TilePos_Lobby.Frame, Vector2.One, state, false, ImageLayers.AvatarBack, true);

            cImage_Child child = new cImage_Child();
            child.Child_QuickInit(frame,Vector2.One, Vector2.Zero, 0, LoadedTexture.Lobby, AvatarImage(), Vector2.One, state, false);
        }

        public int AvatarImage()
        {
            // Tiles follow Animal1 in order, so index 2 picks the tile two past Animal1.
            return (int)TilePos_Lobby.Animal1 + index;
        }

        public Vector2 Position()
        {
            return frame.Position;
        }

        public Vector2 Size()
        {
            return frame.Size;
        }
        public void Hide(Abs state, int time, int lenght, bool hide)
        {
            Vector2 vecMotion = new Vector2(lenght, 0);
            
            // With lenght 50, hiding gives a motion of (-50, 0), to the left; otherwise it is (50,
            // 0).
            if (hide)
            {
                vecMotion.X = -lenght;
            }
            
            cImageMotion iMotion = new cImageMotion();
            iMotion.InitMotion(MotionType.MOVE, state, frame, vecMotion, MotionRepeate.NO_REPEATE, time,true);
        }

    }
}
