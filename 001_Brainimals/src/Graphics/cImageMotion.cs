/*
 * Animates one camera object's position, size, rotation or transparency over time, or steps a
 * value along a range at fixed intervals. A motion is set up by InitMotion, InitClonedMotion or
 * CommonSettings and is usually added to the state's listImageMotions. Repeated TimeUpdate calls
 * then drive it and return true when it should end. Time mode spreads a total change over a
 * duration as a per-millisecond rate that UpdateMotion applies. Stepping mode moves CurrentPos.X
 * by Stepping.X each time AccumulatedTime passes TimeStep. The repeat type decides what happens at
 * the end: stop, loop, reverse or restore the starting value saved in originalPose.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Brainimals.Graphics
{
    class cImageMotion
    {
        /// <summary>
        /// Selects which property UpdateMotion changes; NON changes nothing.
        /// </summary>
        private MotionType myType = MotionType.NON;
        /// <summary>
        /// When true, TimeUpdate uses the interval-stepping branch instead of the duration
        /// countdown.
        /// </summary>
        protected bool bSteppingActions = false;
        /// <summary>
        /// In time mode this is a per-millisecond rate for the chosen property; in stepping mode it
        /// is the amount CurrentPos.X moves per step.
        /// </summary>
        protected Vector2 Stepping = Vector2.Zero;
        protected float TimeRatio = 0;
        protected int TimeStep = 0;
        protected int AccumulatedTime = 0;
        /// <summary>
        /// Milliseconds left in the current run; timeLeftSave holds the full duration so that LOOP
        /// and BACK_N_FORWARD can restart it.
        /// </summary>
        protected int timeLeft = 0;
        protected int timeLeftSave = 0;
        protected MotionRepeate repeate = MotionRepeate.NO_REPEATE;

        protected cCameraObject imageInMotion;
        protected Vector2 CurrentPos;
        protected Vector2 MinPos;
        protected Vector2 MaxPos;
        /// <summary>
        /// Starting value, captured only for BACK_TO_START; rotation and transparency use just its
        /// X.
        /// </summary>
        protected Vector2 originalPose;

        protected bool bActionOmMax = true;
        protected bool bActionOmMin = true;

        protected Vector2 Steps;

        public bool IsDead = false;


        /// <summary>
        /// Sets only the stepping-mode fields; myType is not set here and the motion is not added
        /// to any list.
        /// </summary>
        public void CommonSettings(MotionRepeate repeateType, bool stepping, Vector2 _CurrentPos,
            Vector2 _MinPos, Vector2 _MaxPos, Vector2 _Stepping, float _TimeRatio, int _TimeStep ,int _AccumulatedTime,
            cImage objNewImage)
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
        /// <summary>
        /// Advances the motion by one frame's elapsed milliseconds and returns true when it has
        /// finished. In time mode, an image flagged with bDeleteMe ends the motion before anything
        /// is applied.
        /// </summary>
        public virtual bool TimeUpdate(int DeltaTime_Ms)
        {
            bool bTerminateMe = false;

            bool bStepped = false;
            if (!bSteppingActions)
            {
                if (imageInMotion.bDeleteMe)
                    bTerminateMe = true;
                else
                {
                    timeLeft -= DeltaTime_Ms;
                    if (timeLeft <= 0)
                    {
                        switch (repeate)
                        {
                            case MotionRepeate.NO_REPEATE:
                                // timeLeft is now zero or negative, so only the part of the frame
                                // still inside the duration is applied. With 30 ms left and a 50
                                // ms frame, timeLeft becomes -20 and 30 ms are applied, which
                                // lands exactly on the total change.
                                UpdateMotion(DeltaTime_Ms + timeLeft);
                                                        bTerminateMe = true;
                                                        break;

                            // Restarts the countdown and reverses the rate so the next run undoes
                            // the change; the frame that reaches the end applies no motion.
                            case MotionRepeate.BACK_N_FORWARD:
                                timeLeft = timeLeftSave;
                                Stepping.X = -Stepping.X;
                                Stepping.Y = -Stepping.Y;
                                break;
                            // Restarts the countdown without resetting the value, so the change
                            // keeps building in the same direction on each run.
                            case MotionRepeate.LOOP:
                                timeLeft = timeLeftSave;
                                break;
                            // Puts the image back as it was at the start and ends the motion.
                            case MotionRepeate.BACK_TO_START:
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
                                }
                                bTerminateMe = true;
                                break;
                        }
                    }
                    else
                        UpdateMotion(DeltaTime_Ms);

                }
            }
            else
            {

                // Only one step is taken per call, even if the frame spans several TimeStep
                // intervals; the surplus stays in AccumulatedTime. A TimeStep of 0 steps on every
                // call.
                AccumulatedTime += DeltaTime_Ms;
                if (AccumulatedTime >= TimeStep)
                {
                    AccumulatedTime -= TimeStep;
                    CurrentPos.X += Stepping.X;
                    bStepped = true;
                }
                if (bStepped)
                {
                    // Past either end of MinPos.X..MaxPos.X, LOOP wraps to the other end,
                    // BACK_N_FORWARD turns back, and any other type stays on the last frame and
                    // ends.
                    if ((CurrentPos.X > MaxPos.X) || (CurrentPos.X < MinPos.X))
                    {
                        switch (repeate)
                        {
                            case MotionRepeate.LOOP:
                                CurrentPos.X = (Stepping.X > 0) ? MinPos.X : MaxPos.X;
                                break;
                            // Reverses direction and moves back two steps to undo the overshoot.
                            // With MinPos.X 0, MaxPos.X 3 and a step of 1, position 4 becomes step
                            // -1 and position 2.
                            case MotionRepeate.BACK_N_FORWARD:
                                Stepping.X = -Stepping.X;
                                CurrentPos.X += 2 * Stepping.X;
                                break;
                            default:
                                CurrentPos.X -= Stepping.X;
                                bTerminateMe = true;
                                break;
                        }
                    }
                    // Runs only on ticks where a step happened, and uses the whole frame's delta.
                    UpdateMotion(DeltaTime_Ms);
                }
            }


            return bTerminateMe;
        }

        /// <summary>
        /// Unlike InitMotion, valueStepping is already a per-millisecond rate and timeLeftSave is
        /// not set here; CloneThisMotion copies it.
        /// </summary>
        public void InitClonedMotion(MotionType type, GameState.Abs state, cCameraObject objImage, Vector2 valueStepping, MotionRepeate repeateType, int timeMS)
        {
            myType = type;

            imageInMotion = objImage;

            repeate = repeateType;
            // Always registers the clone, whereas InitMotion makes registration optional.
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
                }
            }
        }
        /// <summary>
        /// Turns a total change into a per-millisecond rate, saves the duration for repeats and,
        /// for BACK_TO_START, records the starting value. A move of (0, -2) over 5000 ms gives a
        /// rate of (0, -0.0004) per millisecond, so a 16 ms frame moves the object by 0.0064.
        /// </summary>
        public void InitMotion(MotionType type, GameState.Abs state, cCameraObject objImage, Vector2 valueChange, MotionRepeate repeateType, int timeMS, bool AddToUpdateList)
        {
            myType = type;

            imageInMotion = objImage;

            repeate = repeateType;
            // With AddToUpdateList false, the motion is not in listImageMotions and only advances
            // if something else calls TimeUpdate.
            if (AddToUpdateList)
                state.listImageMotions.Add(this);
            
            timeLeft = timeMS;
            timeLeftSave = timeLeft;
            // This is float division, so a timeMS of 0 gives infinite or NaN rates instead of an
            // exception.
            Stepping = valueChange / new Vector2(timeMS, timeMS);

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
                }
            }
        }
        /// <summary>
        /// Adds the rate times the elapsed milliseconds to the property chosen by myType; rotation
        /// and transparency use only the X component. It returns false here, and subclasses may
        /// override it.
        /// </summary>
        protected virtual bool UpdateMotion(int DeltaTime_Ms)
        {
            Vector2 speedDelta = Stepping * new Vector2(DeltaTime_Ms, DeltaTime_Ms);
            switch (myType)
            {
                case MotionType.MOVE:
                    imageInMotion.Position += speedDelta;
                    break;
                case MotionType.SCALE:
                     imageInMotion.Size += speedDelta;
                     break;
                case MotionType.ROTATE:
                    imageInMotion.Rotation += speedDelta.X;
                    break;
                case MotionType.TRANSPARENSY:
                    imageInMotion.Transparensy += speedDelta.X;
                    break;

            }
            return false;
        }

        /// <summary>
        /// returns true if object are dead after motion ep UpdateMotion
        /// </summary>
        /// <param name="DeltaTime_Ms"></param>
        /// <returns></returns>
        public bool NewPos(int DeltaTime_Ms)
        {
           
            // Snaps the image to CurrentPos first, then applies the per-frame change on top of it.
            imageInMotion.Position = CurrentPos;


            return UpdateMotion(DeltaTime_Ms);
        }
        /// <summary>
        /// The clone continues with the remaining time rather than the original duration, and
        /// registers itself with the state. A repeat restarts with the original duration.
        /// </summary>
        public virtual cImageMotion CloneThisMotion(cImage ParticleImage, GameState.Abs state)
        {
            cImageMotion newMotion = new cImageMotion();
            newMotion.InitClonedMotion(myType, state, ParticleImage, Stepping, repeate, timeLeft);
            newMotion.timeLeftSave = timeLeftSave;
            return newMotion;
        }
        /// <summary>
        /// Removes this motion from state.listImageMotions, the list that InitMotion and
        /// InitClonedMotion add it to.
        /// </summary>
        public void DeleteMe(GameState.Abs state)
        {
            state.listImageMotions.Remove(this);
        }
    }
}
