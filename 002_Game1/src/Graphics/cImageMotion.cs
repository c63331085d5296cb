/*
 * Changes one property of a camera object over time. Timed motions, set up by InitMotion or
 * InitClonedMotion, keep a per-millisecond change in Stepping. On each TimeUpdate they add
 * Stepping times the elapsed time to the position, size, rotation or transparency picked by the
 * motion type, and when time runs out the repeat type decides what follows. Stepping motions, set
 * up by CommonSettings, instead move CurrentPos.X by whole steps on a fixed time step. TimeUpdate
 * returns true once a motion is finished. Putting a motion into the state's listImageMotions and
 * taking it out with DeleteMe are separate calls.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace Game1.Graphics
{
    class cImageMotion
    {
        /// <summary>
        /// The object whose property changes; the particle subclass casts it to cImage.
        /// </summary>
        protected cCameraObject imageInMotion;

        /// <summary>
        /// Picks the property that UpdateMotion and BACK_TO_START touch. NON, which stays unless an
        /// Init call sets the type, makes both do nothing.
        /// </summary>
        MotionType myType = MotionType.NON;
        protected bool bSteppingActions = false;

        /// <summary>
        /// In stepping mode, CurrentPos.X is the current step, kept inside MinPos.X to MaxPos.X.
        /// </summary>
        protected Vector2 CurrentPos, MinPos, MaxPos;
        /// <summary>
        /// In timed mode this is the change per millisecond; in stepping mode it is the X step
        /// taken per TimeStep.
        /// </summary>
        protected Vector2 Stepping = Vector2.Zero;
        protected float TimeRatio = 0.0f;
        protected int TimeStep = 0;
        protected int AccumulatedTime = 0;

        /// <summary>
        /// Milliseconds until a timed motion ends. timeLeftSave holds the full duration that LOOP
        /// and BACK_N_FORWARD restart from.
        /// </summary>
        protected int timeLeft = 0;
        /// <summary>
        /// The value captured at init for BACK_TO_START; rotation and transparency use only X.
        /// </summary>
        protected Vector2 originalPose;
        protected int timeLeftSave = 0;
        protected MotionRepeate repeate = MotionRepeate.NO_REPEATE;

        /// <summary>
        /// Only stepping mode uses these fields. In that mode TimeUpdate advances only
        /// CurrentPos.X, once per TimeStep ms, and hands each step to UpdateMotion.
        /// </summary>
        public void CommonSettings(MotionRepeate repeateType, bool stepping, Vector2 _CurrentPos, Vector2 _MinPos, Vector2 _MaxPos, Vector2 _Stepping, float _TimeRatio, int _TimeStep, int _AccumulatedTime, cImage objNewImage)
        {
            repeate = repeateType;
            bSteppingActions = stepping;
            CurrentPos = _CurrentPos;
            MinPos = _MinPos;
            MaxPos = _MaxPos;
            Stepping = _Stepping;
            TimeRatio = _TimeRatio;
            TimeStep = _TimeStep;
            AccumulatedTime = _AccumulatedTime;
            imageInMotion = objNewImage;
        }
        public virtual bool TimeUpdate(int DeltaTime_Ms)
        {
            bool delete = false;
            bool steped=false;

            if (bSteppingActions)
            {
                AccumulatedTime += DeltaTime_Ms;

                // At most one step happens per call, and the excess time is kept. For example,
                // TimeStep 100 with 250 ms gathered steps once and leaves 150 ms, so the next call
                // steps again.
                if (AccumulatedTime >= TimeStep)
                {
                    AccumulatedTime -= TimeStep;

                    CurrentPos.X += Stepping.X;
                    steped = true;
                }
                if (steped)
                {
                    // Past either end of MinPos.X..MaxPos.X, LOOP wraps to the other end,
                    // BACK_N_FORWARD turns back, and any other type stays on the last frame and
                    // ends.
                    if (CurrentPos.X > MaxPos.X || CurrentPos.X < MinPos.X)
                    {
                        switch (repeate)
                        {
                            case MotionRepeate.LOOP:
                                CurrentPos.X = (Stepping.X > 0) ? MinPos.X : MaxPos.X;
                                break;
                            // For example, with Min 0, Max 3 and step 1, reaching 4 turns the step
                            // to -1 and lands on 2, so positions run 0,1,2,3,2,1,0,1.
                            case MotionRepeate.BACK_N_FORWARD:
                                Stepping.X = -Stepping.X;
                                CurrentPos.X += 2 * Stepping.X;
                                break;
                            default:
                                CurrentPos.X -= Stepping.X;
                                delete = true;
                                break;
                        }
                    }
                    UpdateMotion(DeltaTime_Ms);
                }

            }
            else
            {
                // A timed motion ends as soon as its object is flagged for deletion.
                if (imageInMotion.bDeleteMe)
                {
                    delete = true;
                }
                else
                {

                    timeLeft -= DeltaTime_Ms;
                    // Out of time: the repeat type decides what happens, and the repeating types
                    // apply no change on this call.
                    if (timeLeft <= 0)
                    {
                        switch (repeate)
                        {
                            case MotionRepeate.NO_REPEATE:
                                // Applies only the part of this call that was still inside the
                                // duration. For example, timeLeft 10 and a 16 ms call leave
                                // timeLeft at -6, so 10 ms of change is applied and the total
                                // matches the full change.
                                UpdateMotion(DeltaTime_Ms + timeLeft);
                                delete = true;
                                break;
                            case MotionRepeate.BACK_N_FORWARD:
                                // Restarts the duration and reverses both axes, so the object
                                // retraces its path.
                                timeLeft = timeLeftSave;
                                Stepping.X = -Stepping.X;
                                Stepping.Y = -Stepping.Y;
                                break;
                            case MotionRepeate.LOOP:
                                // Only the clock restarts; the change keeps going in the same
                                // direction.
                                timeLeft = timeLeftSave;
                                break;
                            case MotionRepeate.BACK_TO_START:
                                // The image goes back to the pose saved at init and the motion ends.
                                switch (myType)
                                {
                                    case MotionType.MOVE:
                                        imageInMotion.Position = originalPose;
                                        break;
                                    case MotionType.SCALE:
                                        imageInMotion.Size = originalPose;
                                        break;
                                    case MotionType.ROTATE:
                                        imageInMotion.Rotation = originalPose.X;
                                        break;
                                    case MotionType.TRANSPARENSY:
                                        imageInMotion.Transparensy = originalPose.X;
                                        break;
                                    default:
                                        break;
                                }
                                delete = true;
                                break;
                            default:
                                break;
                        }
                    }
                    else
                    {
                        UpdateMotion(DeltaTime_Ms);
                    }
                }
            }

            return delete;
        }
        /// <summary>
        /// Unlike InitMotion, this takes the stepping already per millisecond, always registers the
        /// motion and leaves timeLeftSave to the caller.
        /// </summary>
        public void InitClonedMotion(MotionType type, GameState.Abs state, cCameraObject objImage,
                                Vector2 valueStepping, MotionRepeate repeateType, int timeMS)
        {
            myType = type;
            imageInMotion = objImage;
            repeate = repeateType;

            state.listImageMotions.Add(this);

            timeLeft = timeMS;
            Stepping = valueStepping;

            if (repeateType == MotionRepeate.BACK_TO_START)
            {
                switch (myType)
                {
                    case MotionType.MOVE:
                        originalPose = imageInMotion.Position;
                        break;
                    case MotionType.SCALE:
                        originalPose = imageInMotion.Size;
                        break;
                    case MotionType.ROTATE:
                        originalPose.X = imageInMotion.Rotation;
                        break;
                    case MotionType.TRANSPARENSY:
                        originalPose.X = imageInMotion.Transparensy;
                        break;
                    default:
                        break;
                }
            }
        }
        /// <summary>
        /// valueChange is the total change over timeMS, and timeMS must be nonzero because it is
        /// the divisor. For example, (100, 0) over 500 ms gives Stepping (0.2, 0), which is 3.2
        /// units per 16 ms call. With AddToUpdateList false, the motion is not put into
        /// listImageMotions.
        /// </summary>
        public void InitMotion(MotionType type, GameState.Abs state, cCameraObject objImage, Vector2 valueChange, MotionRepeate repeateType, int timeMS, bool AddToUpdateList)
        {
            myType = type;
            imageInMotion = objImage;
            repeate = repeateType;
            if (AddToUpdateList)
            {
                state.listImageMotions.Add(this);
            }

            timeLeft = timeMS;
            timeLeftSave = timeLeft;//In case of repeate
            Stepping = valueChange / new Vector2(timeMS, timeMS);

            // BACK_TO_START needs the starting value captured before any update changes it.
            if (repeateType == MotionRepeate.BACK_TO_START)
            {
                switch (myType)
                {
                    case MotionType.MOVE:
                        originalPose = imageInMotion.Position;
                        break;
                    case MotionType.SCALE:
                        originalPose = imageInMotion.Size;
                        break;
                    case MotionType.ROTATE:
                        originalPose.X = imageInMotion.Rotation;
                        break;
                    case MotionType.TRANSPARENSY:
                        originalPose.X = imageInMotion.Transparensy;
                        break;
                    default:
                        break;
                }
            }
        }

        protected virtual bool UpdateMotion(int DeltaTime_Ms)
        {
            // Change per ms times the elapsed ms; rotation and transparency use only X.
            Vector2 motionStepping = Stepping * new Vector2(DeltaTime_Ms, DeltaTime_Ms);
            switch (myType)
            {
                case MotionType.MOVE:
                    imageInMotion.Position += motionStepping;
                    break;

                case MotionType.SCALE:
                    imageInMotion.Size += motionStepping;
                    break;

                case MotionType.ROTATE:
                    imageInMotion.Rotation += motionStepping.X;
                    break;

                case MotionType.TRANSPARENSY:
                    imageInMotion.Transparensy += motionStepping.X;
                    break;

                default:
                    break;
            }

            return false;
        }

        public virtual cImageMotion CloneThisMotion(cImage ParticleImage, GameState.Abs state)
        {
            // The clone is given the time still left on this motion, not the full duration, and
            // repeats with the full duration.
            cImageMotion newMotion = new cImageMotion();
            newMotion.InitClonedMotion(myType, state, ParticleImage,
                                    Stepping, repeate, timeLeft);
            newMotion.timeLeftSave = timeLeftSave;
            return newMotion;
        }
        /// <summary>
        /// Hands this motion and the delay to a new Timer.MotionTrigger; the trigger object is not
        /// kept here.
        /// </summary>
        public void startDelay(GameState.Abs state, int delayMS)
        {
            new Timer.MotionTrigger(state, delayMS, this);
        }
        /// <summary>
        /// Only unregisters the motion; a true result from TimeUpdate does not remove it from the
        /// list by itself.
        /// </summary>
        public void DeleteMe(GameState.Abs state)
        {
            state.listImageMotions.Remove(this);
        }
    }
}
