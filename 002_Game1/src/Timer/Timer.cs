/*
 * Delays an action by a count of milliseconds. Subclasses call baseInit to set the delay and
 * register with the game state. Each Time_Update subtracts the elapsed time and runs timeTrigger
 * once it reaches zero, which MotionTrigger uses to add a queued image motion.
 */
using Game1.Graphics;
using Game1.GameState;

namespace Game1.Timer
{
    abstract class abs
    {
        protected int time = 0;
        public virtual bool Time_Update(int DeltaTime_Ms)
        {
            time -= DeltaTime_Ms;
            // For example, time 100 and delta 120 give -20, so the trigger runs and true is
            // returned.
            if (time <= 0) { timeTrigger(); return true; }
            else { return false; }
        }
        protected virtual void timeTrigger() { }

        public void DeleteMe(GameState.Abs state) { state.AddTimer(this, false);  }
        protected void baseInit(int lifeTime, GameState.Abs state)
        {
            time = lifeTime;
            state.AddTimer(this, true);
        }
    }

    class MotionTrigger : abs
    {
        Game1.GameState.Abs currentState;
        Game1.Graphics.cImageMotion delayedMotion;
        public MotionTrigger(Game1.GameState.Abs state, int timeDelay, Game1.Graphics.cImageMotion motion)
        {
            currentState = state;
            delayedMotion = motion;
            baseInit(timeDelay, state);
        }
        protected override void timeTrigger()
        {
            currentState.listImageMotions.Add(delayedMotion);
            base.timeTrigger();
        }
    }


}
