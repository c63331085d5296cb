/*
 * Shows a scrollable trophy room with each saved user's high score, an optional prompt to send the
 * challenge score, and then fixed credits and text. Init_GameState lays out the document, starts
 * looping music and puts a faint trophy image behind it. generateText rebuilds the whole document
 * from the handler's current data. If no score exists on entry, a one-second timer in Time_Update
 * checks again and rebuilds the text once scores appear. Input scrolls the document, pauses,
 * returns to the head menu, or sends the score.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;
using Game1.Graphics;
using Game1.Graphics.Relation;
using Game1.Timer;
using Game1.GamePlay;

namespace Game1.GameState {
    class Trophy: Abs {
        /// <summary>
        /// The scrolling document that generateText fills. It is drawn on Lay9, in front of the
        /// Backg2 background image.
        /// </summary>
        Document text = new Document();
        /// <summary>
        /// Timer used only when no score is loaded on entry, to wait for scores and rebuild the
        /// text.
        /// </summary>
        Basic checkLoad = new Basic();

        public override Types Type {
            get { return Types.Trophy; }
        }

        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink) {
            base.Init_GameState(Content, defaultView, graphics, handlerLink);
            DebugText = "Trophy room";
            LoadTextures(Content, new List<LoadedTexture>() {LoadedTexture.Tiles, LoadedTexture.WhiteBlock});
            ClrColor = Color.LightGreen;
            text.InitDoc(this, new Vector2(ScreenWidth * 0.15f, ScreenHeight * 0.1f), new Vector2(ScreenWidth * 0.7f, ScreenHeight * 0.8f), true, ImageLayers.Lay9);
            // Arms the one-second wait only when no score exists yet. Otherwise checkLoad stays
            // inactive and the text is built once.
            if(!handler.HaveAnyScore()) {
                checkLoad.Set(1000);
            }
            generateText();
            Sound.PlayMusic(LoadedSong.FarmJingle, 1f, true);
            cImage bg = new cImage();
            float size = ScreenHeight * 0.8f;
            // A square trophy tile, 80% of the screen height on each side, placed at the screen
            // centre and made mostly transparent so the text stays readable.
            bg.QuickInit(LoadedTexture.Tiles, new Vector2(ScreenWidth * 0.5f, ScreenHeight * 0.5f), new Vector2(size, size), (int)TilePos_Tiles.Trophy, new Vector2(2), this, true, ImageLayers.Backg2, true);
            bg.Transparensy = 0.3f;
        }

        public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick) {
            // Only the left stick scrolls, and only by its vertical component. The D-pad handler
            // below always scrolls.
            if (bLeftPad) {
                text.MoveScroller(MoveValue.Y);
            }
        }

        public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick) {
            text.MoveScroller(MoveValue.Y);
        }

        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx) {
            // All actions run on button release. BACK and B both return to the head menu.
            if (!bPressed) {
                switch (Button) {
                    case numBUTTON.START:
                        if (handler != null) {
                            handler.PauseGame();
                        }
                        break;
                    case numBUTTON.BACK:
                        ChangeGameState = Types.HeadMenu;
                        break;
                    case numBUTTON.B:
                        ChangeGameState = Types.HeadMenu;
                        break;
                    case numBUTTON.Y:
                        // The send option is offered only when a challenge score exists, matching
                        // the prompt shown in the text. Like START, it checks for a handler: while
                        // the Guide is showing, input goes to a Trophy that was never initialised.
                        if (handler != null && handler.HaveChallengeScore()) {
                            handler.BragToFriend();
                        }
                        break;                        
                }
            }
        }

        public override void Time_Update(int DeltaTime_Ms) {
            base.Time_Update(DeltaTime_Ms);
            // When the wait ends and scores now exist, the text is rebuilt to include them. If
            // there are still none, the timer is reset instead of rebuilding.
            if (checkLoad.Active) {
                if (checkLoad.TimeUpdate(DeltaTime_Ms)) {
                    if (handler.HaveAnyScore()) {
                        generateText();
                    }
                    else {
                        checkLoad.Reset();
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds from scratch: Clear first, so a second call after the wait does not append a
        /// copy. GenerateDocument must come last, after every block has been added.
        /// </summary>
        void generateText() {
            text.Clear();
            text.addText("Throphy Room", Align.CenterX, TextStyle.HeadBig);
            text.BR();
            HelpText helpText = new HelpText();
            // Starts at file index 1, so Files[0] never gets a score entry. Each remaining file
            // adds its own high-score block through HelpText.
            for (int ixUser = 1; ixUser < handler.Files.Count; ixUser++) {
                helpText.HighScore(ref text, ixUser, handler);
            }
            // The Y-button prompt is added only under the same condition Button_Event checks
            // before sending.
            if (handler.HaveChallengeScore()) {
               helpText.button(ref text, TilePos_Tiles.Y, "Send your high score to a friend"); 
            }
            text.BR();

            // credits
            text.addText("Credits", Align.Left, TextStyle.HeadMed);
            text.addText("Project Manager & Programmer", Align.Left, TextStyle.HeadSmall);
            text.addText("Robin Stone", Align.Left, TextStyle.Body);
            text.addText("GamerTag: RS_Gamer", Align.Left, TextStyle.ImageText);
            text.BR();
            text.addText("2D artist", Align.Left, TextStyle.HeadMed);
            text.addText("Kim 'Pixel' Larsen ", Align.Left, TextStyle.Body);
            text.addText("pixel@artist.example", Align.Left, TextStyle.ImageText);
            text.addText("pixel.artist.example", Align.Left, TextStyle.ImageText);
            text.BR();
            text.addText("Music & Sound Effects", Align.Left, TextStyle.HeadMed);
            text.addText("Sam Berg", Align.Left, TextStyle.Body);
            text.addText("sam.berg@music.example", Align.Left, TextStyle.ImageText);
            text.BR();
            text.addText("Additional Music", Align.Left, TextStyle.ImageText);
            text.addText("Chris", Align.Left, TextStyle.Body);
            text.BR();
            // Biography sections follow: a HeadMed heading, then one Body block for each
            // paragraph.
            text.addText("About Robin", Align.Left, TextStyle.HeadMed);
            text.addText("I began making games when I was a kid, there was a lot of cool games that I wanted to play but my parents wasn't willing to put money on them. In frustration I began to make boardgames that looked like the computer games.", Align.Left, TextStyle.Body);
            text.addText("When microsoft made it possible to release games on xbox, I saw a oppertunity I couldn't miss. Today I am working half time at a fast food restaurant to afford living my dream as a game developer. The goal is one day be able to live on game programming, and the biggest dream of all is to be able to make revelutionary changes in how games are played in the future. I know that 'Math Quizz' is far from revelutionary but I hope it will be a step in the right direction.", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("About Pixel", Align.Left, TextStyle.HeadMed);
            text.addText("I've been a game nutty since I was about 8 and discovered the NES. Guess it was becaus I thought 'Woow, this will make the way we play so much more realistic'. Not that it turned out that way. But it's allways been there nagging me in the back of my head. Create to entertain, creat to immerse. So that's why I'm currently studying game art, since I want to give people an oppertunity to get immersed in another world.", Align.Left, TextStyle.Body);
            text.addText("Math quiz was a new step for me, being the first game I've ever helped develope purely over the internet. It also got an artstyle I'm not very familiar with, which was a great experience for me. Expanding my creative ability by miles.", Align.Left, TextStyle.Body);
            text.addText("All in all this was a very liberating thing for me to work on. It was a game that was to be published and I was a part of it. I was actually living my dream, creating games for a public! So, if you want to make games, go out there and show us! The Xbox Indie Games has made it possible. Thanks for playing!", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("About Sam Berg", Align.Left, TextStyle.HeadMed);
            text.addText("My music is my life.", Align.Left, TextStyle.Body);
            text.addText("I love to work with my music in my studio.", Align.Left, TextStyle.Body);
            text.addText("I write everything between heaven and hell. Games, movies, rock and slow songs are the main ingrediens in my computer.", Align.Left, TextStyle.Body);
            text.addText("You are welcome to contact me with your opinions, comments or just to say 'hi'.", Align.Left, TextStyle.Body);
            text.addText("With all my love. Sam Berg, sam.berg@music.example", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("About Chris", Align.Left, TextStyle.HeadMed);
            text.addText("He wishes to remain anonymous...", Align.Left, TextStyle.Body);
            text.BR();
            // A ranked list closes the document: each entry is a HeadSmall title and a Body
            // description, separated by BR.
            text.addText("Top 7 best XNA indi games", Align.Left, TextStyle.HeadMed);
            text.addText("Listed favorites by Robin Stone", Align.Left, TextStyle.ImageText);
            text.BR();
            text.addText("1. Awesome Tank", Align.Left, TextStyle.HeadSmall);
            text.addText("The game reminds me alot about P*cm*n, but instead of being a wimp, you are a deadly tank. The game have well made coop both on one xbox and over Live. The game does't fit everyone, so be sure to test it out first.", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("2. Kuchibi", Align.Left, TextStyle.HeadSmall);
            text.addText("Do you like puzzle games were you have to use your brain? -then buy Kuchibi!", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("3. Nasty", Align.Left, TextStyle.HeadSmall);
            text.addText("This game is a must have for all retro fans, kill all enemies on one screen, then move on to the next one.", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("4. Ladybird galaxy", Align.Left, TextStyle.HeadSmall);
            text.addText("A cute simplyfied spacegame in Ast*riods style. I loved playing it with three other friends and few hours passed unnoticed.", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("5. Slingstar", Align.Left, TextStyle.HeadSmall);
            text.addText("Superfun coop with space ships that attack with slings attached to the craft. There is a great variation of cool enemies.", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("6. Snake360", Align.Left, TextStyle.HeadSmall);
            text.addText("How fun can snake be? Adding coop and multiplayer to it makes it a totally new and fun experience. Perfect party game when it doesn't need any introducing.", Align.Left, TextStyle.Body);
            text.BR();
            text.addText("7. Johnny Platform's Biscuit Romp", Align.Left, TextStyle.HeadSmall);
            text.addText("The game have very simplistic graphics, but the controls are amazing. It's like a classic platform game, but it have a little puzzle element.", Align.Left, TextStyle.Body);

            text.BR();
            // Lays out every block added since Clear, so the scroller sees the final content.
            text.GenerateDocument();
        }
    }
}
