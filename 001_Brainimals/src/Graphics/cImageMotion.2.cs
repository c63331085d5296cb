using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;


namespace Brainimals.Graphics
{
    /// <summary>
    /// base overload is standing still (current pos)
    /// </summary>
    abstract class cImageMotion 
    {
        protected cImage imageInMotion;


        protected int TimeStep;
        
        
        protected bool bActionOmMax = true;
        protected bool bActionOmMin = true;

        protected bool bSteppingActions= false;


        protected Vector2 Steps;
        protected Vector2 MinPos;
        protected Vector2 MaxPos;
        protected Vector2 CurrentPos;
        protected Vector2 Stepping;

        public bool IsDead = false;
               

        abstract protected bool UpdateMotion(int DeltaTime_Ms);


        /// <summary>
        /// returns true if object are dead after motion ep UpdateMotion
        /// </summary>
        /// <param name="DeltaTime_Ms"></param>
        /// <returns></returns>
        public bool NewPos(int DeltaTime_Ms)
        {
           
            // The image is placed at CurrentPos before UpdateMotion runs.
            imageInMotion.Position = CurrentPos;


            return UpdateMotion(DeltaTime_Ms);
        }

        abstract public cImageMotion CloneThisMotion(cImage ParticleImage, GameState.Abs state);
       



    }
}
