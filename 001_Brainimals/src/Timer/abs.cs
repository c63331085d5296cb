namespace Brainimals.Timer
{
    /// <summary>
    /// Countdown timer base: subclasses set the lifetime through baseInit, which registers the timer
    /// with the state, and react in timeTrigger.
    /// </summary>
    abstract class abs
    {
        /// <summary>
        /// returns true when timer expires
        /// </summary>
        protected int time = 0;
        /// <summary>
        /// Returns true on every update once time reaches zero or below, and timeTrigger runs each
        /// of those times, not just once.
        /// </summary>
        public virtual bool Time_Update(int DeltaTime_Ms)
        {
            time -= DeltaTime_Ms;
            if (time <= 0)
            {
                timeTrigger();
                return true;
            }
            return false;

        }

        protected virtual void timeTrigger()
        {
        }

        protected void baseInit(int lifeTime, GameState.Abs state)
        {
            time = lifeTime;
            state.AddTimer(this, true);
        }

    }
}
