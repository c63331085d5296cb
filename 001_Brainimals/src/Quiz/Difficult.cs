/*
 * Shows the difficulty as a row of nine stars and keeps handler.Difficulty between 0 and 8. Stars
 * up to the current level are opaque and the rest faded; Show reveals or hides the row and can
 * slide it in from the right.
 */
using System;
using System.Collections.Generic;
using Brainimals.GameState;
using Brainimals.Graphics;
using Microsoft.Xna.Framework;

namespace Brainimals.Quiz
{
    class Difficult
    {
        private Func functions = new Func();
        private List<cImage> stars = new List<cImage>();

        public Difficult(Abs state,int width, int ypos, StateHandler handler)
        {
            // The stars fill the middle 80% of the width: with width 900 each is 80 wide, starting
            // at x 90 and ending at 810.
            float starSize = width * 0.8f / 9;
            Vector2 startPos = new Vector2(width * 0.1f, ypos);
            Vector2 starCell = new Vector2(starSize, starSize);

            for (int i = 0; i < 9; i++)
            {
                cImage star = new cImage();

                star.QuickInit(LoadedTexture.Lobby, startPos + new Vector2(starCell.X * i, 0),
                    starCell, 3, Vector2.One, state, false, ImageLayers.Button, true);

                star.Visible = false;

                stars.Add(star);
            }

            // A change of 0 applies the current difficulty to the new stars.
            ChangeDifficult(0, handler);

        }
        
        public void ChangeDifficult(int change, StateHandler handler)
        {
            handler.Difficulty = (int) functions.SetBounds(handler.Difficulty + change, 0, 8);

            for (int i = 0; i < stars.Count; i++)
            {
                // Stars 0 through Difficulty are opaque, so difficulty 2 lights three stars.
                if (i <= handler.Difficulty)
                {
                    stars[i].Transparensy = 1.0f;
                } else
                {
                    stars[i].Transparensy = 0.4f;
                }
            }
        }

        public void Show(bool show,int slideDist, int slideSpeed, Abs state)
        {
            Vector2 offscreen = new Vector2(-slideDist, 0);

            foreach (cImage star in stars)
            {
                star.Visible = show;
                if (slideDist > 0)
                {
                    // Each star jumps slideDist to the right and then moves back by the same
                    // amount, ending where it started.
                    star.Xpos += slideDist;

                    cImageMotion move = new cImageMotion();
                    move.InitMotion(Graphics.MotionType.MOVE, state, star, offscreen,
                        Graphics.MotionRepeate.NO_REPEATE, slideSpeed, true);
                }
            }
        }
    }
}
