/*
 * Animates one hen sprite standing on a strip of ground. The hen starts at a random X between two
 * bounds. On each timeUpdate it either plays a queued run of frames or, once the queue is empty,
 * picks one of six behaviours at random and queues that behaviour's frames. Frames and their waits
 * sit in two parallel lists that are used up from the front. A jump sets a velocity instead, and
 * gravity pulls the hen back until it reaches its ground level. Nothing moves unless timeUpdate is
 * called with the elapsed milliseconds.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using System;


namespace Game1.Character
{
    class Hen
    {
        /// <summary>
        /// The Y the hen rests at. A jump ends once the image's Y reaches or passes it, because
        /// gravity adds to jump.Y, so Y grows downward.
        /// </summary>
        float groundLevel;
        private int[] leftRightBounds = new int[2];
        Game1.Graphics.cImage image = new Game1.Graphics.cImage();
        bool faceLeft = true;
        /// <summary>
        /// Per-update velocity while airborne. Vector2.Zero means the hen is on the ground, and
        /// timeUpdate uses that test to choose between moving and animating.
        /// </summary>
        Vector2 jump = Vector2.Zero;
        /// <summary>
        /// Milliseconds gathered toward the wait at the head of henPositionDelays. It is reset to 0
        /// whenever a new behaviour is queued.
        /// </summary>
        int time = 0;
        /// <summary>
        /// Parallel queues in which entry i's frame is shown once entry i's wait has passed. Both
        /// lists are added to and removed from in pairs, so they keep the same length.
        /// </summary>
        List<int> henPositions = new List<int>();
        List<int> henPositionDelays = new List<int>();

        public Hen(GameState.Abs state, float scale, float Ypos, ImageLayers layer, int layerAdd, int[] bounds, Random rnd)
        {
            // Each layerAdd step raises the ground by 5 units. For example, Ypos 400 with layerAdd
            // 2 gives 390.
            groundLevel = Ypos+ layerAdd*-5 ;
            // The start X is uniform in [bounds[0], bounds[1]), and bounds needs at least two
            // entries. For example, bounds {100, 300} with NextDouble 0.25 gives X 150.
            image.QuickInit(LoadedTexture.MainTiles, new Vector2(bounds[0]+(bounds[1]-bounds[0])*(float)rnd.NextDouble(),groundLevel) , new Vector2(scale, scale*2), (int)TilePos_Main.Hen, new Vector2(1, 2), state, true, layer, true);
            image.PaintLayer += layerAdd * 0.001f;
            // The caller's array is kept, not copied, and each jump reads it again for the
            // turn-around test.
            leftRightBounds = bounds;
        }
        /// <summary>
        /// NUM is only a count, so rnd.Next(NUM) yields 0 to 5. Each of the six behaviours is
        /// equally likely, and the default branch is never taken.
        /// </summary>
        private enum henMode
        {
            StandingStill, Blinking, Talking, Jump, Picking, ChangeDir, NUM
        }

        /// <summary>
        /// Keeps faceLeft and the sprite's flip in step; the unflipped image is the left-facing
        /// one.
        /// </summary>
        private void flipHen()
        {
            faceLeft = !faceLeft;
            if (faceLeft)
                image.FlipImage = SpriteEffects.None;
            else
                image.FlipImage = SpriteEffects.FlipHorizontally;
        }
        public void timeUpdate(int deltaTime, Random rnd)
        {
            // While airborne, jump.Y grows by 0.03 per ms of deltaTime, and the whole velocity is
            // added once per call. For example, jump.Y of -2 with 16 ms calls becomes -1.52,
            // -1.04, -0.56 and -0.08, then turns positive and the hen falls.
            if (jump != Vector2.Zero)
            {
                jump.Y += 0.03f * deltaTime;
                image.Position += jump;
                // Landing restores the standing frame. A jump queues nothing, so the queue is
                // empty here and the next call picks a new behaviour.
                if (image.Ypos >= groundLevel)
                {
                    jump = Vector2.Zero;
                    image.NewFrame(new Vector2((int)TilePos_Main.Hen, 0));
                }
            }
            else
            {
                // An empty queue means the last behaviour has finished playing.
                if (henPositionDelays.Count==0)
                {
                    int repeats = 0;
                    time = 0;
                    henMode mode =(henMode) rnd.Next((int)henMode.NUM);
                    switch (mode)
                    {
                        // Plays 1 or 2 blinks. Each blink frame stays up until the next entry's
                        // wait ends: 50 ms before another blink cycle, or 30 ms before the final
                        // standing frame.
                        case henMode.Blinking:
                            repeats = rnd.Next(2) + 1;
                            for (int i = 0; i < repeats; i++)
                            {
                                henPositions.Add((int)TilePos_Main.Hen);
                                henPositionDelays.Add(50);
                                henPositions.Add((int)TilePos_Main.HenBlink);
                                henPositionDelays.Add(500);
                            }
                            henPositions.Add((int)TilePos_Main.Hen);
                            henPositionDelays.Add(30);
                            break;

                        // Shows the standing frame at once, then queues a repeat of it after 1000
                        // ms, so the hen holds still for a second.
                        case henMode.StandingStill:
                            image.NewFrame(new Vector2((int)TilePos_Main.Hen, 0));
                            henPositions.Add((int)TilePos_Main.Hen);
                            henPositionDelays.Add(1000);
                            break;

                        // Turns the hen around, then holds still for 1000 ms like StandingStill.
                        case henMode.ChangeDir:
                            flipHen();
                            image.NewFrame(new Vector2((int)TilePos_Main.Hen, 0));
                            henPositions.Add((int)TilePos_Main.Hen);
                            henPositionDelays.Add(1000);
                            break;

                        case henMode.Talking:
                            // Plays 1 to 3 cycles of 200 ms to the Hen frame and 150 ms to the
                            // speaking frame, then waits 600 ms before the last Hen frame ends the
                            // run.
                            repeats = rnd.Next(3) + 1;
                            for (int i = 0; i < repeats; i++)
                            {
                                henPositions.Add((int)TilePos_Main.Hen);
                                henPositionDelays.Add(200);
                                henPositions.Add((int)TilePos_Main.HenSpeak);
                                henPositionDelays.Add(150);
                            }
                            henPositions.Add((int)TilePos_Main.Hen);
                            henPositionDelays.Add(600);
                            break;

                        case henMode.Jump:
                            // The launch velocity scales with the sprite and points up and to the
                            // left. For example, a 40 by 80 image gets (-0.8, -1.6).
                            jump = new Vector2(-0.02f * image.Width, -0.02f * image.Height);
                            // If the hen is past a bound and facing out of the range, it turns
                            // first so the jump heads back inside. X is then mirrored for a
                            // right-facing hen.
                            if (faceLeft && image.Xpos < leftRightBounds[0])
                            {
                                flipHen();
                            }
                              else if (!faceLeft && image.Xpos > leftRightBounds[1])
                            {
                                flipHen();
                            }
                            if (!faceLeft)
                                jump.X = -jump.X;
                            image.NewFrame(new Vector2((int)TilePos_Main.HenJump, 0));
                            break;

                        // Plays 1 to 4 pecks alternating the two pick frames, then ends on the up
                        // frame after a 400 ms wait.
                        case henMode.Picking:
                            repeats = rnd.Next(4)+1;
                            for (int i = 0; i < repeats; i++)
                            {
                                henPositions.Add((int)TilePos_Main.HenPickUp);
                                henPositionDelays.Add(70);
                                henPositions.Add((int)TilePos_Main.HenPickDown);
                                henPositionDelays.Add(300);
                            }
                            henPositions.Add((int)TilePos_Main.HenPickUp);
                            henPositionDelays.Add(400);
                            break;

                        default:
                            break;
                    }

                }
                else
                {
                    // Only the head entry can fire per call, and the time past its wait is kept.
                    // For example, a 40 ms call against a 30 ms wait leaves 10 ms toward the next
                    // entry.
                    time += deltaTime;
                    if (time>=henPositionDelays[0])
                    {
                        image.NewFrame(new Vector2(henPositions[0], 0));
                        time -=henPositionDelays[0];
                        // Remove by value drops the head here, because the first match of
                        // henPositions[0] is at index 0.
                        henPositions.Remove(henPositions[0]);
                        henPositionDelays.Remove(henPositionDelays[0]);
                    }
                }
            }
        }
    }
}
