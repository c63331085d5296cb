/*
 * Game state shown after a quiz ends. It draws the podium background with up to three players'
 * avatars, then darkens the screen and slides in the full ranked score list. Init_GameState loads
 * textures, builds the images, starts the winner music and arms a one-shot 2000 ms timer. Each
 * time that timer fires, Time_Update advances a small ShowState sequence: ShowCharacters, then
 * Darken, then ViewList. Darken fades a black cover and rearms the timer for 500 ms; ViewList
 * builds the list and doesn't rearm it. Releasing A or B at any point saves and returns to the
 * head menu.
 */
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Game1.Graphics;
using Game1.Quiz;

namespace Game1.GameState
{
    class QuizzResult : Abs
    {
        cImage bakg = new cImage();
        cImage cover = new cImage();

        private enum ShowState
        {
            ShowCharacters,
            Darken,
            ViewList,
            NUM,
        }

        private Timer.Basic showStateTime = new Timer.Basic();
        ShowState myState = ShowState.ShowCharacters;

        public override void Init_GameState(
            Microsoft.Xna.Framework.Content.ContentManager Content,
            Microsoft.Xna.Framework.Graphics.Viewport defaultView,
            Microsoft.Xna.Framework.GraphicsDeviceManager graphics,
            Game1.GameState.StateHandler handlerLink)
        {
            base.Init_GameState(
                Content,
                defaultView,
                graphics,
                handlerLink);

            DebugText = "Quiz Result";

            LoadTextures(Content,
                new List<LoadedTexture>()
                {
                    LoadedTexture.Tiles,
                    LoadedTexture.Quizz,
                    LoadedTexture.WhiteBlock,
                    LoadedTexture.PrisPall,
                });


            ClrColor = Color.Black;

            bakg.TileType = numIMAGE_TILETYPE.res640_480;
            bakg.QuickInit(
                LoadedTexture.PrisPall,
                Vector2.Zero,
                Vector2.One,
                0,
                Vector2.One,
                this,
                false,
                ImageLayers.Background,
                true);

            // Fills the screen width and keeps the source's aspect ratio: a 640 by 480 source at a
            // width of 1280 becomes 960 high.
            bakg.Size = new Vector2(
                ScreenWidth, 
                (float)ScreenWidth / bakg.SourcePos.Width * bakg.SourcePos.Height);

            showStateTime.Set(2000);

            // This runs before viewCharacters, so the podiums read there are the ones present
            // after this call.
            if (!handler.Challenge)
            {
                handler.QuizzEndResult();
            }

            viewCharacters();

            // A full-screen black box above the scene. It starts with Transparensy 0 and is
            // changed by the Darken step.
            cover.InitWhiteBox(this, Vector2.Zero, new Vector2(ScreenWidth, ScreenHeight), ImageLayers.Lay4);
            cover.ColorAndAlfa = Color.Black;
            cover.Transparensy = 0;

            Sound.PlayMusic(LoadedSong.Winner2, 1, false);
        }

        private void viewCharacters()
        {
            int qty = handler.podiums.Count;

            // Only the first three podiums get an avatar, with index 0 placed as the winner,
            // matching the numbering in showResultList.
            for (int i = 0; (i < qty) && (i < 3); i++)
            {
                int emotion = 0;
                Vector2 p = Vector2.Zero;

                switch (i)
                {
                    case 0: //vinder
                        emotion = 1;
                        // Both coordinates are fractions of ScreenWidth, so the layout scales with
                        // the width alone.
                        p.X = ScreenWidth * 0.45f;
                        p.Y = ScreenWidth * 0.179f;
                        break;
                    case 1: //anden plads
                        // emotion is passed to SetAvatarImg and depends on the player count, so the
                        // same place can show a different avatar pose.
                        if (qty == 2)
                        {
                            emotion = 2;
                        }
                        else if (qty == 3)
                        {
                            emotion = 0;
                        }
                        else
                            emotion = 1;

                        p.X = ScreenWidth * 0.30f;
                        p.Y = ScreenWidth * 0.33f;
                        break;
                    case 2: //tredie plads
                        // With three players the third place gets 2, with four it gets 0, and
                        // otherwise 1. This mirrors the second place, which gets 2 with two
                        // players.
                        if (qty == 3)
                        {
                            emotion = 2;
                        }
                        else if (qty == 4)
                        {
                            emotion = 0;
                        }
                        else
                            emotion = 1;

                        p.X = ScreenWidth * 0.61f;
                        p.Y = ScreenWidth * 0.418f;
                        break;
                }

                Vector2 offset = handler.podiums[i].SetAvatarImg(emotion);

                cImage avt = handler.podiums[i].AvatarImg();
                AddImageToRenderList(avt, true);
                // Avatar position is moved from podium space to screen, scaled to 20% of screen
                // width, then set at its place, lowered by offset.Y * 128.
                avt.Position -= handler.podiums[i].Position();
                avt.InStaticCam = true;

                avt.Size *= ScreenWidth * 0.2f;

                avt.Position += new Vector2(
                    p.X,
                    p.Y + (offset.Y * 128));
            }
        }

        private void showResultList()
        {
            // Rows start at 115% of screen width, past the right edge, and each moves left by
            // ScreenWidth over 1000 ms, ending at 15% of the width.
            Vector2 pos = new Vector2(
                ScreenWidth * 1.15f,
                ScreenHeight * 0.15f);

            // Rows are 10% of screen height apart. Unlike viewCharacters, this lists every podium.
            float drop = ScreenHeight * 0.1f;
            float textSize = ScreenHeight * 0.0009f;
            for (int i = 0; i < handler.podiums.Count; i++)
            {
                Podium podium = handler.podiums[i];

                // Each row reads like "1. 120p - " followed by the player's public name.
                Text txt = new Text();
                txt.InitMe(
                    LoadedFont.TestFontArial,
                    new Vector2(pos.X, pos.Y + i * drop),
                    functions.V2(textSize),
                    this,
                    ObjCenter.TopLeft,
                    (i + 1) + ". " + podium.PlayerScore + "p - " + handler.Player(podium.PlayerIx).PublicName(),
                    Color.White,
                    ImageLayers.Lay2);

                cImageMotion txtM = new cImageMotion();
                txtM.InitMotion(
                    MotionType.MOVE,
                    this,
                    txt,
                    new Vector2(-ScreenWidth, 0),
                    MotionRepeate.NO_REPEATE,
                    1000,
                    false);

                // Row i starts moving after i * 400 ms, so the rows slide in one after another.
                Timer.MotionTrigger t = new Timer.MotionTrigger(
                    this,
                    i * 400,
                    txtM);
            }
        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            // Acts on the release of A or B from any controller and in any ShowState, so the
            // animation can be skipped.
            if (
                (Button == numBUTTON.A ||
                Button == numBUTTON.B) &&
                !bPressed)
            {
                handler.SaveFile(true);
                ChangeGameState = Types.HeadMenu;
            }
        }


        public override void Time_Update(int DeltaTime_Ms)
        {
            base.Time_Update(DeltaTime_Ms);

            if (showStateTime.TimeUpdate(DeltaTime_Ms))
            {
                // Advances one step each time the one-shot timer fires: ShowCharacters to Darken
                // after 2000 ms, then Darken to ViewList 500 ms later.
                myState = (ShowState)((int)myState + 1);

                int nextTime = 0;

                switch (myState)
                {
                    case ShowState.Darken:
                        cImageMotion c = new cImageMotion();
                        c.InitMotion(
                            MotionType.TRANSPARENSY,
                            this,
                            cover,
                            new Vector2(0.8f, 0),
                            MotionRepeate.NO_REPEATE,
                            500,
                            true);
                        nextTime = 500;
                        break;
                    case ShowState.ViewList:
                        showResultList();
                        break;
                }

                // ViewList leaves nextTime at 0, so the timer stays stopped and the state never
                // moves on to NUM.
                if (nextTime > 0)
                {
                    showStateTime.Set(nextTime);
                }
            }
        }

        public override Types Type
        {
            get { return Types.QuizzResult; }
        }
    }
}
