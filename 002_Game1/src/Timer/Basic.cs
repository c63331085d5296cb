/*
 * A one-shot countdown in milliseconds. Set stores a goal and starts counting from 0. TimeUpdate
 * adds the frame time and returns true on the single call where the total reaches the goal, then
 * stays inactive until Set or Reset. A new timer starts inactive.
 */
namespace Game1.Timer
{
    class Basic
    {
        private int goalTime = 1;
        private int time = 0;
        private bool active = false;

        public bool Active
        {
            get
            {
                return active;
            }
        }

        public void Reset()
        {
            time = 0;
            active = true;
        }

        public void Set(
            int timeset)
        {
            goalTime = timeset;

            Reset();
        }

        public bool TimeUpdate(int deltaTime)
        {
            if (active)
            {
                time += deltaTime;
                // Time past the goal isn't carried over, and Set(0) fires on the first update.
                if (time >= goalTime)
                {
                    active = false;
                    return true;
                }
            }
            return false;
        }

        public void Stop()
        {
            active = false;
        }
    }
}
