/*
 * Shows an image's frames one after another as an image motion. Init_Animation fills the inherited
 * motion fields with the frame range, step direction, step time and repeat mode, and UpdateMotion
 * sets the image's frame to CurrentPos.
 */
using System;
using Game1.GameState;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Game1.Graphics
{
	/// <summary>
	/// Go through frames.
	/// </summary>
    class cImageMotion_Animation : cImageMotion
    {
        public void Init_Animation( Abs state, cImage objImage,int RandomFrameAdd,
            int StartFrame, int EndFrame, bool bContinius, bool BackNforvard,
            int Time_MsPerStep, bool AddToUpdateList)
        {
            imageInMotion = objImage;
            // BackNforvard takes precedence over bContinius; with neither set, repeate keeps its
            // earlier value.
            if (BackNforvard)
                repeate = MotionRepeate.BACK_N_FORWARD;
            else if (bContinius)
                repeate = MotionRepeate.LOOP;
            if (AddToUpdateList)
            {
                state.listImageMotions.Add(this);
            }

            // MinPos and MaxPos always hold the lower and upper frame, and the sign of Stepping.X
            // gives the direction: frames 8 to 2 give the range 2 to 8 with a step of -1.
            if (StartFrame > EndFrame)
            {

                MinPos.X = Convert.ToSingle(EndFrame);
                MaxPos.X = Convert.ToSingle(StartFrame);
                Stepping.X = -1;
            }
            else
            {

                MinPos.X = Convert.ToSingle(StartFrame);
                MaxPos.X = Convert.ToSingle(EndFrame);
                Stepping.X = 1;
            }
            TimeStep = Time_MsPerStep;

            bSteppingActions = true;


            // Starts at StartFrame, the upper frame when stepping backward.
            CurrentPos.X = Convert.ToSingle(StartFrame);



        }

        protected override bool UpdateMotion(int DeltaTime_Ms)
        {
            cImage image = (cImage)imageInMotion;

            image.NewFrame(CurrentPos);

            return false;

        }

        /// <summary>
        /// Returns null, so no copy is made for particles.
        /// </summary>
        public override cImageMotion CloneThisMotion(cImage ParticleImage, Abs state)
        {
            return null;
        }
    }
}
