/*
 * Spawns and updates particles cloned from one template image over a rectangle. Init_Emitter turns
 * per-second settings into per-millisecond ones, registers the template for rendering and adds the
 * emitter to the state's emitter list; TimeUpdate then spawns a random number of particles each
 * frame, spreads them over a layer range and ages every live particle. A limited emitter stops
 * spawning when its time runs out and reports itself finished once its last particle is gone;
 * DeleteMe and ResetMe end or renew that time.
 */
using System;
using System.Collections.Generic;
using Brainimals.GameState;
using Microsoft.Xna.Framework;

namespace Brainimals.Graphics
{
    class cParticleEmitter : cCameraObject
    {
        private List<cImageMotion> listParticleMotions = new List<cImageMotion>();
        private List<cParticle> listParticles = new List<cParticle>();
        

        Abs currentState;
        bool bLimitedLife = false;
        int TimeLeftOver = 0;
        int TimeNotEmitted = 0;
        float ParticleQty = 0.0f;
        float ParticleQty_Add = 0.0f;
        int RandomFrameAdding = 0;
        int FadingTime = 0;
        int FadeInTime = 0;
        float RandomSizeAdding = 0;

        cParticle basicImage;


        int Particle_Life;
        int Particle_Life_Add;


        Vector2 speedMin;
        Vector2 speedAdd;
        Vector2 Acceleration;

        Vector2 SizeChange;
        float RandomSizeChange;

        float LayerMin;
        float LayerMax;
        float LayerNow;
        bool LayerAdding;

        public int AnimationWhenDying_Frames = 0;
        bool bBouncing = false;
        float fltFloorLevel;
        int Bouncing_Times = 0;
        float Bounciness = 0;
        Vector2 Bounce_Addspeed;
        Vector2 Bounce_Addspeed_Add;
        float SpeedUpMotion;

        public int SpecialStuff = 0;


        public void Init_Emitter(cParticle BasicImage, int RandomFrameAdd, Abs objGameState,
            Vector2 EmitterPos, Vector2 EmitterSize,float MinParticles_PerSek,
            float MaxParticles_PerSek, bool Active, int LimitedEmitterLife_Ms,
            Vector2 StartSpeed_Min, Vector2 StartSpeed_Max,
            bool RotationFollowsSpeedDirection,Vector2 Accelerate,
            int LifeTime_Min,int LifeTime_Max,int FadeOutTimeWhenDying,
            Vector2 SizeChange_PerSek,float RandomSizeChangeAdd,float RandomSizeAdd, int FadeInTime_WhenCreated,
            ImageLayers ImageLayer_Min,ImageLayers ImageLayer_Max,bool PutNewParticleOnTop)
        {
            currentState = objGameState;

            // A lifetime of 0 leaves the emitter unlimited; DeleteMe is what limits it later.
            if (LimitedEmitterLife_Ms != 0)
            {
                bLimitedLife = true;

                TimeLeftOver = LimitedEmitterLife_Ms;
            }
    
            // Layers become paint depths by dividing the enum value by 20; new particles cycle
            // between LayerMin and LayerMax.
            LayerMin = Convert.ToSingle(ImageLayer_Min)/20;
            LayerMax = Convert.ToSingle(ImageLayer_Max)/20;
            LayerAdding = PutNewParticleOnTop;

            LayerNow = LayerMin;
            

            // Rates become particles per millisecond: 30 to 60 per second gives ParticleQty 0.03
            // and ParticleQty_Add 0.03, so a 16 ms frame yields between 0.48 and 0.96 before
            // rounding.
            ParticleQty = MinParticles_PerSek / 1000;
            ParticleQty_Add = (MaxParticles_PerSek - MinParticles_PerSek) / 1000;

            basicImage = BasicImage;
            currentState.AddImageToRenderList(BasicImage, false);

            Position = EmitterPos;
            Size = EmitterSize;

            currentState.listEmitters.Add(this);

            Acceleration = Accelerate;
            speedMin = StartSpeed_Min;


            speedAdd = StartSpeed_Max - StartSpeed_Min;

            FadeInTime = FadeInTime_WhenCreated;
            FadingTime = FadeOutTimeWhenDying;

            Particle_Life = LifeTime_Min;
            Particle_Life_Add = LifeTime_Max - LifeTime_Min;

            RandomSizeAdding = RandomSizeAdd;
            RandomFrameAdding = RandomFrameAdd;


            // SizeChange is per millisecond; each particle scales it by a random factor from 1 up
            // to 1 + RandomSizeChange.
            SizeChange = SizeChange_PerSek / 1000;
            RandomSizeChange = RandomSizeChangeAdd;

        }

    

        /// <summary>
        /// The emitter gets the given time of emitting and is added back to the state's emitter
        /// list, unless it is still in it.
        /// </summary>
        public void ResetMe(int time)
        {
            // TimeLeftOver counts down only when bLimitedLife is set, so for an emitter that was
            // never limited this time has no effect on emission.
            TimeLeftOver = time;
            if (!currentState.listEmitters.Contains(this))
                currentState.listEmitters.Add(this);
        }

        public void DeleteMe()
        {
            // Marking the life as limited and spent stops new particles at once; TimeUpdate
            // reports the emitter finished after the existing particles die.
            bLimitedLife = true;
            TimeLeftOver = 0;
        }
        public void Add_BouncingFloor(float FloorLevel, float fltBounciness, 
             Vector2 AddSpeed_Min, Vector2 AddSpeed_Max,
             int BoucingTimes,float SpeedUp_Motion)
        {
            bBouncing = true;
            fltFloorLevel = FloorLevel;
            Bouncing_Times = BoucingTimes;
            Bounciness = fltBounciness;
            Bounce_Addspeed = AddSpeed_Min;
            Bounce_Addspeed_Add = AddSpeed_Max - AddSpeed_Min;
            SpeedUpMotion = SpeedUp_Motion;

        }

        public void AddMotion(cImageMotion objNewMotion)
        {
            // Motions are handed to each particle when it is created, so a motion added later only
            // reaches particles spawned after it.
            listParticleMotions.Add(objNewMotion);
        }


        private Vector2 randomVec2(Vector2 minValue, Vector2 addValue)
        {
            // Each component is drawn on its own from [min, min + add), since NextDouble lies in
            // [0, 1); with min X 10 and add X 20, X falls between 10 and 30.
            Vector2 answer = Vector2.Zero;
            answer.X = minValue.X + Convert.ToSingle(currentState.RND.NextDouble()) * addValue.X;
            answer.Y = minValue.Y + Convert.ToSingle(currentState.RND.NextDouble()) * addValue.Y;

            return answer;
        }

        public bool TimeUpdate(int DeltaTime_Ms)
        {
            if (bLimitedLife)
            {
                TimeLeftOver -= DeltaTime_Ms;
            }

            int CountParts;

            // TimeNotEmitted carries milliseconds not yet used for emission, so low rates still
            // add up. For example, a rate of 0.001 per ms over 16 ms frames rounds to zero until
            // about 500 ms have gathered. The result is rounded and must fit an Int16.
            CountParts = Convert.ToInt16((ParticleQty +
                Convert.ToSingle(currentState.RND.NextDouble()) * ParticleQty_Add) *
                (DeltaTime_Ms + TimeNotEmitted));

            // When nothing is spawned, this frame's time is saved for the next frame.
            if (CountParts == 0)
            {
                TimeNotEmitted+= DeltaTime_Ms;
            }
            else
            {
                //Es sollen Particle erzeugt werden
                if (!bLimitedLife || TimeLeftOver > 0)
                {
                    // The carried time has now been used, so it is cleared.
                    TimeNotEmitted = 0;
                    Vector2 newSpeed = Vector2.Zero;

                    for (int i = 0; i < CountParts; i++)
                    {
                        // Each new particle moves the layer one LAYER_MIN_DIFF step, wrapping from
                        // one end of the range to the other, so successive particles get different
                        // depths; PutNewParticleOnTop picks the direction.
                        if(LayerAdding)
                        {
                            LayerNow -= PublicConstants.LAYER_MIN_DIFF;
                            if (LayerNow < LayerMin)
                            {
                                LayerNow = LayerMax;
                            }

                        }
                        else
                        {
                            LayerNow += PublicConstants.LAYER_MIN_DIFF;
                            if (LayerNow > LayerMax)
                            {
                                LayerNow = LayerMin;
                            }
                        }

                        // Each particle is cloned from the template and kept in listParticles so
                        // later frames can age it.
                        cParticle newParticle = (cParticle)basicImage.CloneImage(currentState);

                        listParticles.Add(newParticle);

                        float sizeFactor = 1 + Convert.ToSingle(currentState.RND.NextDouble()) * RandomSizeChange;

                        // newSpeed holds this particle's per-millisecond size change; its motion
                        // speed comes from randomVec2 below.
                        newSpeed.X = SizeChange.X * sizeFactor;
                        newSpeed.Y = SizeChange.Y * sizeFactor;

                        // The lifetime is Particle_Life plus RND.Next(Particle_Life_Add), so
                        // settings of 500 to 800 ms give 500 to 799 ms.
                        newParticle.InitParticle(randomVec2(speedMin,speedAdd),
                        Acceleration, newSpeed,
                        Particle_Life + currentState.RND.Next(Particle_Life_Add), FadingTime, FadeInTime, currentState,
                        RandomFrameAdding, listParticleMotions);

                        // Position plus a random fraction of Size puts the particle anywhere
                        // within the emitter's rectangle.
                        newParticle.Position = randomVec2(Position, Size);
                        newParticle.PaintLayer = LayerNow;
                    }
                } //Not done with emitting

            }
            
            int runner = 0;
            while (runner < listParticles.Count)
            {
                    // A particle whose TimeUpdate returns true is removed; runner only moves on
                    // when nothing was removed, so the element that slides into its place is not
                    // skipped.
                    if (listParticles[runner].TimeUpdate(DeltaTime_Ms, currentState))
                    {
                        listParticles.Remove(listParticles[runner]);
                    }
                    else
                    {
                        runner++;
                    }
            }

            // An emitter whose life is not limited returns false here; a limited one returns true
            // only when its time is used up and no particle is left.
            return (bLimitedLife && TimeLeftOver <= 0 && listParticles.Count==0);

        }
    }

}
