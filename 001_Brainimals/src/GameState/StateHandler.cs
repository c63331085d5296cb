/*
 * Extends the base state with game-wide data and overlays: the players' join, ready, name and
 * control data, a pause menu, modal dialog boxes and a queue of timed messages. Init_GameState
 * loads only the Tiles texture, creates one Player per slot and prepares the hidden pause and
 * dialog backgrounds. activeMessage decides how input is read: in the pause menu, stick and D-pad
 * moves change selectedPauseOption and A acts on it, while in a dialog the buttons answer it or
 * close it. ChangeState has to be kept current because the pause entries depend on the state type,
 * and OverridesControl reports when an overlay is open.
 */
using System;
using System.Collections.Generic;
using Brainimals.GamePlay;
using Brainimals.Graphics;
using Brainimals.Quiz;
using Brainimals.Timer;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;

namespace Brainimals.GameState
{
    class StateHandler : Abs
    {
        private enum DialogeButton { Yes, No, Ok, Cancel }
        private enum PauseChoise { Resume, ExitMain, ExitGame, BuyGame }
        /// <summary>
        /// Which overlay owns input: No_Message, PauseMeny or DialogeBox.
        /// </summary>
        private MessageType activeMessage = MessageType.No_Message;
        /// <summary>
        /// The last state type given to ChangeState; pauseChoises reads it.
        /// </summary>
        private Types currentStateType = Types.HeadMenu;

        public Vector2 Zoom;

        #region public variables
        public bool TrialMode = true;
        public bool EndGame = false;
        public bool WaitingForKeyPress = false;
        public bool[] PracticeChecks = new bool[(int)PracticeSelection.NUM];
        public int ActivePlayer = 0;
        public int Difficulty = 3;
        /// <summary>
        /// PauseGame toggles it and keeps both pause images in step with it.
        /// </summary>
        public bool Paused = false;
        #endregion

        #region private variables
        private DialogeType currentDialog = DialogeType.NoDialog;

        private Message currentMessage = null;
        /// <summary>
        /// Messages waiting to be shown; only currentMessage runs at a time.
        /// </summary>
        private List<Message> messageQue = new List<Message>();

        private Player[] players = new Player[PublicConstants.MAX_PLAYERS];

        #region cImages
        cImage pauseBack = new cImage();
        /// <summary>
        /// Built on each pause from pauseChoises and deleted on resume; null while not paused.
        /// </summary>
        List<Text> pauseTexts = null;
        cImage pauseArrow = new cImage();
        private int selectedPauseOption = 0;

        cImage diaBack = new cImage();
        /// <summary>
        /// Filled by dialog and emptied by endDialog; both lists are null until the first dialog
        /// opens.
        /// </summary>
        List<Text> diaText = null;
        List<cImage> diaButtons = null; 
        
        cImage messBack = new cImage();
        List<Text> messText = null;
        #endregion
        #endregion

        public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
        {
            //Init_GameState
            base.Init_GameState(Content, defaultView, graphics, this);

            DebugText = "";

            List<LoadedTexture> texList;
            texList = new List<LoadedTexture>();
            texList.Add(LoadedTexture.Tiles);
            LoadTextures(Content, texList);
           
            #region players
            // One Player per slot, each built from its own index.
            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
            {
                players[i] = new Brainimals.GamePlay.Player(i);
            }
            #endregion

            pauseBack.QuickInit(LoadedTexture.Tiles, Vector2.Zero, new Vector2(ScreenWidth, ScreenHeight), 30, new Vector2(3, 2), this, false, ImageLayers.Background, true);
            pauseBack.Visible = false;

            pauseArrow.QuickInit(LoadedTexture.Tiles, Vector2.Zero, new Vector2(24, 24), 16, Vector2.One, this, false, ImageLayers.Button, true);
            pauseArrow.Visible = false;

            diaBack.QuickInit(LoadedTexture.Tiles, Vector2.Zero, new Vector2(ScreenWidth * .8f, ScreenHeight * .5f), 30, new Vector2(3, 2), this, false, ImageLayers.Background, true);
            diaBack.Visible = false;
        }

        /// <summary>
        /// There is no bounds check, so an index outside 0 to MAX_PLAYERS - 1 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public Player Player(int ix)
        {
            return players[ix];
        }

        /// <summary>
        /// Returns the joined slot indices in ascending order, or an empty list if no one has
        /// joined.
        /// </summary>
        public List<int> joinedPlayers()
        {
            List<int> join = new List<int>();
            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
            {
                if (players[i].Joined)
                {
                    join.Add(i);
                }
            }
            return join;
        }

        public void joinControl(List<JoinControl> joinControllers)
        {
            // Controller i goes to player i, so the list must not be longer than MAX_PLAYERS.
            for (int i = 0; i < joinControllers.Count; i++)
            {
                players[i].JoinC(joinControllers[i]);
            }
        }

        public void avatarControl(List<AvaterControl> controllers)
        {
            for (int i = 0; i < controllers.Count; i++)
            {
                players[i].AvatarC(controllers[i]);
            }
        }

        public void AddControl(bool add, bool bigButton, int index)
        {
            players[index].Connected = add;
        }

        /// <summary>
        /// Removing a name restores the one-based default, so index 0 becomes "Player 1".
        /// </summary>
        public void AddName(bool add, string name, float sensitivity, int index)
        {
            if (add)
            {
                players[index].Name = name;
            }
            else
            {
                players[index].Name = "Player " + Convert.ToString(index + 1);
            }
        }

        public void JoinEvent(int index, bool join)
        {
            players[index].Joined = join;
        }

        /// <summary>
        /// Stores this player's flag, then checks every joined player; players who have not joined
        /// are ignored, so with nobody joined the result is true. For example, with players 0 and 1
        /// joined and 0 already ready, marking 1 ready returns true.
        /// </summary>
        public bool ReadyEvent(int index, bool ready)
        {
            bool allReady = true;
            players[index].Ready = ready;
            for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
            {
                if (players[i].Joined && !players[i].Ready)
                {
                    allReady = false;
                }
            }
            return allReady;
        }

        #region pauseOption
        /// <summary>
        /// Must be called on every state switch so that pauseChoises offers the right entries.
        /// </summary>
        public void ChangeState(Types newState)
        {
            currentStateType = newState;
        }

        /// <summary>
        /// Toggles pause. On opening, entry i is placed at (40, 40 + 40 i), so the third entry sits
        /// at y 120, and the arrow goes to the first entry. On closing, the texts are deleted and
        /// input goes back to having no overlay.
        /// </summary>
        public void PauseGame()
        {
            Paused = !Paused;
            pauseBack.Visible = Paused;
            pauseArrow.Visible = Paused;
            
            if (Paused)
            {
                activeMessage = MessageType.PauseMeny;
                selectedPauseOption = 0;

                pauseTexts = new List<Graphics.Text>();

                List<PauseChoise> choises = pauseChoises();

                for (int i = 0; i < choises.Count; i++)
                {
                    string text = "";

                    switch (choises[i])
                    {
                        case PauseChoise.Resume:
                            text = "Resume";
                            break;
                        case PauseChoise.ExitMain:
                            text = "Back to Classroom";
                            break;
                        case PauseChoise.ExitGame:
                            text = "Exit Game";
                            break;
		                case PauseChoise.BuyGame:
			                text = "Buy Game";
			                break;
                    }

                    Graphics.Text newText = new Graphics.Text();
                    newText.InitMe(LoadedFont.TestFontArial, new Vector2(40, 40 + i * 40), Vector2.One, this, Graphics.TextCenter.TopLeft, text, Color.Black, ImageLayers.MenuText);
                    pauseTexts.Add(newText);
                }
                setPauseArrow();
            }
            else
            {
                foreach (Graphics.Text item in pauseTexts)
                {
                    item.DeleteMe(this);
                }
                pauseTexts = null;
                activeMessage = MessageType.No_Message;
            }
        }

        /// <summary>
        /// Puts the arrow 20 pixels left of the selected entry, and does nothing while no menu
        /// exists.
        /// </summary>
        private void setPauseArrow()
        {
            if (pauseTexts != null)
            {
                pauseArrow.Position = pauseTexts[selectedPauseOption].Position + new Vector2(-20, 0);
            }
        }
        #endregion

        /// <summary>
        /// After the base update, the current message runs until its Time_Update returns false.
        /// Only then, on the next call, does the oldest queued message start, so messages show one
        /// at a time in the order they were added.
        /// </summary>
        public override void Time_Update(int DeltaTime_Ms)
        {
            base.Time_Update(DeltaTime_Ms);

            #region manage messages
            if (currentMessage != null)
            {
                if (!currentMessage.Time_Update(DeltaTime_Ms))
                {
                    currentMessage = null;
                }
            }
            else
            {
                if (messageQue.Count > 0)
                {
                    currentMessage = messageQue[0];
                    messageQue.Remove(messageQue[0]);
                }
            }
            #endregion
        }

        #region dialogs
        /// <summary>
        /// PauseGame and pauseChoiseEvent both build their lists here, so a selected index maps to
        /// the same entry as long as currentStateType and TrialMode stay unchanged. In trial mode
        /// BuyGame is appended last, which gives the lobby four entries.
        /// </summary>
        private List<PauseChoise> pauseChoises()
        {
            List<PauseChoise> choises = new List<PauseChoise>();
            // Any other state gets the quiz lobby's list, so the menu is never empty.
            switch (currentStateType)
            {
                case Types.HeadMenu:
                    choises = new List<PauseChoise> { PauseChoise.Resume, PauseChoise.ExitGame };
                    break;
                case Types.QuizzLobby:
                default:
                    choises = new List<PauseChoise> { PauseChoise.Resume, PauseChoise.ExitMain, PauseChoise.ExitGame };
                    break;
            }
            if (TrialMode)
            {
                choises.Add(PauseChoise.BuyGame);
            }
            return choises;
        }

        /// <summary>
        /// Looks up the selected entry by its index in a freshly built list.
        /// </summary>
        private void pauseChoiseEvent()
        {
            List<PauseChoise> pauseChoice = pauseChoises();
            switch (pauseChoice[selectedPauseOption])
            {
                case PauseChoise.Resume:
                    PauseGame();
                    break;
                case PauseChoise.ExitMain:
                    // Brainimals.Update hands this request on to the current state.
                    PauseGame();
                    mChangeGameState = Types.HeadMenu;
                    break;
                case PauseChoise.ExitGame:
                    // dialog closes the pause menu itself before opening the question.
                    dialog(DialogeType.ExitGame);
                    break;
            }
        }

        /// <summary>
        /// Must follow a dialog call, which creates the lists; it hides the box, deletes the box's
        /// texts and buttons, and hands input back.
        /// </summary>
        private void endDialog()
        {
            diaBack.Visible = false;
            foreach (Graphics.Text item in diaText)
            {
                item.DeleteMe(this);
            }
            foreach (cImage but in diaButtons)
            {
                but.DeleteMe(this);
            }
            diaText.Clear();
            diaButtons.Clear();
            activeMessage = MessageType.No_Message;
        }
        #endregion

        #region message
        /// <summary>
        /// Queues a message, which Time_Update starts once the messages before it have finished.
        /// </summary>
        public void Message(Brainimals.GamePlay.MessageType type, int underType)
        {
            Message newMess = new Message(type, underType, this);
            messageQue.Add(newMess);
        }

        /// <summary>
        /// Opens a modal box, closing any open pause menu first so the two never overlap. Layout
        /// starts 50 pixels inside the box's position, with one 50-pixel button per choice stacked
        /// below; for ExitGame, Yes sits 50 and No 100 pixels below the start, each with its label
        /// beside it.
        /// </summary>
        public void dialog(DialogeType type)
        {
            string text = "";
            List<DialogeButton> choises = new List<DialogeButton>();

            if (activeMessage == MessageType.PauseMeny)
            {
                PauseGame();
            }
            activeMessage = MessageType.DialogeBox;
            
            currentDialog = type;
            switch (type)
            {
                case DialogeType.ExitGame:
                    text = "Do you want to exit the game?";
                    choises = new List<DialogeButton> { DialogeButton.Yes, DialogeButton.No };
                    break;
                case DialogeType.Need2Players:
                    text = "At least two players are reqierd for the Quizz";
                    choises = new List<DialogeButton> { DialogeButton.Ok };
                    break;
            }

            diaBack.Visible = true;
            Vector2 startPos = diaBack.Position + new Vector2(50, 50);
            float distance = 50;

            diaText = new List<Graphics.Text>();
            diaButtons = new List<cImage>();

            Graphics.Text newText = new Graphics.Text();
            newText.InitMe(LoadedFont.TestFontArial, startPos, Vector2.One, this, Graphics.TextCenter.CenterHeight, text, Color.Black, ImageLayers.MenuText);
            diaText.Add(newText);

            for (int i = 0; i < choises.Count; i++)
            {
                // Yes and Ok use frame A (Ok keeps the "OK" default label); No switches to frame
                // B.
                int frame = (int)TilePos_Tiles.A;
                string message = "OK";
                switch (choises[i])
                {
                    case DialogeButton.Yes:
                        message = "Yes";
                        break;
                    case DialogeButton.No:
                        frame = (int)TilePos_Tiles.B;
                        message = "No";
                        break;
                }


                cImage newButton = new cImage();
                newButton.QuickInit(LoadedTexture.Tiles, startPos + new Vector2(0, distance * (i + 1)), new Vector2(distance, distance), frame, Vector2.One, this, true, ImageLayers.Button, true);
                diaButtons.Add(newButton);

                Graphics.Text buttonText = new Graphics.Text();
                buttonText.InitMe(LoadedFont.TestFontArial, newButton.Position + new Vector2(newButton.Width, 0), Vector2.One, this, Graphics.TextCenter.CenterHeight, message, Color.Black, ImageLayers.MenuText);
                diaText.Add(buttonText);
            }
        }
        #endregion

        #region controls
        /// <summary>
        /// Only presses are handled, and only while an overlay is open.
        /// </summary>
        public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
        {
            if (bPressed)
            {
                switch (activeMessage)
                {
                    case MessageType.PauseMeny:
                        switch (Button)
                        {
                            case numBUTTON.START:
                                PauseGame();
                                break;
                            case numBUTTON.A:
                                pauseChoiseEvent();
                                break;
                        }
                        break;
                    case MessageType.DialogeBox:
                        switch (currentDialog)
                        {
                            // A answers yes and sets EndGame, B closes the dialog, and other
                            // buttons do nothing.
                            case DialogeType.ExitGame:
                                if (Button == numBUTTON.A)
                                {
                                    EndGame = true;
                                }
                                else if (Button == numBUTTON.B)
                                {
                                    endDialog();
                                }
                                break;
                            // Any pressed button dismisses this notice.
                            case DialogeType.Need2Players:
                                endDialog();
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Only the pause menu reacts. The index goes through functions.SetBoundsRollover with a
        /// range of 0 to the entry count minus 1, then the arrow follows; a move of +1 selects the
        /// next entry, 40 pixels lower.
        /// </summary>
        private void moveEvent(int move)
        {
            if (activeMessage == MessageType.PauseMeny)
            {
                selectedPauseOption += move;
                selectedPauseOption = (int)functions.SetBoundsRollover(selectedPauseOption, 0, pauseTexts.Count - 1);
                setPauseArrow();
            }
        }

        public override void Pad_Event(Microsoft.Xna.Framework.Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            // Acts on the first press or on steppingTick[1], so steppingTick needs at least two
            // elements; only the sign of the vertical value is used.
            if (keyDownEvent || steppingTick[1])
            {
                moveEvent(functions.Sign(MoveValue.Y));
            }
        }

        public override void Dpad_Event(Microsoft.Xna.Framework.Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
        {
            // The vertical value is cast to int, so fractions are truncated toward zero.
            if (keyDownEvent || steppingTick[1])
            {
                moveEvent((int)MoveValue.Y);
            }
        }

        /// <summary>
        /// True while paused or while a dialog is open.
        /// </summary>
        public bool OverridesControl()
        {
            return (Paused || activeMessage == MessageType.DialogeBox);
        }
        #endregion
    }
}
