/*
 * Keeps an image and its state so that timeTrigger, the override of the base hook set up by
 * baseInit with lifeTime, deletes that image from that state.
 */
namespace Brainimals.Timer
{
    class ImageTerminator : abs
    {
        private Graphics.cCameraObject image;
        private GameState.Abs currentState;
        public ImageTerminator(int lifeTime, Graphics.cCameraObject terminateImage, GameState.Abs state)
        {
            currentState = state;
            image = terminateImage;
            baseInit(lifeTime, state);
        }

        protected override void timeTrigger()
        {
            image.DeleteMe(currentState);
        }
    }
}
