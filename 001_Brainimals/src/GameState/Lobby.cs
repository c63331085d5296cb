/*
 * Runs the quiz lobby as a game state that takes players through three sections in order: joining
 * controllers, choosing avatars, then picking difficulty. Init_GameState builds the widgets and
 * hands the join and avatar controls to the shared handler, which holds each player's Joined,
 * Ready and Avatar values. Stick, D-pad and button events all lead into move, bigButtonEvent or
 * startGame, and each of these branches on lobbySection. startGame moves to the next section,
 * hides every widget group, and from the difficulty section sets mChangeGameState to Quizz.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Brainimals.Graphics;
using Brainimals.Graphics.TreeD;
using Brainimals.Quiz;

//This GameState is for showing ControllerAndPlayers that is Joind Together to play the game!



namespace Brainimals.GameState
{
	class Lobby : Abs
	{
		#region Variables

		//ChoosePlayer
		cImage_Parent titel = new cImage_Parent();
		/// <summary>
		/// One join control per controller index, so joinControllers[i] is the widget for
		/// controller i.
		/// </summary>
		JoinControl[] joinControllers = new JoinControl[PublicConstants.MAX_PLAYERS];

		List<cCameraObject> selectPlayerMenu = new List<cCameraObject>();

		List<AvatarIcon> avatarIcones = new List<AvatarIcon>();
		List<AvaterControl> avatarControls = new List<AvaterControl>();

		
		Difficult difficult;
		/// <summary>
		/// Starts at Join; the shown code moves it from Join to Character in startGame and from
		/// Character to Diff in Button_Event, and never back.
		/// </summary>
		LobbySection lobbySection = LobbySection.Join;

		

		enum LobbySection
		{
			Join,
			Character,
			Stage,
			Diff,

		}
		#endregion
		#region InitclassesRegion
		public override void Init_GameState(ContentManager Content, Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
		{
			base.Init_GameState(Content, defaultView, graphics, handlerLink);
			DebugText = "Lobby";
			List<LoadedTexture> textureList = new List<LoadedTexture>
			{
				LoadedTexture.Tiles,
				LoadedTexture.Lobby,
			};
			LoadTextures(Content, textureList);
			ClrColor = Color.LightBlue;

			//textures
			float fontHeigh = ScreenHeight * 0.08f;
			titel.Init_TextParent(new Vector2(ScreenWidth * 0.17f, ScreenHeight * 0.1f), new Vector2(fontHeigh, fontHeigh), this, false, ImageLayers.MenuText, true);

			//gameobjects
			Vector2 overKant= new Vector2(-ScreenWidth * 0.05f, ScreenHeight * 0.06f);
			float scale = ScreenWidth * 0.08f;
			Vector2 AvatarIconSize= new Vector2(scale, scale);
			float ControllerObjecteScale = ScreenHeight * 0.16f;
			Vector2 controlStartPos = new Vector2(ScreenWidth * 0.2f, ScreenHeight * 0.3f);
			Vector2 controlMove= new Vector2(ScreenWidth * 0.3f, ScreenHeight * 0.4f);
			List<JoinControl> newjoinControllers = new List<JoinControl>();
			// Lays out join controls in rows of three: x wraps to 0 after passing 2 and y
			// advances. For ix = 3 this gives x = 0, y = 1, so the position is (0.2 * width, 0.7 *
			// height).
			for (int y = 0, x = 0, ix = 0; ix < PublicConstants.MAX_PLAYERS; ix++)
			{
				Vector2 position = new Vector2(controlStartPos.X + x * controlMove.X, controlStartPos.Y + y * controlMove.Y);
				JoinControl ctrlOneControl = new JoinControl(this, ix, position, new Vector2(ControllerObjecteScale, ControllerObjecteScale));
				joinControllers[ix] = ctrlOneControl;
				newjoinControllers.Add(ctrlOneControl);
				x++;
				if (x > 2)
				{
					x = 0;
					y++;
				}
			}
			handler.joinControl(newjoinControllers);





			// Icon edge is 80% of the width split over half the avatar count, so six icons fill
			// one row; with 12 avatars on a 1280 wide screen each is about 170 pixels.
			float avatarIconScale = ScreenWidth * 0.8f / (PublicConstants.AVALABLE_AVATARS / 2);
			Vector2 newSize = new Vector2(avatarIconScale, avatarIconScale);
			Vector2 overkant = new Vector2(ScreenWidth*0.1f, ScreenHeight * 0.5f-avatarIconScale);
				// Shifting by a full screen width puts the icon grid past the right edge of the
				// screen.
				overkant.X += ScreenWidth;
			// Builds a fixed 2 by 6 grid with ix running 0 to 11 row by row, so icon ix sits at
			// row ix / 6, column ix % 6.
			for (int ix = 0, x = 0, y = 0; y < 2; y++)
			{
				for (x = 0; x < 6; x++)
				{
					AvatarIcon icon= new AvatarIcon(this, ix, new Vector2(overkant.X + newSize.X * x, overkant.Y + newSize.Y * y), newSize);
					avatarIcones.Add(icon);
					ix++;
				}
			}

			Random rand = new Random();
			float aSize = overkant.Y*0.8f;
			Vector2 startAvatarCont = new Vector2(overkant.X, ScreenHeight * 0.1f);
			Vector2 acSize= new Vector2(aSize, aSize);
			Vector2 avatarControlMove= new Vector2((ScreenWidth * 0.8f- acSize.X)/2, ScreenHeight*0.9f-acSize.Y);
			// Creates six avatar controls in 2 rows of 3, with ix matching the controller index,
			// because Button_Event indexes avatarControls directly by ContolIx; each starts on a
			// random avatar from 0 to 11, as Random.Next excludes its upper bound.
			for (int ix = 0, x = 0, y = 0; y < 2; y++)
			{
				for (x = 0; x < 3; x++)
				{
					AvaterControl avcont = new AvaterControl(rand.Next(PublicConstants.AVALABLE_AVATARS), new Vector2(startAvatarCont.X + avatarControlMove.X * x, startAvatarCont.Y + avatarControlMove.Y * y), acSize,ix,this, avatarIcones[0]);
					avatarControls.Add(avcont);

					ix++;
				}
			}
			handler.avatarControl(avatarControls);

			difficult = new Difficult(this, ScreenWidth, (int)(ScreenHeight * 0.5f), handler);

		}

		#endregion
		public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
		{
			if (bLeftPad)
			{
				if (keyDownEvent)
				{
					// On the first press the stick direction is reduced through Sign
					// before moving; while held, steppingTick gates repeats per axis.
					move(new Vector2(functions.Sign(MoveValue.X), functions.Sign(MoveValue.Y)), ContolIx);
				}
				else
				{
					if (steppingTick[0])
					{
						move(new Vector2(functions.Sign(MoveValue.X), 0), ContolIx);
					}
					if (steppingTick[1])
					{
						move(new Vector2(0, functions.Sign(MoveValue.Y)), ContolIx);
					}
				}
			}
		}

		public override void Dpad_Event(Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
		{
			// Unlike Pad_Event, the D-pad value is passed on without Sign.
			if (keyDownEvent)
			{
				move(MoveValue, ContolIx);
			}
			else
			{
				if (steppingTick[0])
				{
					move(new Vector2(MoveValue.X,0), ContolIx);
				}
				if (steppingTick[1])
				{
					move(new Vector2(0, MoveValue.Y), ContolIx);
				}
			}
		}

		public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
		{
			// Releases are ignored; every action happens on press.
			if (bPressed)
			{
				switch (Button)
				{
					case numBUTTON.START: 
						handler.PauseGame();
					break;
					
					case numBUTTON.A: 
						switch(lobbySection)
						{
							case LobbySection.Join:
								handler.JoinEvent(ContolIx,true);
								break;
							case LobbySection.Character:
							// Ready is taken only from joined players; the handler's ReadyEvent
							// result decides when the lobby proceeds.
							if (handler.Player(ContolIx).Joined)
							{
								avatarControls[ContolIx].ReadyEvent(true);

								if (handler.ReadyEvent(ContolIx, true))
								{
									// startGame runs while lobbySection is still Character, so it
									// takes the branch that shows the difficulty panel and hides
									// widgets; switching to Diff first would instead try to start
									// the quiz.
									startGame(ContolIx);
									lobbySection= LobbySection.Diff;
								}
							}
							break;

						}
						break;
					case numBUTTON.B: 
						switch(lobbySection)
						{
							case LobbySection.Join:
								handler.JoinEvent(ContolIx,false);
								break;
							case LobbySection.Character:
								// Unlike A, clearing ready is not limited to joined players.
								avatarControls[ContolIx].ReadyEvent(false);

								handler.ReadyEvent(ContolIx, false);
								break;
						}
						break;
					case numBUTTON.X:
						// The numpad controller gets no horizontal step from X and Y.
						if(ContolIx!=PublicConstants.PLAYER_NUMPAD)
						move(new Vector2(-1,0), ContolIx);
						break;
					case numBUTTON.Y: 
						if (ContolIx != PublicConstants.PLAYER_NUMPAD)
						move(new Vector2(1, 0), ContolIx);
						break;
					case numBUTTON.BigButton: 
						bigButtonEvent(ContolIx);
						break;
					case numBUTTON.RT: 
						bigButtonEvent(ContolIx);
						break;
					case numBUTTON.RB: 
						bigButtonEvent(ContolIx);
						break;
					case numBUTTON.LT: 
						bigButtonEvent(ContolIx);
						break;
					case numBUTTON.LB: 
						bigButtonEvent(ContolIx);
						break;
				}
			}
		}
		#region A functions

		void bigButtonEvent(int ContolIx)
		{
			// Advances only from Join or Diff; the Character section advances through A and
			// ReadyEvent instead.
			if (lobbySection == LobbySection.Join || lobbySection== LobbySection.Diff)
				startGame(ContolIx);
		}

		void move(Vector2 dir, int playerIx)
		{
			switch (lobbySection)
			{
				case LobbySection.Character: 
					if (handler.Player(playerIx).Joined)
					{
						// Horizontal moves step one avatar and vertical moves step half
						// AVALABLE_AVATARS, one row of the icon grid. Example: avatar 3 moved down
						// gives 3 + 6 = 9, which then goes through SetBoundsRollover with bounds 0
						// and 11.
						handler.Player(playerIx).Avatar += (int)(dir.X + dir.Y * PublicConstants.AVALABLE_AVATARS/2);
						handler.Player(playerIx).Avatar=(int)functions.SetBoundsRollover(handler.Player(playerIx).Avatar, 0, PublicConstants.AVALABLE_AVATARS - 1);
					}
					break;
				case LobbySection.Diff:
					// Difficulty changes only by the X direction, and only for players who are
					// both joined and ready.
					if (handler.Player(playerIx).Joined && handler.Player(playerIx).Ready)
					{
						difficult.ChangeDifficult((int)dir.X,handler);
					}
					break;
			}
		}

		void startGame(int ContolIx)
		{
			bool bNextGameState = false;
			List<int> joinedPlayers = handler.joinedPlayers();
			int offscreenX = ScreenWidth;
			switch (lobbySection)
			{
				case LobbySection.Join: 
					// Only the count is used, so at least two joined players are needed to leave
					// Join.
					if (joinedPlayers.Count>1)
					{
						bNextGameState = true;
						lobbySection = LobbySection.Character;
					}
					else
					{
						handler.dialog(DialogeType.Need2Players);
					}

					break;
				case LobbySection.Character: 
					bNextGameState = true;
					difficult.Show(true,ScreenWidth,600,this);
					break;
				case LobbySection.Diff:
					// Only a ready player's press sets the change to the Quizz state.
					if (handler.Player(ContolIx).Ready)
					{
						mChangeGameState = Types.Quizz;
					}
					break;
			}
			// Every section advance hides all three widget groups with the same arguments, passing
			// the screen width as offscreenX.
			if (bNextGameState)

			{
				foreach (JoinControl controller in joinControllers)
				{
					controller.Hide(this,600,offscreenX,true);
				}
				foreach(AvaterControl ctrl in avatarControls)
				{
					ctrl.Hide(this, 600, offscreenX, true);
				}
				foreach (AvatarIcon icon in avatarIcones)
				{
					icon.Hide(this, 600, offscreenX, true);
				}
			}
			
		}

		#endregion

	}
}
