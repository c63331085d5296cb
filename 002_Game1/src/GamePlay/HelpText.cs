/*
 * Fills a Document with help and instruction pages for the current game screen and with high-score
 * lists. Each icon-and-text row is built with the same sequence: addTable, addCell with a width,
 * addImage or addText, then EndTable. NewState clears the document, writes a common header, adds
 * the section for the given state type and calls GenerateDocument. Instructions can build a
 * standalone page the same way, or with newdoc false only append to a document another caller
 * finishes. HighScore appends a score table from the state handler's save files and does not
 * generate the document.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game1.Graphics.Relation;
using Microsoft.Xna.Framework.Input;

namespace Game1.GamePlay
{
    class HelpText
    {

        /// <summary>
        /// Shared by the NewState header and the standalone instruction pages, so both show the
        /// same scroll hint.
        /// </summary>
        private const string SCROLL_TEXT = "Scroll down the document";

        public void NewState(ref Document helpDoc, Game1.GameState.Types stateType, bool challenge)
        {
            // The document is cleared first so each call rebuilds the page; GenerateDocument runs
            // only after all content has been added.
            helpDoc.Clear();
            helpDoc.addText("BELVIRIO Math Quiz",Align.CenterX, TextStyle.ImageText);
            helpDoc.addText("Game Manual", Align.CenterX, TextStyle.HeadBig);

            // The two header rows pair the left stick icon with the scroll hint and the Start icon
            // with the leave hint.
            helpDoc.addTable(1, Align.Left);
            helpDoc.addCell(0.1f, Align.Left);
            helpDoc.addImage(LoadedTexture.Tiles, 0.1f, (int)TilePos_Tiles.LS, Microsoft.Xna.Framework.Vector2.One, Align.Left);
            helpDoc.addCell(0.0f, Align.Left);
            helpDoc.addText(SCROLL_TEXT, Align.Left, TextStyle.Body);
            helpDoc.EndTable();

            helpDoc.addTable(1, Align.Left);
            helpDoc.addCell(0.1f, Align.Left);
            helpDoc.addImage(LoadedTexture.Tiles, 0.1f, (int)TilePos_Tiles.Start, Microsoft.Xna.Framework.Vector2.One, Align.Left);
            helpDoc.addCell(0.0f, Align.Left);
            helpDoc.addText("Leave the Help Menu", Align.Left, TextStyle.Body);
            helpDoc.EndTable();
            helpDoc.BR();

            // Practise, ChallengeResult and any state without a case get only the header rows.
            switch(stateType){

                case GameState.Types.HeadMenu:
                    helpDoc.addText("Main Menu Controls", Align.Left, TextStyle.HeadMed);
                    ControllerDesc(ref helpDoc);
                    helpDoc.BR();

                    // Controller types are 0 for gamepad, 1 for big button pad and 2 for keyboard,
                    // and each heading is followed by that device's control rows.
                    Controller(ref helpDoc, 0);
                    button(ref helpDoc, TilePos_Tiles.LS, "Move selection");
                    button(ref helpDoc, TilePos_Tiles.A, "Select Option");
                    helpDoc.BR();

                    Controller(ref helpDoc, 1);
                    // The big button pad row shows both the X and Y icons for moving the
                    // selection.
                    bigPadXY(ref helpDoc, "Move selection");
                    button(ref helpDoc, TilePos_Tiles.A, "Select Option");
                    helpDoc.BR();

                    Controller(ref helpDoc, 2);
                    helpDoc.addText("Use the arrows to move the selection", Align.Left, TextStyle.Body);
                    helpDoc.addText("Use space to select the option", Align.Left, TextStyle.Body);
                    helpDoc.BR();

                    helpDoc.addText("Options", Align.Left, TextStyle.HeadMed);
                    helpDoc.BR();
                    helpDoc.addText("The Quiz", Align.Left, TextStyle.HeadSmall);
                    helpDoc.addText("Compete in calculations with up to five friends. About 15 minutes of game play. (2-6players)", Align.Left, TextStyle.Body);
                    helpDoc.BR();
                    helpDoc.addText("Challenge", Align.Left, TextStyle.HeadSmall);
                    helpDoc.addText("This is a time challenge, answer a set of questions as fast as you can. (1player)", Align.Left, TextStyle.Body);
                    helpDoc.BR();
                    helpDoc.addText("Trophy Room", Align.Left, TextStyle.HeadSmall);
                    helpDoc.addText("Take a look at your highscores and see the game credits.", Align.Left, TextStyle.Body);
                    helpDoc.BR();

                    break;

                case GameState.Types.Challenge:

                    helpDoc.addText("The Challenge", Align.Left, TextStyle.HeadMed);
                    helpDoc.addText("Challenge yourself and see if you can beat the highscore. The score is determined by three things:", Align.Left, TextStyle.Body);
                    helpDoc.addText("1. You will battle against time, every second will lower your score.", Align.Left, TextStyle.Body);
                    // The penalty and bonus amounts come from PublicConstants, so this text
                    // follows any change to them.
                    helpDoc.addText("2. Be careful to not makes any wrong answers, every miss will get " + Convert.ToString(PublicConstants.CHALLENGE_MISS_DRAW) + "points drawn from your score.",Align.Left, TextStyle.Body);
                    helpDoc.addText("3. For each difficult level you will get " + Convert.ToString(PublicConstants.CHALLENGE_DIFF_BONUS) + "points in bonus.", Align.Left, TextStyle.Body);
                    helpDoc.BR();
                    helpDoc.BR();
                    break;

                case GameState.Types.QuizzLobby:
                    helpDoc.addText("1. Join Lobby", Align.Left, TextStyle.HeadMed);
                    helpDoc.addText("Every one who wants to join the game should press A before you go on to the next menu.", Align.Left, TextStyle.Body);
                    helpDoc.BR();
                    helpDoc.addText("2. Select Avatar", Align.Left, TextStyle.HeadMed);
                    helpDoc.addText("All player may choose one animal as a avatar.", Align.Left, TextStyle.Body);
                    helpDoc.BR();

                    Controller(ref helpDoc, 0);
                    button(ref helpDoc, TilePos_Tiles.LS, "Move selection");
                    button(ref helpDoc, TilePos_Tiles.A, "Select Avatar");
                    helpDoc.BR();

                    Controller(ref helpDoc, 1);
                    bigPadXY(ref helpDoc, "Move selection");
                    button(ref helpDoc, TilePos_Tiles.A, "Select Avatar");
                    helpDoc.BR();

                    Controller(ref helpDoc, 2);
                    helpDoc.addText("Use the arrows to move the selection", Align.Left, TextStyle.Body);
                    helpDoc.addText("Use the 'One' key to select the avatar", Align.Left, TextStyle.Body);
                    helpDoc.BR();

                    helpDoc.addText("3. Select Difficulty", Align.Left, TextStyle.HeadMed);
                    helpDoc.addText("Press left and right to change how difficult you want the game to be.", Align.Left, TextStyle.Body);
                    helpDoc.BR();
                    
                    break;

                case GameState.Types.ChickenRace:
                    // newdoc is false here, so Instructions appends to this document without
                    // clearing or generating it; the GenerateDocument call after the switch
                    // finishes the page.
                    Instructions(ref helpDoc, Game1.GameState.Quizz.Section.ChickenRace, false, challenge);
                    
                    break;

                case GameState.Types.Quizz:
                    helpDoc.addText("The Quiz Controls", Align.Left, TextStyle.HeadMed);
                    helpDoc.addText("The quiz is divided in to several game types. Read the instructions to understand how they work.", Align.Left, TextStyle.Body);
                    helpDoc.BR();

                    helpDoc.addTable(1.0f,Align.Left);
                    helpDoc.addCell(0.1f, Align.Left);
                    helpDoc.addImage(LoadedTexture.Tiles, 0.1f, (int)TilePos_Tiles.fruitA, Microsoft.Xna.Framework.Vector2.One, Align.Left);
                    helpDoc.addCell(0.1f, Align.Left);
                    helpDoc.addText("Options", Align.Left, TextStyle.HeadSmall);
                    helpDoc.EndTable();
                    helpDoc.addText("In some parts of the Quiz you will be able to select one of four or two options. On the Controller and the BigButtonPad you will select an option with the A,B,X or Y button (The arrow on the button icon show were you quickly will find the button on the Controller). The Keyboard and NumPad player will use the numbers 1 to 4 to answer the questions.", Align.Left, TextStyle.Body);
                    helpDoc.BR();
                    break;

                case GameState.Types.Practise:
                    
                    break;
                

                case GameState.Types.ChallengeResult:
                    break;


            }
            

            helpDoc.GenerateDocument();
            
        }

        /// <summary>
        /// Builds one row of four cells: the X icon, the word "and", the Y icon and the given text.
        /// </summary>
        private void bigPadXY(ref Document helpDoc, string text)
        {
            helpDoc.addTable(1, Align.Left);
            helpDoc.addCell(0.1f, Align.Left);
            helpDoc.addImage(LoadedTexture.Tiles, 0.1f, (int)TilePos_Tiles.X, Microsoft.Xna.Framework.Vector2.One, Align.Left);

            helpDoc.addCell(0.1f, Align.Left);
            helpDoc.addText("and", Align.Left, TextStyle.Body);

            helpDoc.addCell(0.1f, Align.Left);
            helpDoc.addImage(LoadedTexture.Tiles, 0.1f, (int)TilePos_Tiles.Y, Microsoft.Xna.Framework.Vector2.One, Align.Left);
            helpDoc.addCell(0.0f, Align.Left);
            helpDoc.addText(text, Align.Left, TextStyle.Body);
            helpDoc.EndTable();
        }

        /// <summary>
        /// Builds the common row: one tile icon in a 0.1-wide cell followed by the text.
        /// </summary>
        public void button(ref Document helpDoc, TilePos_Tiles tile, string text)
        {
            helpDoc.addTable(1, Align.Left);
            helpDoc.addCell(0.1f, Align.Left);
            helpDoc.addImage(LoadedTexture.Tiles, 0.1f, (int)tile, Microsoft.Xna.Framework.Vector2.One, Align.Left);
            helpDoc.addCell(0.0f, Align.Left);
            helpDoc.addText(text, Align.Left, TextStyle.Body);
            helpDoc.EndTable();
        }

        

        private void ControllerDesc(ref Document helpDoc)
        {
            helpDoc.addText("This game supports three different types of controllers (Gamepad, Big Button Pad and Keyboard). You will get the Big Button Pads by buying the game 'Scene It!'. You can plug in a keyboard that got a USB-cable into the XBOX360.", Align.Left, TextStyle.ImageText);
        }
        /// <summary>
        /// controlType 1 picks the big button pad, 2 the keyboard, and any other value keeps the
        /// gamepad defaults.
        /// </summary>
        private void Controller(ref Document helpDoc, int controlType)
        {
            TilePos_Tiles icon =  TilePos_Tiles.Controller;
            string label = "Gamepad";
            switch(controlType){
                case 1:
                    icon = TilePos_Tiles.BigButtonPad;
                    label = "Big Button Pad";
                    break;
                case 2:
                    icon = TilePos_Tiles.Keyboard;
                    label = "Keyboard";
                    break;
            }
            helpDoc.addTable(1, Align.Left);
            helpDoc.addCell(0.1f, Align.Left);
            helpDoc.addImage(LoadedTexture.Tiles, 0.1f, (int)icon, Microsoft.Xna.Framework.Vector2.One, Align.Left);
            helpDoc.addCell(0.0f, Align.Left);
            helpDoc.addText(label, Align.Left, TextStyle.HeadSmall);
            helpDoc.EndTable();
        }

        /// <summary>
        /// With newdoc true this builds a standalone page: it clears the document, adds scroll and
        /// close rows through instIntro, and calls GenerateDocument. With false it only appends,
        /// for callers such as NewState that generate the page later. challenge changes the text of
        /// the BasicQuizz and Warmup sections.
        /// </summary>
        public void Instructions(ref Document helpDoc, GameState.Quizz.Section section, bool newdoc, bool challenge)
        {
            if (newdoc)
            {
                helpDoc.Clear();
            }
            helpDoc.addText("Instructions for:", Align.Left, TextStyle.ImageText);

            switch (section){

                case GameState.Quizz.Section.BuzzTest:
                    // BuzzTest writes its headline directly instead of through instIntro, so it
                    // never gets the scroll and close rows.
                    helpDoc.addText("Buzz Test", Align.CenterX, TextStyle.HeadBig);
                    
                    helpDoc.addText("All players should now try out their buttons to start the real game! (ehm.. not really NOW, but after you closed the instructions)", Align.Left, TextStyle.Body);
         
                    break;

                case GameState.Quizz.Section.BasicQuizz:
                    
                    string exp = "You will see a question and four possible answers. ";
                    // In a challenge the basic quiz text tells the player to pick with a button;
                    // otherwise it says everyone gets time to answer.
                    if (challenge)
                    {
                        exp += "Select your answer with one of the representing buttons.";
                    }
                    else
                    {
                        exp += "Everybody will get a chance to answer before the time goes out, so take your time.";
                    }
                    instIntro(ref helpDoc, "Basic Quiz", exp, newdoc);
                    
                    break;

                case GameState.Quizz.Section.ButtonMash:
                    instIntro(ref helpDoc, "Button Mash", "You will see a question and four possible answers. There can only be one winner, so think fast!", newdoc);
                    break;

                case GameState.Quizz.Section.Jepardy:
                    instIntro(ref helpDoc, "Wich Question?", "You will see an answer, but what is the question? A bunch of questions will appear one after another, press the A button when you see the right one.", newdoc);
                    break;

                case GameState.Quizz.Section.ReadySteady:
                    instIntro(ref helpDoc, "Ready Steady...", "You will see a question. A bunch of answers will appear one after another, press the A button when you see the right one.", newdoc);
                    break;

                case GameState.Quizz.Section.TrueOrFalse:
                    instIntro(ref helpDoc, "True or False", "You will see a question and an answer, are they equal?", newdoc);
                    break;

                case GameState.Quizz.Section.Warmup:
                    string warmupText = "We will start off with some easy questions. You will see a question and four possible answers. ";
                    // The warm-up text only gets the shared-time sentence outside a challenge.
                    if (!challenge)
                    {
                        warmupText += "Everybody will get a chance to answer before the time goes out, so take your time.";
                    }
                    instIntro(ref helpDoc, "Warming up", warmupText, newdoc);
                    break;

                case GameState.Quizz.Section.Shopping:
                    instIntro(ref helpDoc, "Shopping", "You are supposed to go out and buy some stuff, but how much money do you need to bring with you? On the left side you will see the number of things you need to buy and their price tag. The goal is to bring as little money as possible to the store, but still have enough to buy everything. How late do you dare to press the the button?! Example: two carrots for the pice of 20 and three potatoes for 15, then calculate 2*20+3*15." , newdoc);
                    break;

                case GameState.Quizz.Section.ChickenRace:
                    instIntro(ref helpDoc, "Chicken Race", "This is the final race! Each player have a chicken of their choice. Depending on how much points you earned during the quiz so far, you will get different start positions. You will will be presented of true or false questions like: '1+1=3 ??', press the button when the question is correct, that will give your chicken a speed boost. If you press when it's a false question, the chicken will stop for a while. Good luck and happy racing!", newdoc);
                    break;
            }
            // Sections without a case still get the "Instructions for:" line and this break.
            helpDoc.BR();

            if (newdoc)
            {
                helpDoc.GenerateDocument();
            }
        }

        private void instIntro(ref Document helpDoc, string headline, string explain, bool _newdoc)
        {
            helpDoc.addText(headline, Align.CenterX, TextStyle.HeadBig);

            // The scroll and close rows appear only on a standalone page; when NewState embeds the
            // block, its header already has scroll and leave rows.
            if (_newdoc)
            {
                button(ref helpDoc,TilePos_Tiles.LS, SCROLL_TEXT);
                button(ref helpDoc, TilePos_Tiles.A, "Close Instructions");
            }
            
            helpDoc.BR();
            helpDoc.addText("How to play", Align.Left, TextStyle.HeadSmall);
            helpDoc.addText(explain, Align.Left, TextStyle.Body);
        }

        /// <summary>
        /// scorelist picks both the label (0 Practise, 1 Quizz, 2 Challenge, any other value keeps
        /// Practise) and the entry of handler.Files to read, so it has to be a valid index into
        /// that list.
        /// </summary>
        public void HighScore(ref Document text, int scorelist, GameState.StateHandler handler)
        {
            List<SaveLoad> files = handler.Files;
            string scoretype = "Practise";
            if (scorelist == 1)
            {
                scoretype = "Quizz";
            }
            else if (scorelist == 2)
            {
                scoretype = "Challenge";
            }

            SaveLoad scoreFile = files[scorelist];

            // A zero first score is treated as an empty list, which shows a placeholder message
            // instead of a table.
            if(scoreFile.data.Scores[0] == 0){
                text.addText("No " + scoretype + " score",Align.Left, TextStyle.HeadSmall);
                text.addText("(No one has yet played this part of the game and saved a score.)", Align.Left, TextStyle.ImageText);
                text.BR();
            }else{

                text.addText(scoretype + " high score", Align.Left, TextStyle.HeadSmall);

                // Shows at most ten entries and stops at the first zero score, so a list with
                // three saved scores prints three rows ranked 1. to 3.
                for (int i = 0; i < 10; i++)
                {
                    if (scoreFile.data.Scores[i] == 0) break;
                   
                    // Each row has a rank cell of width 0.1, a score cell of 0.4 and a name cell
                    // of 0.5.
                    text.addTable(1.0f, Align.Left);
                    text.addCell(0.1f, Align.Left);
                    text.addText(Convert.ToString(i+1) + ".", Align.Left, TextStyle.ImageText);
                    text.addCell(0.4f, Align.Left);
                    text.addText(Convert.ToString(scoreFile.data.Scores[i]), Align.Left, TextStyle.Body);
                    text.addCell(0.5f, Align.Left);
                    text.addText(scoreFile.data.Names[i], Align.Left, TextStyle.Body);

                    text.EndTable();
                }
                text.BR();
            }

            
            
        }
    }
}
