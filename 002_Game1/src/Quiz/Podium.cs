/*
 * Builds and runs one contestant's podium in the quiz: the ground image with the avatar, lamp,
 * laptop, score text, control picture, answer signs and a grid of result thumbs, plus a few random
 * props. Buttons and buzzes come in through buttonEvent and buzzEvent. Scoring starts through
 * GiveScore, ReadySteadyScore or ShoppingScore, which set wasCorrect and start a timed sequence of
 * GiveScorePart steps. Time_Update must be called each frame: it counts the pending score into
 * PlayerScore and advances those steps until Done turns true. Reset clears the pressed button, the
 * lamp and Buzzing before the next question.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Game1.GameState;
using Game1.Graphics;
using Game1.Graphics.Relation;
using Game1.Timer;
using Game1.Character;
using Game1.GamePlay;
using System.Runtime.Serialization.Json;
using System.Xml.Serialization;


namespace Game1.Quiz
{
    class Podium
    {
        
        /// <summary>
        /// Steps of the scoring sequence. Time_Update moves to the next step by adding 1 to the
        /// value, so the order and the consecutive numbers matter. Start has no handler of its own
        /// and only holds the stagger delay.
        /// </summary>
        private enum GiveScorePart
        {
            NoScorePart=0,
            Start=1,
            ShowSigns=2,
            ShowIfCorrect=3,
            GetScore=4,
            Emotion=5,
            StopEmotion=6,
            NextPart=7
        };
        private GiveScorePart giveScorePart = GiveScorePart.NoScorePart;
        /// <summary>
        /// Milliseconds left in the current GiveScorePart step, counted down by Time_Update.
        /// </summary>
        private int scorePartTime = 0;
        /// <summary>
        /// Number of result thumbs built and the grid's capacity: 6 columns by 5 rows.
        /// </summary>
        private const int CHALLENGE_QUESTIONS = 30;

        /// <summary>
        /// The total shown on the score text. It rises one point per Time_Update call while
        /// addScore is above zero.
        /// </summary>
        public int PlayerScore = 0;
        /// <summary>
        /// Points this podium stands to gain, set by buttonEvent or by ShoppingScore, and copied
        /// into addScore in the GetScore step.
        /// </summary>
        private int playingScore = 0;
        /// <summary>
        /// Points still to be counted into PlayerScore, one per Time_Update call.
        /// </summary>
        private int addScore=0;

        
        private GameState.Quizz currentState;
        private Graphics.Relation.Parent pod = new Graphics.Relation.Parent();
        private Graphics.Relation.Child avatarChild;
        private Text_Child score = new Text_Child();
        private cImage lamp = new cImage();
        private cImage_Parent buttonSign = new cImage_Parent();
        private GamePlay.Thumb signCheck;
        private Graphics.Relation.Parent answerSignGroup = new Graphics.Relation.Parent();
        private cImage answerSignChoice = new cImage();
        private bool answerSignVisible = false;
        Graphics.Relation.Child optionSign;
        private cParticle emotionParticle = new cParticle();
        private cParticleEmitter emotionEmitter = new cParticleEmitter();
        /// <summary>
        /// The first button pressed since the last Reset, or UNNOWN if none; later presses are
        /// ignored.
        /// </summary>
        private numBUTTON pressed = numBUTTON.UNNOWN;
        private bool wasCorrect = false;
        private bool done = false;
        public bool Done {get { return done; }}
        
        /// <summary>
        /// Last value passed to buzzEvent. Zero means no buzz since Reset, which decides whether
        /// the buzz sound plays.
        /// </summary>
        public double Buzzing=0;
        public int PlayerIx = 0;
        private Avatar playerAvatar = Avatar.Sheep;
        bool challenge;
        public bool GotHighScore = false;
        /// <summary>
        /// Starts at -1 so that the first call to statistics uses thumb 0.
        /// </summary>
        private int questionIx = -1;
        public int Misses = 0;
        private List<Thumb> thumbs = new List<Thumb>();

        /// <summary>
        /// Stereo pan passed to every sound this podium plays.
        /// </summary>
        public float BuzzPan = 0f;
        /// <summary>
        /// Chosen in the constructor from the avatar, so each animal has its own buzz sound.
        /// </summary>
        private LoadedSound buzzSound=LoadedSound.NUM;
        private Func functions = new Func();
        
        



        /// <summary>
        /// With a null state nothing is built, so avatarChild and signCheck stay null and
        /// currentState is unset. Otherwise the podium ground becomes the parent, and the avatar,
        /// lamp, laptop, thumbs and control picture are added as children positioned relative to
        /// it.
        /// </summary>
        public Podium(GameState.Abs state, GamePlay.Player player, int posIndex, Avatar avatar, bool ischallenge)
        {
            if (state != null)
            {
                // Maps each avatar to its animal sound; any avatar not listed keeps
                // LoadedSound.NUM.
                switch(avatar){
                    case (Avatar.Cat): buzzSound = LoadedSound.Anim_Cat; break;
                    case (Avatar.Cow): buzzSound = LoadedSound.Anim_Cow; break;
                    case (Avatar.Dog): buzzSound = LoadedSound.Anim_Dog; break;
                    case (Avatar.Duck): buzzSound = LoadedSound.Anim_Duck; break;
                    case (Avatar.Fox): buzzSound = LoadedSound.Anim_Fox; break;
                    case (Avatar.Goat): buzzSound = LoadedSound.Anim_Goat; break;
                    case (Avatar.Hen): buzzSound = LoadedSound.Anim_Hen; break;
                    case (Avatar.Horse): buzzSound = LoadedSound.Anim_Horse; break;
                    case (Avatar.Mouse): buzzSound = LoadedSound.Anim_Mouse; break;
                    case (Avatar.Pig): buzzSound = LoadedSound.Anim_Pig; break;
                    case (Avatar.Rat): buzzSound = LoadedSound.Anim_Rat; break;
                    case (Avatar.Sheep): buzzSound = LoadedSound.Anim_Sheep; break;                            
                }
                currentState = (GameState.Quizz)state;
                challenge = ischallenge;
                PlayerIx = player.Index;

                cImage podGround = new cImage();                                
                podGround.QuickInit  (LoadedTexture.Quizz, new Vector2(posIndex, 2), Vector2.One, (int)TilePos_Quizz.Pod,new Vector2 (2,2), state, false, ImageLayers.Lay8, false);
                pod.InitParent(podGround);             
            
                
                cImage avatarImage = new cImage();
                avatarImage.ChildInit(LoadedTexture.Quizz, 0, Vector2.One, state, false);
                // The avatar child is added with placeholder position and size; SetAvatarImg(0)
                // below sets the real frame, size and offset.
                avatarChild = pod.AddChild(avatarImage, Vector2.Zero, Vector2.One, 0, -2, ChildType.PositionSize);
                playerAvatar = avatar;
                SetAvatarImg(0);

                emotionParticle.QuickInit(LoadedTexture.Tiles, Vector2.Zero, new Vector2(0.35f, 0.35f), (int)TilePos_Tiles.IconHappy, Vector2.One, state, true, ImageLayers.PointerBack, false);
                // The emotion icons rise from the avatar's top-right corner: half its width to the
                // right of its position and half its height above it.
                Vector2 emotionPos = avatarImage.Position + new Vector2(avatarImage.Size.X * 0.5f, -avatarImage.Size.Y * 0.5f);
                float dir = 0.004f;                
                emotionEmitter.Init_Emitter(emotionParticle, 0, state, emotionPos, new Vector2(0.01f, 0.01f), 4, 8, true, 4000, new Vector2(-dir,-dir), new Vector2(dir, dir), false, new Vector2 (0,0), 200,300,20, new Vector2(0.2f,0.2f),0.2f,0.5f, 0, ImageLayers.PointerBack, ImageLayers.Lay9, true);
                // The emitter is taken out of the state's emitter list straight after setup. The
                // only later call on it is ResetMe(4000) in the Emotion step.
                currentState.listEmitters.Remove(emotionEmitter);

                float lampS = 0.35f;
                lamp.ChildInit(LoadedTexture.Quizz, (int)TilePos_Quizz.LampOff, new Vector2(1, 2), state, false);
                pod.AddChild(lamp, new Vector2(-0.05f, -0.67f), new Vector2(lampS, lampS * 2), 0, -4, ChildType.PositionSize);
                cImage laptop = new cImage();
                laptop.ChildInit(LoadedTexture.Quizz, 48, new Vector2(2, 1), state, false);
                pod.AddChild(laptop, new Vector2(0.0f, -0.1f), new Vector2(1f, 0.6f), 0, -1, ChildType.PosSizeRotation);
                // The laptop and the score text are hidden in challenge mode, where the thumb grid
                // records results instead.
                laptop.Visible = !challenge;

                score.InitMe(LoadedFont.Digital, new Vector2(posIndex + 0.88f, 2.22f), new Vector2(0.4f, 0.4f), state, ObjCenter.TopRight, "0", Color.LightGreen, ImageLayers.Lay7);
                score.InStaticCam = false;
                score.Visible = !challenge;
                            
                buttonSign.QuickInit(LoadedTexture.Tiles, pod.Position+new Vector2(0.8f,-0.8f), new Vector2(0.25f, 0.25f), 00, Vector2.One, state, false, ImageLayers.Lay2, false);
                buttonSign.Visible = false;

                // The result thumb sits one podium width to the right of the ground's position and
                // 0.45 of its height above it, sized to 0.36 of the ground.
                signCheck = new Thumb(currentState, podGround.Width*0.2f, new Vector2(podGround.Xpos + (podGround.Width * 1), podGround.Ypos - podGround.Height * 0.45f));
                signCheck.InStaticCam = false;
                signCheck.Size = podGround.Size * 0.36f;
                signCheck.Visible = false;
                              
                cImage asAnswerChoice = new cImage();
                Vector2 groupScale = new Vector2(1,2); //to get square
                asAnswerChoice.QuickInit(LoadedTexture.Quizz, new Vector2(podGround.Xpos + podGround.Width * 0.9f, podGround.Ypos + podGround.Height * 0.05f), podGround.Size*0.5f*groupScale, (int)TilePos_Quizz.SelectionSign, groupScale, state, false, ImageLayers.Lay6, false);
                // Drawn 0.004 above the ground's paint layer; signCheck is placed 0.002 below this
                // sign further down.
                asAnswerChoice.PaintLayer = podGround.PaintLayer +0.004f;
                asAnswerChoice.CenterRelative = new Vector2(0.5f,2);
                asAnswerChoice.KillEdge(FacingDir.NORTH, 3);
                asAnswerChoice.Rotation = 0.2f;
                asAnswerChoice.Rotation = -2.1f; //2.1f = 2pi/3;
                // The answer sign is the parent of the fruit icon, so rotating answerSignGroup in
                // showButtonChoice swings the icon with it.
                answerSignGroup.InitParent(asAnswerChoice);
                                
                answerSignChoice.ChildInit(LoadedTexture.Tiles, 41, Vector2.One, currentState, true);
                answerSignGroup.AddChild(answerSignChoice, new Vector2(0,-0.45f), new Vector2(1f,0.5f), 0, -1, ChildType.PosSizeRotation);

                

                signCheck.PaintLayer = asAnswerChoice.PaintLayer - 0.002f;

                //CreateArray as children
                float thumbSize = 1f/6f;
                // Each thumb cell is 1/6 × 0.8 ≈ 0.1333 of the podium. For example, tNr 13 gives
                // row 2 and column 1, so it sits at relative (0.1333 + 0.16, 0.2667 + 0.1) ≈
                // (0.293, 0.367).
                thumbSize *= 0.8f;
                Vector2 gfxSize = functions.V2(thumbSize);
                for (int tNr = 0; tNr < CHALLENGE_QUESTIONS; tNr++)
                { 
                    int rowNr = tNr / 6;
                    int colnr = tNr - 6 * rowNr;                    
                    Thumb thumb = new Thumb(state, 1, Vector2.Zero);                        
                    pod.AddChild(thumb, new Vector2(thumbSize * colnr + 0.16f, thumbSize * rowNr + 0.1f), gfxSize, 0, -2, ChildType.PositionSize);
                    // All thumbs start hidden; statistics reveals them one by one in challenge
                    // mode.
                    thumb.Visible = false;
                    thumbs.Add(thumb);                    
                }


                ControlImage controlImage = new ControlImage(state, Vector2.Zero, 1, false);
                // The control picture is drawn for this player's pad type and index before it is
                // attached. UpdateChildren then places it at relative (0.6, 0.7).
                controlImage.Update(true, player.BigButtonPad, PlayerIx);
                pod.AddChild(controlImage, new Vector2(0.6f, 0.7f), functions.V2(0.35f), 0, -4, ChildType.PositionSize);
                controlImage.UpdateChildren();

                //randoms
                if (state.RND.NextDouble() > 0.5)
                {
                    cImage tape = new cImage();
                    tape.QuickInit(LoadedTexture.Quizz, new Vector2(podGround.Xpos + podGround.Width * 0.3f, podGround.Ypos + podGround.Height * 0.8f), podGround.Size * 0.58f, 12, Vector2.One, state, false, ImageLayers.Lay7, false);
                }
                if (state.RND.NextDouble() > 0.5)
                {
                    cImage tape2 = new cImage();
                    tape2.QuickInit(LoadedTexture.Quizz, new Vector2(podGround.Xpos + podGround.Width * 0.1f, podGround.Ypos + podGround.Height * 0.6f), podGround.Size * 0.5f, 12, Vector2.One, state, false, ImageLayers.Lay7, false);
                }
                if (state.RND.NextDouble() > 0.5)
                {
                    cImage card = new cImage();
                    card.QuickInit(LoadedTexture.Quizz, new Vector2(podGround.Xpos + -podGround.Width * 0.0f, podGround.Ypos + podGround.Height * 0.0f), podGround.Size * 0.5f * new Vector2(1, 2), 13, new Vector2(1, 2), state, false, ImageLayers.Lay9, false);
                }
                if (state.RND.NextDouble() > 0.5)
                {
                    cImage book = new cImage();
                    book.QuickInit(LoadedTexture.Quizz, new Vector2(podGround.Xpos + podGround.Width * 0.71f, podGround.Ypos + podGround.Height * 0.40f), podGround.Size * 0.5f, 22, Vector2.One, state, false, ImageLayers.Avatar, false);
                }

            }
        }

        /// <summary>
        /// Returns the avatar child's image; this needs the constructor to have run with a non-null
        /// state.
        /// </summary>
        public cImage AvatarImg()
        {
            return avatarChild.GetAsImage;
        }

        public Vector2 Position()
        {
            return pod.Position;
        }



        /// <summary>
        /// Swings the fruit-sign group by 2.3 radians over 200 ms: positive when showing, after
        /// first snapping its rotation to -2.1, and negative when hiding. answerSignVisible records
        /// which way it was last sent, so StopEmotion only hides a sign that was shown.
        /// </summary>
        private void showButtonChoice(bool show)
        {
            answerSignVisible = show;
            float goto_rot = 2.3f;

            if (show)
            {
                answerSignGroup.Rotation = -2.1f;
            }
            else
            {
                goto_rot *= -1;
            }            
            cImageMotion rotMotion = new cImageMotion();
            rotMotion.InitMotion(MotionType.ROTATE, currentState, answerSignGroup, new Vector2(goto_rot, 0), MotionRepeate.NO_REPEATE, 200, true);
        }


        /// <summary>
        /// Picks the avatar's sprite frame for emotion 0 (neutral), 1 (used after a correct answer)
        /// or 2 (used after a wrong one). The frame is sized at source pixels / 300 of the podium
        /// and centred horizontally plus a per-animal nudge. The final relative offset is returned.
        /// </summary>
        public Vector2 SetAvatarImg(int emotion)
        {
            Rectangle source = new Rectangle();
            // Always 1 here, so frame size depends only on source pixels.
            float scale = 1f;
            Vector2 relativeOff = Vector2.Zero;
            // Any avatar without a case keeps an empty rectangle and zero offset.
            switch (playerAvatar)
            {
                case Avatar.Hen:
                    source = new Rectangle(0, 384, 102, 256);
                    if (emotion == 1)
                    {
                        source.X = 102;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 204;
                        source.Width = 196;
                    }
                    break;
                case Avatar.Cat:
                    source = new Rectangle(400, 459, 211, 181);
                    relativeOff.X = 0.28f;
                    if (emotion == 1)
                    {
                        source.X = 608;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 818;
                    }
                    break;
                case Avatar.Cow:
                    source = new Rectangle(0, 640, 238, 256);
                    relativeOff.X = 0.05f;
                    if (emotion == 1)
                    {
                        source.X = 240;
                        source.Width = 243;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 480;
                        source.Width = 243;
                    }
                    break;
                case Avatar.Dog:
                    source = new Rectangle(767, 640, 163, 256);
                    relativeOff.Y = 0.07f;
                    if (emotion == 1)
                    {
                        source.X = 926;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 1087;
                    }
                    break;
                case Avatar.Duck:
                    source = new Rectangle(0, 896, 128, 256);
                    relativeOff.X = 0.15f;
                    if (emotion == 1)
                    {
                        source.X = 128;
                        source.Width = 135;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 263;
                        source.Width = 162;
                    }
                    break;
                case Avatar.Fox:
                    source = new Rectangle(695, 1408, 191, 128);
                    relativeOff.X = 0.1f;
                    if (emotion == 1)
                    {
                        source.X = 885;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 1078;
                    }
                    break;
                case Avatar.Goat:
                    source = new Rectangle(895, 1152, 137, 256);
                    relativeOff.Y = 0.05f;
                    if (emotion == 1)
                    {
                        source.X = 1033;
                        source.Width = 191;
                    }
                    else if (emotion == 2)
                    {
                        // Goat's emotion 2 frame also moves to another row of the sheet, unlike
                        // most animals, which only change X and sometimes width.
                        source.X = 1072;
                        source.Y = 896;
                        source.Width = 191;
                    }
                    break;
                case Avatar.Horse:
                    source = new Rectangle(0, 1408, 223, 256);
                    relativeOff.X = -0.07f;
                    if (emotion == 1)
                    {
                        source.X = 227;
                        source.Width = 256;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 491;
                        source.Width = 202;
                    }
                    break;
                case Avatar.Mouse:
                    source = new Rectangle(524, 1152, 100, 102);
                    relativeOff = new Vector2(0.2f, 0.03f);
                    if (emotion == 1)
                    {
                        source.X = 627;
                        source.Width = 108;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 734;
                        source.Width = 124;
                    }
                    break;
                case Avatar.Pig:
                    source = new Rectangle(0, 1152, 128, 256);
                    relativeOff.X = 0.1f;
                    if (emotion == 1)
                    {
                        source.X = 334;
                        source.Width = 185;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 128;
                        source.Width = 204;
                    }
                    break;
                case Avatar.Rat:
                    source = new Rectangle(521, 1255, 114, 153);
                    relativeOff.X = 0.15f;
                    if (emotion == 1)
                    {
                        source.X = 636;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 758;
                        source.Width = 138;
                    }
                    break;

                case Avatar.Sheep:
                    source = new Rectangle(424, 896, 188, 256);
                    relativeOff = new Vector2(0.2f, 0.07f);
                    if (emotion == 1)
                    {
                        source.X = 615;
                    }
                    else if (emotion == 2)
                    {
                        source.X = 815;
                        source.Width = 251;
                        relativeOff.X = 0f;
                    }
                    break;
            }
            cImage avatarImage = avatarChild.GetAsImage;
            avatarImage.SourcePos = source;
            // Center is set to (0, source height), the frame's lower-left point, for every animal.
            avatarImage.Center = new Vector2(0, source.Height);
            avatarChild.Size_Relative.X = (source.Width / 300f) * scale;
            avatarChild.Size_Relative.Y = (source.Height / 300f) * scale;
            // Centres the frame horizontally before the nudge. For example, Sheep at 188×256 px
            // gets size (0.627, 0.853), and X becomes 0.2 + (1 − 0.627) × 0.5 ≈ 0.387, while Y
            // becomes 0.07 + 0.02 = 0.09.
            relativeOff.X = relativeOff.X + ((1 - avatarChild.Size_Relative.X) * 0.5f);
            relativeOff.Y = relativeOff.Y +0.02f;
            avatarChild.Position_Relative = relativeOff;
            // Children are only repositioned by UpdateChildren, so the new relative size and
            // offset take effect here.
            pod.UpdateChildren();
            return relativeOff;
        }



        /// <summary>
        /// Must be called every frame with the elapsed milliseconds. It drains addScore by one
        /// point per call, then runs the scoring sequence. For example, posIndex 2 waits 1000 ms in
        /// Start, then ShowSigns 500, ShowIfCorrect 500, GetScore 500, Emotion 1000 and StopEmotion
        /// 100 before NextPart.
        /// </summary>
        public void Time_Update(int DeltaTime_Ms)
        {
            
            if (addScore > 0)
            {
                addScore--;
                PlayerScore++;
                score.TextString = Convert.ToString(PlayerScore);
                // The text is re-aligned after each change so the growing number stays anchored
                // top-right.
                score.Centertext(ObjCenter.TopRight, currentState);
            }
            
            

            if (giveScorePart != GiveScorePart.NoScorePart)
            {
                // The timer keeps its negative remainder, so the next step's fresh duration is not
                // reduced by the overshoot.
                scorePartTime -= DeltaTime_Ms;
                if (scorePartTime < 0)
                {
                    // Steps advance by one each time the timer runs out. NextPart sets no new
                    // time, so on the next call the value steps past NextPart into default, which
                    // ends the sequence.
                    giveScorePart = (GiveScorePart)(((int)(giveScorePart))+1);                                        
                    switch (giveScorePart)
                    {                        
                        case GiveScorePart.ShowSigns:
                            scorePartTime = 500;
                            // Signs are only shown when a button was pressed; a podium that never
                            // pressed shows nothing in this and the next step.
                            if (pressed != numBUTTON.UNNOWN)
                            {
                                signCheck.Visible = false;
                                // Button A keeps the default fruitA tile.
                                TilePos_Tiles TilePos = TilePos_Tiles.fruitA;
                                switch (pressed)
                                {
                                    case numBUTTON.B: TilePos = TilePos_Tiles.fruitB; break;
                                    case numBUTTON.X: TilePos = TilePos_Tiles.fruitX; break;
                                    case numBUTTON.Y: TilePos = TilePos_Tiles.fruitY; break;
                                }                                                                                                
                                answerSignChoice.NewFrame(new Vector2((int)TilePos, 0));
                                showButtonChoice(true);
                            }
                            break;
                        case GiveScorePart.ShowIfCorrect:
                            scorePartTime = 500;
                            if (pressed != numBUTTON.UNNOWN)
                            {
                                signCheck.Visible = true;
                                signCheck.Correct(wasCorrect);
                            }
                            break;
                        case GiveScorePart.GetScore:
                            scorePartTime = 500;
                            // Points are only counted in when correct. addScore takes
                            // playingScore, so a wrong answer adds nothing but still runs the
                            // remaining steps.
                            if (wasCorrect)
                            {
                                cImage avatarImage = avatarChild.GetAsImage;
                                // The floating "+points" starts at the avatar's centre: half its
                                // size added to its position.
                                Vector2 effPos = avatarImage.Position + new Vector2(avatarImage.Size.X * 0.5f, avatarImage.Size.Y * 0.5f);
                                addScore = playingScore;                                                        
                                if (!challenge)
                                {
                                    Game1.Graphics.Text effect = new Game1.Graphics.Text();
                                    effect.InitMe(LoadedFont.Digital, effPos, functions.V2(0.4f), currentState, ObjCenter.CenterAll, "+"+ Convert.ToString(playingScore), Color.Green, ImageLayers.Lay1);
                                    moveScoreText(effect);
                                    Game1.Graphics.Text effect2 = new Game1.Graphics.Text();
                                    // A black copy offset by 0.01 with a paint layer 0.002 higher
                                    // is stacked with the green text.
                                    effect2.InitMe(LoadedFont.Digital, effPos + functions.V2(0.01f), functions.V2(0.4f), currentState, ObjCenter.CenterAll, "+" + Convert.ToString(playingScore), Color.Black, ImageLayers.Lay1);
                                    effect2.PaintLayer += 0.002f;
                                    moveScoreText(effect2);
                                }                                                             
                            }
                            break;
                        case GiveScorePart.Emotion:
                            scorePartTime = 1000;
                            if (wasCorrect)
                            {                                
                                emotionParticle.NewFrame(new Vector2((int)TilePos_Tiles.IconHappy, 0));
                                SetAvatarImg(1);
                            }else{                              
                                emotionParticle.NewFrame(new Vector2((int)TilePos_Tiles.IconSad, 0));
                                SetAvatarImg(2);
                            }


                            if (wasCorrect)
                            {
                                Sound.PlaySterioSound(LoadedSound.AnswerRight, 1f, BuzzPan);
                            }
                            else
                            {
                                Sound.PlaySterioSound(LoadedSound.AnswerWrong, 0.8f, BuzzPan);
                            }

                            // Restarts the emitter taken out of the list in the constructor, now
                            // showing the happy or sad icon chosen above.
                            emotionEmitter.ResetMe(4000);
                            break;
                        // Undoes the visuals of the earlier steps: hides the signs, swings the
                        // fruit sign away if it was shown, and returns the avatar to its neutral
                        // frame.
                        case GiveScorePart.StopEmotion:
                            scorePartTime = 100;
                            buttonSign.Visible = false;
                            signCheck.Visible = false;                            
                            if (answerSignVisible)
                            {
                                showButtonChoice(false);
                            }
                            SetAvatarImg(0);                            
                            break;
                        case GiveScorePart.NextPart:
                            // Clearing pressed here means a podium that finished scoring no longer
                            // counts as pressed. The lamp is only switched off by Reset.
                            pressed = numBUTTON.UNNOWN;
                            done = true;
                            break;
                        // Reached one call after NextPart, and also on any value outside the
                        // handled steps, which returns the podium to idle.
                        default:
                            giveScorePart = GiveScorePart.NoScorePart;
                            break;
                    }                    
                }
            }
        }


        /// <summary>
        /// Floats the text up by 1 unit over 2000 ms. Fading starts at 2500 ms and runs 1500 ms, so
        /// it ends at 4000 ms, the same time the ImageTerminator removes the text.
        /// </summary>
        private void moveScoreText(Text scoreText)
        {
            scoreText.InStaticCam = false;
            cImageMotion move = new cImageMotion();
            move.InitMotion(MotionType.MOVE, currentState, scoreText, new Vector2(0, -1), MotionRepeate.NO_REPEATE, 2000, true);
            cImageMotion transp = new cImageMotion();
            transp.InitMotion(MotionType.TRANSPARENSY, currentState, scoreText, new Vector2(-1, 0), MotionRepeate.NO_REPEATE, 1500, false);
            transp.startDelay(currentState, 2500);
            ImageTerminator term = new ImageTerminator(4000, scoreText, currentState);            
        }


        /// <summary>
        /// Scores a buzz round: correct only when Buzzing is exactly 1. The score argument is not
        /// read here, and the points come from playingScore set by buttonEvent.
        /// </summary>
        public void ReadySteadyScore(int score, int posIndex)
        {                     
            startScoring(posIndex);
            wasCorrect = (Buzzing == 1);

            statistics();
        }

        /// <summary>
        /// Scores a round judged by how close Buzzing came to the correct value, scaled by multiply
        /// and by Buzzing / firstPress. Any positive Buzzing counts as correct. This path does not
        /// call statistics, so no thumb or question index is updated.
        /// </summary>
        public void ShoppingScore(double correct, double firstPress, int posIndex, int multiply)
        {            
            startScoring(posIndex);
            wasCorrect = (Buzzing > 0);            
            if (wasCorrect)
            {
                // Example: Buzzing 5, correct 4, multiply 2, firstPress 2.5 gives 1/1 * 2 * 10 * 2
                // = 40, which rounds to 40, plus 20 makes 60. Convert.ToUInt16 rounds the double
                // to the nearest whole number. The distance to the true total is taken either
                // side, and a stop on it (or within a hair of it) gets the most a ushort holds,
                // 65535, plus 20.
                playingScore = Convert.ToUInt16(Math.Min(1 / Math.Abs(Buzzing - correct) * multiply * 10 * (Buzzing / firstPress), ushort.MaxValue))+20;                
            }            
        }

        /// <summary>
        /// Clears done and starts the sequence at Start. The first step waits 500 ms per position
        /// index, so podiums further along play their results one after another; index 0 moves on
        /// at the first Time_Update.
        /// </summary>
        private void startScoring(int posIndex)
        {
            done = false;
            giveScorePart = GiveScorePart.Start;
            scorePartTime = 500 * posIndex;            
        }

        /// <summary>
        /// Moves to the next question slot and, in challenge mode, reveals that slot's thumb with
        /// the result. Each call uses one of the 30 thumbs in order.
        /// </summary>
        private void statistics()
        {
            questionIx++;
            if (challenge)
            {
                thumbs[questionIx].Visible = true;
                thumbs[questionIx].Correct(wasCorrect);
            }

                
        }

        /// <summary>
        /// Scores a multiple-choice question from the index of the right answer (0..3) and counts a
        /// miss when the pressed button does not match.
        /// </summary>
        public void GiveScore(int rightAnswer, int posIndex)
        {             
            startScoring(posIndex);
            wasCorrect = CorrectButton(rightAnswer);

            if (!wasCorrect)
            {
                Misses++;
            }

            statistics();
                                    
        }

        /// <summary>
        /// Maps answer indices 0, 1, 2, 3 to buttons A, B, X, Y and compares with the first button
        /// pressed. For example, rightAnswer 2 is correct only if X was pressed first.
        /// </summary>
        public bool CorrectButton(int rightAnswer)
        {
            numBUTTON correct = numBUTTON.UNNOWN;
            switch (rightAnswer)
            {
                case 0 : correct = numBUTTON.A;break;
                case 1 : correct = numBUTTON.B;break;
                case 2 : correct = numBUTTON.X;break;
                case 3 : correct = numBUTTON.Y;break;
            }
            
            return (pressed == correct);
        }

        /// <summary>
        /// playingScore is taken from every call, while only the first press since Reset is kept
        /// and lights the lamp and plays the buzz sound.
        /// </summary>
        public void buttonEvent(numBUTTON button, int score)
        {            
            playingScore = score;
            if (pressed == numBUTTON.UNNOWN)
            {
                pressed = button;
                lamp.TilePos((int)TilePos_Quizz.LampOn);
                playBuzzSound();
            }
            
        }

        private void playBuzzSound()
        {            
            Sound.PlaySterioSound(buzzSound, 1, BuzzPan);
        }

        /// <summary>
        /// The buzz sound plays only on the first buzz after Reset (while Buzzing is 0); Buzzing
        /// always takes the latest value.
        /// </summary>
        public void buzzEvent(double buzzVal)
        {
            if (Buzzing == 0)
            {
                playBuzzSound();
            }
            Buzzing = buzzVal;
        }

        /// <summary>
        /// Prepares for a new question. It does not touch the scoring sequence, done, the score or
        /// the thumbs.
        /// </summary>
        public void Reset()
        {            
            pressed = numBUTTON.UNNOWN;
            lamp.TilePos((int)TilePos_Quizz.LampOff);
            Buzzing = 0;
        }

        public bool IsPressed()
        {
            return !(pressed == numBUTTON.UNNOWN);
            
        }
    }

}
