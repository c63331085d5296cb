/*
 * Spawns copies of a template particle over a rectangle at a randomized rate and updates them
 * until they die. Init_Emitter stores the rate, speed, size, life and layer ranges as a minimum
 * plus a span, and registers the emitter with the game state. TimeUpdate takes the elapsed
 * milliseconds, spawns through createNewParticle, ticks every particle and drops the dead ones. A
 * limited-life emitter stops spawning when its time is used up, and TimeUpdate returns true once
 * its last particle is gone.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace Game1.Graphics
{
    class cParticleEmitter:cCameraObject
    {
        /// <summary>
        /// Lower emission rate per elapsed millisecond; ParticleQty_Add is the random extra, so
        /// each update draws a rate between ParticleQty and ParticleQty + ParticleQty_Add.
        /// </summary>
        public float ParticleQty = 0;
        public float ParticleQty_Add = 0;

        Game1.GameState.Abs currentState = null;

        private bool bLimitedLife = false;
        private int TimeLeftOver = 0;
        /// <summary>
        /// Milliseconds of updates that produced no particle; they are added to the next update's
        /// elapsed time.
        /// </summary>
        private int TimeNotEmitted = 0;

        /// <summary>
        /// Passed to InitParticle for each new particle.
        /// </summary>
        List<cImageMotion> listParticleMotions = new List<cImageMotion>();
        private int Particle_Life = 0;
        private int Particle_Life_Add = 0;
        private Vector2 speedMin;
        private Vector2 speedAdd;
        private Vector2 Acceleration;
        private Vector2 SizeChange = Vector2.Zero;
        private Vector2 sizeChanges = Vector2.Zero;
        private int RandomFrameAdding = 0;
        private int FadingTime = 0;
        private int FadeInTime = 0;
        private float RandomSizeAdding = 0;
        public int AnimationWhenDying_Frames = 0;
        private float RandomSizeChange = 0;
        private cParticle basicImage;
        private float LayerMin = 0;
        private float LayerMax = 0;
        /// <summary>
        /// Layer for the next particle; it walks between LayerMin and LayerMax in steps of 0.001.
        /// </summary>
        private float LayerNow = 0;
        private bool LayerAdding = false;
        private bool bBouncing = false;
        private int Bouncing_Times = 0;
        private float fltFloorLevel = 0;
        private float Bounciness = 0;
        private Vector2 Bounce_Addspeed;
        private Vector2 Bounce_Addspeed_Add;
        private float SpeedUpMotion = 0;

        public int SpecialStuff = 0;


        List<cParticle> listParticles = new List<cParticle>();

        public void Init_Emitter(cParticle BasicImage,int RandomFrameAdd, 
            Game1.GameState.Abs objGameState, 
            Vector2 EmitterPos, 
            Vector2 EmitterSize,
            float MinParticles_PerSek,  //1000= 1 per sek
            float MaxParticles_PerSek,  //1000= 1 per sek
            bool Active,
            int LimitedEmitterLife_Ms,
            Vector2 StartSpeed_Min, 
            Vector2 StartSpeed_Max, //to vectors then randomice btwn, returns averge speed if same.
            bool RotationFollowsSpeedDirection,
            Vector2 Accelerate,
            int LifeTime_Min,
            int LifeTime_Max, //1000 = 1 sek
            int FadeOutTimeWhenDying,
            Vector2 SizeChange_PerSek,
            float RandomSizeChangeAdd,
            float RandomSizeAdd,
            int FadeInTime_WhenCreated,
            ImageLayers ImageLayer_Min,
            ImageLayers ImageLayer_Max,
            bool PutNewParticleOnTop)
        {

            currentState = objGameState;
            // Zero means no time limit; any other value makes the emitter count down.
            if (LimitedEmitterLife_Ms != 0)
            {
                bLimitedLife = true;
                TimeLeftOver = LimitedEmitterLife_Ms;
            }

            // The layer enum values are divided by 31 to give the float layers used for
            // PaintLayer.
            LayerMin = Convert.ToSingle((ImageLayer_Min))/31;
            LayerMax = Convert.ToSingle((ImageLayer_Max))/31;
            LayerAdding = PutNewParticleOnTop;

            LayerNow = LayerMin;
           
            // The rates are divided by 1000, and TimeUpdate multiplies them by the elapsed
            // milliseconds, so 10 and 30 give between 0.01 and 0.03 particles per millisecond.
            ParticleQty = MinParticles_PerSek / 1000;
            ParticleQty_Add = (MaxParticles_PerSek - MinParticles_PerSek) / 1000;

            basicImage = BasicImage;
            // The template goes into the render list once; createNewParticle makes the particles
            // as clones of it.
            currentState.AddImageToRenderList(BasicImage, false);


            Position = EmitterPos;
            Size = EmitterSize;
            currentState.listEmitters.Add(this);
            Acceleration = Accelerate;

            speedMin = StartSpeed_Min;
            // Ranges are stored as a minimum plus a span for randomVec2 and RND.Next; a maximum
            // below its minimum gives a negative span.
            speedAdd = StartSpeed_Max - StartSpeed_Min;
            FadeInTime = FadeInTime_WhenCreated;
            FadingTime = FadeOutTimeWhenDying;
            Particle_Life = LifeTime_Min;
            Particle_Life_Add = LifeTime_Max - LifeTime_Min;
            RandomSizeAdding = RandomSizeAdd;
            RandomFrameAdding = RandomFrameAdd;
            // Stored per millisecond, like the rates.
            SizeChange = SizeChange_PerSek / 1000;
            RandomSizeChange = RandomSizeChangeAdd;
        }

        /// <summary>
        /// Spawns a fixed number of particles at once, with the emitter's position and size set to
        /// pos and area for the loop and restored afterwards.
        /// </summary>
        public void PreGenerate(Vector2 pos, Vector2 area, int particles)
        {
            //sätta storlek och pos
            Vector2 oldPos = position;
            Vector2 oldSize = size;
            position = pos;
            size = area;

            for (int i = 0; i < particles; i++)
            {
                createNewParticle();
            }

            position = oldPos;
            size = oldSize;
        }

        /// <summary>
        /// Sets the remaining life and adds the emitter back to listEmitters if it is no longer
        /// there; the Contains check keeps it from being listed twice.
        /// </summary>
        public void ResetMe(int time)
        {
            TimeLeftOver = time;
            if (!currentState.listEmitters.Contains(this))
                currentState.listEmitters.Add(this);
        }

        /// <summary>
        /// Marks the emitter as limited with no time left: spawning stops, and TimeUpdate returns
        /// true once the remaining particles have died.
        /// </summary>
        public void DeleteMe()
        {
            bLimitedLife = true;
            TimeLeftOver = 0;
        }

        /// <summary>
        /// Stores the floor bounce settings, keeping the added speed as a minimum plus a span like
        /// the other ranges.
        /// </summary>
        public void Add_BouncingFloor(float FloorLevel, float fltBounciness,
            Vector2 AddSpeed_Min, Vector2 AddSpeed_Max, int BoucingTimes, float SpeedUp_Motion)
        {
            bBouncing = true;
            fltFloorLevel = FloorLevel;
            Bouncing_Times = BoucingTimes;
            Bounciness= fltBounciness;
            Bounce_Addspeed = AddSpeed_Min;
            Bounce_Addspeed_Add = AddSpeed_Max - AddSpeed_Min;
            SpeedUpMotion = SpeedUp_Motion;
        }

        public void AddMotion(cImageMotion objNewMotion)
        {
            listParticleMotions.Add(objNewMotion);
        }


        /// <summary>
        /// Each component is min + r * add, with r from NextDouble in [0, 1). For example, min
        /// (100, 50) and add (20, 0) give x in [100, 120) and y = 50.
        /// </summary>
        Vector2 randomVec2(Vector2 minValue, Vector2 addValue)
        {
            Vector2 pos = Vector2.Zero;

             pos.X = (minValue.X +Convert.ToSingle(currentState.RND.NextDouble()) * (addValue.X));
             pos.Y = (minValue.Y + Convert.ToSingle(currentState.RND.NextDouble()) * (addValue.Y));

             return pos;
        }

        //Update his own particles.
        public bool TimeUpdate(int DeltaTime_Ms)
        {
            // Unlimited emitters never count down, so TimeUpdate never returns true for them.
            if (bLimitedLife)
            {
                TimeLeftOver -= DeltaTime_Ms;
            }

            //Create particles
            int newParticles = Convert.ToInt16((ParticleQty + Convert.ToSingle(currentState.RND.NextDouble()) * ParticleQty_Add) * (DeltaTime_Ms + TimeNotEmitted));
            // Convert.ToInt16 rounds to nearest and throws OverflowException above 32767. A zero
            // count carries the elapsed time forward: at a steady 0.01 per ms and 16 ms updates,
            // 0.16, 0.32 and 0.48 round to zero, then 0.64 gives one. The carried time is kept
            // apart from TimeLeftOver, a limited emitter's remaining life.
            if (newParticles == 0)
            {
                TimeNotEmitted += DeltaTime_Ms;
            }
            else if ((bLimitedLife == false) || (TimeLeftOver > 0))
            {
                // Reached only while the emitter is unlimited or still has time left; the carried
                // time is cleared once particles are made.
                TimeNotEmitted = 0;
                //Particle emiting
                for (int i = 0; i < newParticles; i++)
                {
                    createNewParticle();
                }
            }

            //update particles
            for(int i = 0; i< listParticles.Count;i++)
            {
                // After a removal, i steps back so that the particle moved into slot i is not
                // skipped.
                if(listParticles[i].TimeUpdate(DeltaTime_Ms, currentState))//Return true if particle is dead
                {
                    listParticles.Remove(listParticles[i]);
                    i--;
                }
            }

            if (bLimitedLife == true)
            {
                // Finished only when the time is used up and every particle has died.
                if ((TimeLeftOver <= 0) && (listParticles.Count == 0))
                {
                    return true;
                }
            }

            return false;

        }

        

        /// <summary>
        /// Each new particle gets the next layer, a speed from the speed range, and a size change
        /// scaled by a factor from 1 to 1 + RandomSizeChange. It also gets a random position inside
        /// the emitter rectangle.
        /// </summary>
        void createNewParticle()
        {
            // The layer walks down when LayerAdding is set and wraps to LayerMax below LayerMin;
            // otherwise it walks up and wraps to LayerMin.
            if (LayerAdding)
            {
                LayerNow -= 0.001f;
                if (LayerNow < LayerMin)
                {
                    LayerNow = LayerMax;
                }
            }
            else
            {
                LayerNow += 0.001f;
                if (LayerNow > LayerMax)
                {
                    LayerNow = LayerMin;
                }
            }

            cParticle newParticle = (cParticle)(basicImage.CloneImage(currentState));
            listParticles.Add(newParticle);

            float sizeFactor = 1 + Convert.ToSingle(currentState.RND.NextDouble())*RandomSizeChange;

            sizeChanges.X = SizeChange.X* sizeFactor;
            sizeChanges.Y = SizeChange.Y * sizeFactor;      

            // The life is Particle_Life plus RND.Next(Particle_Life_Add), which lies from 0 to
            // span - 1, so a range of 1000 to 1000 always gives 1000. A negative span throws
            // ArgumentOutOfRangeException.
            newParticle.InitParticle(
                randomVec2(speedMin, speedAdd),
                Acceleration,
                sizeChanges,
                Particle_Life + currentState.RND.Next(Particle_Life_Add),
                FadingTime,
                FadeInTime,
                currentState,
                RandomFrameAdding,listParticleMotions
                );
            
            newParticle.Position = randomVec2(Position, Size);
            newParticle.PaintLayer = LayerNow;
        }
    }
}
