/*
 * Deletes a camera object through a timer. The constructor hands lifeTime and the state to
 * baseInit, and the timeTrigger override sets bDeleteMe and calls DeleteMe on the stored object
 * with the stored state.
 */
using Game1.Graphics;
using Game1.GameState;

namespace Game1.Timer
{
    class ImageTerminator:abs
    {
        //Delete image at set time
        cCameraObject image;
        Game1.GameState.Abs currentState;
        public ImageTerminator(int lifeTime, Game1.Graphics.cCameraObject terminateImage, Game1.GameState.Abs state)
        {
            currentState = state;
            image = terminateImage;
            baseInit(lifeTime, state);
        }

        protected override void timeTrigger()
        {
            image.bDeleteMe = true;
            image.DeleteMe(currentState);
        }
    }
}
