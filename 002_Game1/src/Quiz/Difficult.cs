/*
 * Shows the difficulty as a row of nine stars and keeps them in step with handler.Difficulty. The
 * stars span the middle 80% of the width, each width*0.8/9 wide, and are coloured green, yellow
 * and red in groups of three. They start hidden, and SetPosition or Show makes them visible.
 */
using System;
using System.Collections.Generic;
using Game1.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;


namespace Game1.Quiz
{
    class Difficult
    {
        List<cImage> stars = new List<cImage>();
        Func functions = new Func();

        public Difficult(GameState.Abs state,int width,int ypos,GameState.StateHandler handler)
        {
            
            float starWidth = width*0.8f / (6 + 2 + 1);
            Vector2 pos = new Vector2(width*0.1f, ypos);
            Vector2 size = new Vector2(starWidth, starWidth);
            for (int i = 0; i < 9; i++)
            {
                cImage star = new cImage();
                star.QuickInit(LoadedTexture.Lobby, pos + new Vector2(size.X * i, 0), size, 3, Vector2.One, state, false, ImageLayers.Button, true);
                if (i<=2)
                { star.ColorAndAlfa = Color.Green; }
                else if (i <= 2+3)
                { star.ColorAndAlfa = Color.Yellow; }
                else
                { star.ColorAndAlfa = Color.Red; }
                star.Visible = false;
                stars.Add(star);
            }
            // Paints the stars for the stored difficulty without changing it, and plays the sound.
            ChangeDifficult(0, handler);

        }

        public void ChangeDifficult(int change, GameState.StateHandler handler)
        {
            // The new value is stored back into the handler after SetBounds with limits 0 and 8,
            // matching the nine star indices.
            handler.Difficulty = (int)functions.SetBounds(handler.Difficulty + change, 0, 8);
            for (int i = 0; i < stars.Count; i++)
            {
                // Stars up to and including the difficulty are lit. For example, difficulty 4
                // lights indices 0 to 4, three green and two yellow, and the rest turn dark grey
                // at 0.2.
                if (i <= handler.Difficulty)
                {
                    stars[i].Transparensy = 1;
                    if (i <= 2)
                    { stars[i].ColorAndAlfa = Color.Green; }
                    else if (i <= 2 + 3)
                    { stars[i].ColorAndAlfa = Color.Yellow; }
                    else
                    { stars[i].ColorAndAlfa = Color.Red; }
                }
                else
                {
                    stars[i].ColorAndAlfa = Color.DarkGray;
                    stars[i].Transparensy = 0.2f;
                }
            }
            // The pan follows the difficulty over the same 0 to 8 range.
            Sound.PlaySterioSound(LoadedSound.Swoop, 0.7f, Sound.PositionToPan(handler.Difficulty, 0, 8));
        }

        public void SetPosition(Vector2 pos)
        {
            Vector2 diff=Vector2.Zero;
            // Moves the whole row by star 0's offset, so the spacing between stars is kept.
            diff = pos - stars[0].Position;
            foreach (var star in stars)
            {
                star.Xpos+=diff.X;
                star.Ypos+=diff.Y;
                star.Visible = true;
            }
        }
        public void Show(bool show, int slideDist, int slideSpeed,GameState.Abs state)
        {
            Vector2 slideDir = new Vector2(-slideDist, 0);
            foreach (var star in stars)
            {
                star.Visible = show;
                // Each star is pushed right by slideDist, and a MOVE motion of -slideDist over
                // slideSpeed ms slides it back. This makes slideSpeed a duration, and it must be
                // nonzero.
                if (slideDist > 0)
                {
                    star.Xpos += slideDist;
                    cImageMotion motion = new cImageMotion();
                    motion.InitMotion(MotionType.MOVE, state, star, slideDir, MotionRepeate.NO_REPEATE, slideSpeed, true);
                }
            }
        }
    }
}
