using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System;


namespace Brainimals.Graphics
{
    class cImageMotion_Animation : cImageMotion
    {

        /// <summary>
        /// Frames are stored as a range from MinPos.X to MaxPos.X, with Stepping.X set to -1 when
        /// StartFrame is greater than EndFrame. Without bContinius the frames run once;
        /// BackNforvard turns at each end instead.
        /// </summary>
        public void Init_Animation(GameState.Abs state, cImage objImage, int RandomFrameAdd, int StartFrame, int EndFrame, bool bContinius, bool BackNforvard,int Time_MsPerStep, bool AddToUpdateList)
        {
           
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
            imageInMotion = objImage;
            if (BackNforvard)
                repeate = MotionRepeate.BACK_N_FORWARD;
            else if (bContinius)
                repeate = MotionRepeate.LOOP;
            if (AddToUpdateList)
                state.listImageMotions.Add(this);

            // Starts at StartFrame, the upper frame when stepping backward.
            CurrentPos.X = Convert.ToSingle(StartFrame);
        }


        /// <summary>
        /// Shows the current frame and returns false, so this motion never reports itself dead.
        /// </summary>
        override protected bool UpdateMotion(int DeltaTime_Ms)
        {
            cImage myImage = (cImage)imageInMotion;

            myImage.NewFrame(CurrentPos);
         

     

            return false;
        }



        public override cImageMotion CloneThisMotion(cImage ParticleImage, GameState.Abs state)
        {
            return null;
        }
      



       
    }
}
