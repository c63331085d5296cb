/*
 * Animates one player's chicken in a race, built from a body image with eyes, mouth, feet, wings
 * and a player number attached as children, plus two separate leg images. initChicken builds the
 * parts. StartPos records the floor line that hops land on and that a knock-down snaps to; until
 * it is called floorY stays 0. TimeUpdate is called with the elapsed time on every update: it runs
 * the blink, wing and mouth timers, steps the knock-down sequence, and moves the hops forward. It
 * returns true once the body's right edge reaches the goal x. BuzzEvent speeds the chicken up on a
 * correct answer or knocks it down on a wrong one, and WinnerDance and CurrentScore end the race.
 */
using Game1.Graphics;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Game1.GameState;
using Game1.Graphics.Relation;
using Game1.Timer;

namespace Game1.Character
{
    class Chicken : Parent
    {
        /// <summary>
        /// Idle and Jumping are the racing states and the only ones in which BuzzEvent reacts. A
        /// wrong buzz runs Falling, then Lying, then Sitting, then back to Idle. None is a one-shot
        /// state that TimeUpdate turns into Idle.
        /// </summary>
        private enum movePart
        {
            None,
            Idle,
            Jumping,
            Falling,
            Lying,
            Sitting,
        };
        movePart currentMovePart = movePart.None;

        /// <summary>
        /// Gives the blink, wing and mouth timers their random delays.
        /// </summary>
        System.Random rnd = new System.Random();
        private cImage body = new cImage();
        private cImage Eyes = new cImage();
        private cImage Mouth = new cImage();
        private cImage Feet = new cImage();
        /// <summary>
        /// The legs are not children of the body; they stay hidden except while the chicken is
        /// lying down.
        /// </summary>
        private cImage[] Leg = new cImage[2];
        private cImage Wings = new cImage();
        private Text Number = new Text();

        private Func functions = new Func();
        private int playerIx = 0;
        /// <summary>
        /// speed starts at 0 and grows by speedAdd with each correct buzz. While it is 0 the
        /// chicken does not hop.
        /// </summary>
        float speed = 0, speedAdd;
        Vector2 jumpSpeed = Vector2.Zero;
        int knockout = 0;
        float goalPos = 0;
        float floorY = 0;
        /// <summary>
        /// Counts down the length of each knock-down stage, and counts up the wait between hops.
        /// </summary>
        int nextPartTime = 0;

        /// <summary>
        /// Each of these is given a delay with Set, and TimeUpdate toggles the matching part's tile
        /// whenever the timer's TimeUpdate returns true.
        /// </summary>
        Basic blink = new Basic();
        Basic wingFlap = new Basic();
        Basic talk = new Basic();

        bool eyesOpen = true;
        bool wingDown = true;
        bool mouthClosed = true;
        bool lyingMouthClosed = true;

        public void initChicken(Abs state, Vector2 startPos, float size, float slideDist, int slideTime, int player, float GoalPosX, int heightIx, float _speedAdd)
        {
            speedAdd = _speedAdd;
            body.QuickInit(LoadedTexture.Lobby, startPos, functions.V2(size), (int)TilePos_Lobby.CBase, Vector2.One, state, true, ImageLayers.Avatar, true);
            // Each heightIx step lowers the body's paint layer by 0.01, so chickens with different
            // height indices get distinct layers.
            body.PaintLayer -= 0.001f * heightIx * 10f;
            playerIx = player;

            InitParent(body);
            Eyes.ChildInit(LoadedTexture.Lobby, (int)TilePos_Lobby.CEyesOpen, Vector2.One, state, true);
            Mouth.ChildInit(LoadedTexture.Lobby, (int)TilePos_Lobby.CMouthClosed, Vector2.One, state, true);
            Feet.ChildInit(LoadedTexture.Lobby, (int)TilePos_Lobby.CFeet, Vector2.One, state, true);

            for (int i = 0; i < 2; i++)
            {
                Leg[i] = new cImage();
                Leg[i].QuickInit(LoadedTexture.Lobby, Vector2.Zero, functions.V2(size), (int)TilePos_Lobby.CLeg, Vector2.One, state, true, ImageLayers.AvatarBack, true);
                Leg[i].Rotation -= 0.05f;
                cImageMotion legMotion = new cImageMotion();
                // Rocks the leg back and forth by PI/2 over 600. The last argument is true only
                // for the first leg, and the second leg's motion is handed to a MotionTrigger with
                // the same 600, so the two legs are set up differently.
                legMotion.InitMotion(MotionType.ROTATE, state, Leg[i], new Vector2((float)System.Math.PI / 2, 0), MotionRepeate.BACK_N_FORWARD, 600, i == 0);
                if (i == 1)
                {
                    MotionTrigger trigger = new MotionTrigger(state, 600, legMotion);
                }

                Leg[i].Visible = false;
            }

            Wings.ChildInit(LoadedTexture.Lobby, (int)TilePos_Lobby.CWingDown, Vector2.One, state, true);

            AddChild(Eyes, Vector2.Zero, Vector2.One, 0, -1, ChildType.PosSizeRotation);
            AddChild(Mouth, Vector2.Zero, Vector2.One, 0, -1, ChildType.PosSizeRotation);
            AddChild(Feet, Vector2.Zero, Vector2.One, 0, -1, ChildType.PosSizeRotation);
            AddChild(Wings, Vector2.Zero, Vector2.One, 0, -1, ChildType.PosSizeRotation);

            // Shows the player index plus one, so player 0 is labelled "1".
            Number.InitMe(LoadedFont.TestFontArial, Vector2.Zero, functions.V2(size * 0.0038f), state, ObjCenter.CenterAll, System.Convert.ToString(player + 1), Color.Black, ImageLayers.TopLayer);
            AddChild(Number, new Vector2(0.25f, 0.1f), functions.V2(0.35f), -0.1f, -1, ChildType.PosSizeRotation);
            goalPos = GoalPosX;

            // Random first delays keep each chicken's blink, flap and talk cycles from starting
            // together.
            blink.Set(rnd.Next(2000));
            wingFlap.Set(rnd.Next(2000));
            talk.Set(rnd.Next(1000));

            // Sets Idle and calls TimeUpdate(0) to set the face parts up with no elapsed time. It
            // then resets to None, so the next real update takes the None branch, which shows the
            // details and calls UpdateChildren.
            currentMovePart = movePart.Idle;

            TimeUpdate(0);

            currentMovePart = movePart.None;
        }

        /// <summary>
        /// Always moves both legs to the body position plus 9 in x, even when hiding them. When the
        /// legs are shown, the second leg is nudged 2 right and 4 up, and the two legs take paint
        /// layers just below and just above the body.
        /// </summary>
        private void showLegs(bool show)
        {
            for (int i = 0; i < 2; i++)
            {
                Leg[i].Visible = show;
                Leg[i].Position = body.Position;
                Leg[i].Xpos += 9;
            }

            if (show)
            {
                Leg[1].Ypos -= 4;
                Leg[1].Xpos += 2;
                Leg[0].PaintLayer = body.PaintLayer - 0.001f;
                Leg[1].PaintLayer = body.PaintLayer + 0.001f;
            }
        }

        private void showDetails(bool show, bool showNumber)
        {
            Eyes.Visible = show;
            Feet.Visible = show;
            Wings.Visible = show;
            Mouth.Visible = show;
            // The number is controlled separately, so it can stay visible while the face parts are
            // hidden.
            Number.Visible = showNumber;
        }

        /// <summary>
        /// Returns false and ignores the buzz when it belongs to another player, or when the
        /// chicken is in the knock-down sequence.
        /// </summary>
        public bool BuzzEvent(int player, bool correct, Abs state)
        {
            if (player == playerIx && (currentMovePart == movePart.Idle || currentMovePart == movePart.Jumping))
            {
                TilePos_Tiles tile = TilePos_Tiles.IconHappy;
                if (correct)
                {
                    speed += speedAdd;
                }
                else
                {
                    tile = TilePos_Tiles.IconSad;
                    knockout = 2;
                    speed = 0;
                    // A hen knocked down in mid-hop lands on its floor line first.
                    Ypos = floorY;
                    // A hop switches the feet to the jumping tile, so they are reset to the
                    // standing tile here.
                    Feet.TilePos((int)TilePos_Lobby.CFeet);
                    currentMovePart = movePart.Falling;
                    showDetails(false, true);
                    body.TilePos((int)TilePos_Lobby.CFalling);

                    cImageMotion spinMotion = new cImageMotion();
                    spinMotion.InitMotion(MotionType.ROTATE, state, this, new Vector2(3, 0), MotionRepeate.NO_REPEATE, 300, true);
                    
                    // Makes the Falling stage last as long as the 300 spin.
                    nextPartTime = 300;
                }

                cImage icon = new cImage();
                // In both cases a happy or sad icon at half the body's size appears over the body.
                // Over 1000 it drifts 4 body widths right and 5 body heights up, and it is paired
                // with an ImageTerminator given the same 1000.
                icon.QuickInit(LoadedTexture.Tiles, body.Position, body.Size * 0.5f, (int) tile, Vector2.One, state, true, ImageLayers.Lay0, true);
                icon.PaintLayer = body.PaintLayer + 0.002f;

                cImageMotion iconMotion = new cImageMotion();
                iconMotion.InitMotion(MotionType.MOVE, state, icon, new Vector2(4 * body.Width, -5 * body.Height), MotionRepeate.NO_REPEATE, 1000, true);

                ImageTerminator imageTerm = new ImageTerminator(1000, icon, state);

                return true;
            }

            return false;
        }

        public bool TimeUpdate(int time)
        {
            // Sitting drops the body and the number by a tenth of the body height, and the return
            // to Idle lifts them back by the same amount.
            float yPortion = body.Height * 0.1f;
            if (currentMovePart == movePart.Idle || currentMovePart == movePart.Jumping)
            {
                if (blink.TimeUpdate(time))
                {
                    eyesOpen = !eyesOpen;

                    if (eyesOpen)
                    {
                        Eyes.TilePos((int)TilePos_Lobby.CEyesOpen);
                        blink.Set(100 + rnd.Next(3000));
                    }
                    else
                    {
                        Eyes.TilePos((int)TilePos_Lobby.CEyesClosed);
                        blink.Set(100);
                    }
                }
                if (wingFlap.TimeUpdate(time))
                {
                    wingDown = !wingDown;

                    if (wingDown)
                    {
                        Wings.TilePos((int)TilePos_Lobby.CWingDown);
                        int newTime = 100 + rnd.Next(3000);
                        if (currentMovePart == movePart.Jumping)
                        {
                            // Speeds up the flapping while the chicken is in the air. With a jump
                            // speed of length 0.5, the divisor is 5, so a 1000 delay becomes 200.
                            // A speed with length below 0.1 would lengthen the delay instead.
                            newTime = (int)(newTime / (jumpSpeed.Length() * 10));
                        }
                        wingFlap.Set(newTime);
                    }
                    else
                    {
                        Wings.TilePos((int)TilePos_Lobby.CWingUp);
                        wingFlap.Set(100 + rnd.Next(300));
                    }
                }
                if (talk.TimeUpdate(time))
                {
                    mouthClosed = !mouthClosed;

                    if (mouthClosed)
                    {
                        Mouth.TilePos((int)TilePos_Lobby.CMouthClosed);
                        talk.Set(200 + rnd.Next(1000));
                    }
                    else
                    {
                        Mouth.TilePos((int)TilePos_Lobby.CmouthOpen);
                        talk.Set(100 + rnd.Next(100));
                    }
                }
            }
            else if (currentMovePart == movePart.Falling)
            {
                nextPartTime -= time;
                if (nextPartTime <= 0)
                {
                    showDetails(false, false);
                    currentMovePart = movePart.Lying;
                    showLegs(true);
                    body.TilePos((int)TilePos_Lobby.CLying1);
                    // The body starts on CLying1, and from then on the talk timer swaps it between
                    // CLying1 and CLying2.
                    lyingMouthClosed = false;
                    // Clears the rotation left by the spin started in BuzzEvent.
                    Rotation = 0;
                    nextPartTime = 2000;
                }
            }
            else if (currentMovePart == movePart.Lying)
            {
                nextPartTime -= time;
                if (talk.TimeUpdate(time))
                {
                    lyingMouthClosed = !lyingMouthClosed;

                    if (!lyingMouthClosed)
                    {
                        body.TilePos((int)TilePos_Lobby.CLying2);
                        talk.Set(100 + rnd.Next(100));
                    }
                    else
                    {
                        body.TilePos((int)TilePos_Lobby.CLying1);
                        talk.Set(200 + rnd.Next(100));
                    }
                }
                if (nextPartTime <= 0)
                {
                    showLegs(false);
                    showDetails(false, true);
                    currentMovePart = movePart.Sitting;
                    body.Ypos += yPortion;
                    Number.Ypos += yPortion;
                    // Speed is still 0 after the knock-down, so hopping only starts again after
                    // the next correct buzz.
                    body.TilePos((int)TilePos_Lobby.CSitting);
                    nextPartTime = 2000;
                }
            }
            else if (currentMovePart == movePart.Sitting)
            {
                nextPartTime -= time;
                if (nextPartTime <= 0)
                {
                    body.Ypos -= yPortion;
                    Number.Ypos -= yPortion;
                    currentMovePart = movePart.Idle;
                    showDetails(true, true);
                    body.TilePos((int)TilePos_Lobby.CBase);
                }
            }
            else if (currentMovePart == movePart.None)
            {
                // Reached once, after initChicken.
                currentMovePart = movePart.Idle;
                showDetails(true, true);
                UpdateChildren();
            }

            if (speed > 0)
            {
                if (currentMovePart == movePart.Jumping)
                {
                    // Gravity adds 0.004 per time unit to the vertical velocity. Negative y is up,
                    // so the hop ends once Y reaches or passes floorY.
                    jumpSpeed.Y += 0.004f * time;
                    Position += jumpSpeed * time;

                    if (Ypos >= floorY)
                    {
                        currentMovePart = movePart.Idle;
                        Feet.TilePos((int)TilePos_Lobby.CFeet);
                    }
                }
                else
                {
                    // The wait between hops is 400/speed. A speed of 0.2 waits 2000, and doubling
                    // the speed halves the wait.
                    int nextJumpTime = (int) (400f / speed);
                    nextPartTime += time;
                    if (nextPartTime > nextJumpTime)
                    {
                        // With speed 0.2 the hop starts at (0.1, -0.3). Gravity cancels the rise
                        // after 0.3/0.004 = 75 time units, so the chicken lands after about 150
                        // units, about 15 further along.
                        jumpSpeed = new Vector2(speed * 0.5f, -speed * 1.5f);
                        currentMovePart = movePart.Jumping;
                        Feet.TilePos((int)TilePos_Lobby.CFeetJump);
                        nextPartTime = 0;
                    }
                }
            }

            // Uses the body's right edge, not its position, for the goal check.
            if (body.Xpos + body.Width >= goalPos)
                return true;

            return false;
        }

        public void StartPos()
        {
            // Must run once the chicken stands on its starting line; both the hop landing and the
            // knock-down in BuzzEvent use this value.
            floorY = Ypos;
        }

        public void WinnerDance(bool winner, Vector2 centerScreen, Abs state)
        {
            if (winner)
            {
                // Moves the winner by its offset from the screen centre over 1000, and hides the
                // others. Setting speed to 0 stops everyone hopping.
                Vector2 wayPos = centerScreen - Position;
                cImageMotion winMotion = new cImageMotion();
                winMotion.InitMotion(MotionType.MOVE, state, this, wayPos, MotionRepeate.NO_REPEATE, 1000, true);
            }
            else
                Visible = false;

            speed = 0;
        }

        public int CurrentScore(float trackStart, float trackLength, int trackVal)
        {
            // The share of the track covered, scaled to trackVal: with a track of 500 and trackVal
            // 100, 250 past the start gives 50. Convert.ToInt32 rounds to the nearest whole score.
            return System.Convert.ToInt32((Xpos - trackStart) / trackLength * trackVal);
        }
    }
}
