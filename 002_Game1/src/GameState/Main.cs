/*
 * Builds and runs the head menu: a classroom scene scaled to the screen width, two title signs
 * shown until a player presses a button, a blackboard with five choices and a pulsing arrow,
 * wandering hens, a pop-up hen and two particle emitters. Init_GameState creates every image once,
 * passing this state to each. Time_Update then drives the pop-up hen cycle, the lock icons, the
 * hens and the change from sign removal to the menu. Button, pad and d-pad events move the arrow
 * through moveArrow and setArrowPos. selectOption only acts once removeSign has run and
 * belvirioSign has moved past the right edge, setting mainState to Main.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Game1.Graphics;

namespace Game1.GameState
{

	/// <summary>
	/// Head menu state, reported to the handler as Types.HeadMenu.
	/// </summary>
	class Main : Abs
	{
		/// <summary>
		/// The order of these values matters: each value indexes arrowPositions and sets its icon's
		/// x offset on the blackboard, and NUM (5) sizes that array and is the wrap bound in
		/// moveArrow.
		/// </summary>
		enum MainSelection
		{
			Practice = 0,
			Quizz,
			Challenge,
			Trophy,
			Exit,
			NUM
		}
		enum MainState
		{
			SwingSign,
			RemoveSign,
			Main,
			Practice,
			Quit
		}
		/// <summary>
		/// Time_Update steps through these modes in declaration order; incrementing past Wait
		/// reaches NUM, which restarts the cycle at Up.
		/// </summary>
		enum PopupHenMode
		{
			Up,
			Blink1,
			Open1,
			Blink2,
			Open2,
			Down,
			Wait,
			NUM
		}

		/// <summary>
		/// Calls the base initialisation first, then builds the whole scene in one pass; most
		/// positions come from scale (ScreenWidth / 1280) or from the background's position and
		/// size.
		/// </summary>
		public override void Init_GameState(Microsoft.Xna.Framework.Content.ContentManager Content, Microsoft.Xna.Framework.Graphics.Viewport defaultView, GraphicsDeviceManager graphics, StateHandler handlerLink)
		{
			base.Init_GameState(Content, defaultView, graphics, handlerLink);

			ClrColor = new Color(24,97,230);

			List<LoadedTexture> textures = new List<LoadedTexture>();
			textures.Add(LoadedTexture.ClassRoom);
			textures.Add(LoadedTexture.MainTiles);
			textures.Add(LoadedTexture.Tiles);
			textures.Add(LoadedTexture.Sign);
			textures.Add(LoadedTexture.WhiteBlock);
			LoadTextures(Content, textures);

			background = new cImage();
			background.TileType = numIMAGE_TILETYPE.Background;
			// Keeps the classroom at 4:3 across the full width and centres it vertically; at
			// 1280x1080 the height is 768 * 1.25 = 960, leaving 120, so the image sits at y = 60.
			float backHeight = 768 * (defaultView.Width / 1024f);
			float bottomSpace = defaultView.Height - backHeight;
			background.QuickInit(LoadedTexture.ClassRoom, new Vector2(0, bottomSpace/2), new Vector2(ScreenWidth, backHeight), 0, Vector2.One, this, false, ImageLayers.Lay9, true);
			background.SourcePos = new Rectangle(0, 0, 1280, 960);

			// Converts design coordinates laid out for a 1280-wide screen; at 1280 pixels wide the
			// scale is exactly 1.
			float scale = ScreenWidth / 1280f;

			// Two black boxes, 500 high, one ending at the background's top edge and one starting
			// at its bottom, fill the letterbox bands left by the centred background.
			for (int i = 0; i < 2; i++)
			{
				Vector2 pos = Vector2.Zero;
				switch (i)
				{
					case 0:
						pos.Y = background.Ypos - 500;
						break;
					case 1:
						pos.Y = background.Bottom;
						break;
				}
				cImage blackBand = new cImage();
				blackBand.InitWhiteBox(this, pos, new Vector2(ScreenWidth, 500), ImageLayers.Backg0);
				blackBand.ColorAndAlfa = Color.Black;
			}

			Sound.PlayMusic(LoadedSong.Mumble, 1, false);

			DebugText = Convert.ToString(ScreenWidth) + ", " + Convert.ToString(ScreenHeight);

			// The sign height keeps the 500x179 source aspect: it is the width (30% of the screen)
			// divided by 500 and multiplied by 179.
			belvirioSign.QuickInit(LoadedTexture.Sign, new Vector2(ScreenWidth * 0.5f, ScreenHeight * 0.2f), new Vector2(ScreenWidth * 0.3f, (ScreenWidth * 0.3f / 500f) * 179), 0, Vector2.One, this, true, ImageLayers.Top1, true);
			belvirioSign.SourcePos = new Rectangle(0, 0, 500, 179);
			// The centre is the middle of the source rectangle, so the tilt and the later spin
			// pivot around the sign's middle.
			belvirioSign.Center = new Vector2(250, 179 * 0.5f);
			belvirioSign.Rotation = 0.1f;

			mathquizzSign.QuickInit(LoadedTexture.Sign, new Vector2(ScreenWidth * 0.5f, ScreenHeight * 0.58f), new Vector2(ScreenWidth * 0.45f, (ScreenWidth * 0.45f / 500f) * 451), 0, Vector2.One, this, true, ImageLayers.Top2, true);
			mathquizzSign.SourcePos = new Rectangle(0, 179, 500, 451);
			mathquizzSign.Center = new Vector2(250, 451 * 0.5f);
			mathquizzSign.Rotation = -0.1f;

			pressStart.ChildInit(LoadedTexture.MainTiles, (int)TilePos_Main.PressStart, new Vector2(2, 1), this, true);

			Graphics.Relation.Parent signParent = new Graphics.Relation.Parent();
			signParent.InitParent(mathquizzSign);
			// Attached with PosSizeRotation, pressStart takes its place, size and rotation from
			// mathquizzSign, so it swings and spins with the sign.
			signParent.AddChild(pressStart, new Vector2(0.05f, 0.55f), new Vector2(0.35f, 0.3f), 0, -1, Graphics.Relation.ChildType.PosSizeRotation);

			// Starts fully transparent; its fade is the motion handed to a MotionTrigger with a
			// 2000 value rather than shown at once.
			pressStart.Transparensy = 0;
			Graphics.cImageMotion motionTransp = new Graphics.cImageMotion();
			motionTransp.InitMotion(Graphics.MotionType.TRANSPARENSY, this, pressStart, new Vector2(1, 0), Graphics.MotionRepeate.NO_REPEATE, 1000, false);
			Timer.MotionTrigger moTr = new Timer.MotionTrigger(this, 2000, motionTransp);

			// One grid unit is 120 design pixels; hatSpade is 3 by 4 units and bottom is 3 by half
			// a unit.
			float uni = 120 * scale;

			cImage hatSpade = new cImage();
			hatSpade.QuickInit(LoadedTexture.MainTiles, new Vector2(50 * scale, 250 * scale + background.Ypos), new Vector2(3 * uni, 4 * uni), 10, new Vector2(3, 4), this, false, ImageLayers.Lay7, true);

			Graphics.Relation.Parent hatParent = new Graphics.Relation.Parent();
			hatParent.InitParent(hatSpade);
			
			cImage toper = new cImage();
			toper.ChildInit(LoadedTexture.MainTiles, 33, new Vector2(1, 0.5f), this, false);
			hatParent.AddChild(toper, new Vector2(0.333f, 0.38f), new Vector2(0.33f, 0.125f), 0, -4, Graphics.Relation.ChildType.PosSizeRotation);
			// Shifts the child's source rectangle 64 pixels down after it is attached.
			toper.SourcePos.Y += 64;
			toper.Layer = ImageLayers.Lay5;

			float uni1 = 1 * uni;
			cImage bottom = new cImage();
			bottom.QuickInit(LoadedTexture.MainTiles, new Vector2(scale * 305, scale * 180) + hatSpade.Position, new Vector2(uni1 * 3, uni1 * 0.5f), 33, new Vector2(3, 0.5f), this, false, ImageLayers.Lay6, true);
			// The relative pivot sets where the back-and-forth rotation of bottom turns.
			bottom.CenterRelative = new Vector2(2.5f, 0.2f);
			bottom.Rotation = -0.3f;

			Graphics.cImageMotion motionRotBottom = new Graphics.cImageMotion();
			motionRotBottom.InitMotion(Graphics.MotionType.ROTATE, this, bottom, new Vector2(1, 0), Graphics.MotionRepeate.BACK_N_FORWARD, 600, true);

			// Each ratio is the height over the width of its source rectangle: 168 / 256 = 0.65625
			// and 161 / 322 = 0.5.
			float ratio1 = 0.65625f;
			float ratio2 = 0.5f;
			Rectangle table1 = new Rectangle(298, 163, 256, 168);
			Rectangle table2 = new Rectangle(298, 332, 322, 161);
			float table_vert = 0;
			float rowOffsetY = -20 + table_vert;
			// Three rows of three desks: each row further down is bigger and on a lower layer (190
			// on Lay6, 260 on Lay4, 350 on Lay2). With rowOffsetY of -20 the rows sit at design y
			// 630, 700 and 800.
			addTable(scale, ratio1, table1, 190, new Vector2(240, 650 + rowOffsetY), ImageLayers.Lay6);
			addTable(scale, ratio1, table1, 190, new Vector2(590, 650 + rowOffsetY), ImageLayers.Lay6);
			addTable(scale, ratio2, table2, 190, new Vector2(920, 650 + rowOffsetY), ImageLayers.Lay6);
			addTable(scale, ratio2, table2, 260, new Vector2(170, 720 + rowOffsetY), ImageLayers.Lay4);
			addTable(scale, ratio2, table2, 260, new Vector2(540, 720 + rowOffsetY), ImageLayers.Lay4);
			addTable(scale, ratio2, table2, 260, new Vector2(910, 720 + rowOffsetY), ImageLayers.Lay4);
			addTable(scale, ratio2, table2, 350, new Vector2(100, 820 + rowOffsetY), ImageLayers.Lay2);
			addTable(scale, ratio2, table2, 350, new Vector2(500, 820 + rowOffsetY), ImageLayers.Lay2);
			addTable(scale, ratio1, table1, 350, new Vector2(900, 820 + rowOffsetY), ImageLayers.Lay2);

			// The blackboard is 2 * BoxWidth wide and BoxWidth high, BoxWidth being 32% of the
			// background width. Its Y is replaced by 15% of the background height below the
			// background's top.
			float BoxWidth = background.Width * 0.32f;
			Vector2 blackBoardPos = new Vector2(0.2f, 0.13f);
			blackBoardPos.X *= background.Width;
			blackBoardPos.Y = 0.15f * background.Height + background.Ypos;
			GamePlay.blackBoard blackBoard = new GamePlay.blackBoard(this, blackBoardPos, new Vector2(BoxWidth * 2, BoxWidth));

			// Icon i sits 0.2 + 0.36 * i BoxWidths from the board's left edge. Its arrow spot is
			// 0.47 BoxWidth to the right, just past the icon's 0.45 width.
			arrowPositions = new Vector2[(int)MainSelection.NUM];
			for (int i = 0; i < (int)MainSelection.NUM; i++)
			{
				int frame = 0;
				bool showLock = true;
				switch (i)
				{
					// Quizz and Trophy get a lock icon, matching selectOption, which refuses those
					// two choices in trial mode. Practice, Challenge and Exit stay open.
					case (int)MainSelection.Practice: frame = 0; showLock = false; break;
					case (int)MainSelection.Quizz: frame = 2; break;
					case (int)MainSelection.Challenge: frame = 1; showLock = false; break;
					case (int)MainSelection.Trophy: frame = 3; break;
					case (int)MainSelection.Exit: frame = 9; showLock = false; break;
				}
				cImage image = new cImage();
				image.QuickInit(LoadedTexture.MainTiles, blackBoardPos + new Vector2(BoxWidth * 0.2f + BoxWidth * 0.36f * i, BoxWidth * 0.17f), new Vector2(BoxWidth * 0.45f, BoxWidth * 0.45f), frame, Vector2.One, this, false, ImageLayers.Lay3, true);
				arrowPositions[i] = image.Position + new Vector2(BoxWidth * 0.47f, BoxWidth * 0.02f);
				if (showLock)
				{
					cImage lockImage = new cImage();
					// Each lock is kept in locks so Time_Update can show or hide it.
					lockImage.QuickInit(LoadedTexture.Tiles, image.Position + new Vector2(20, 20), functions.V2(BoxWidth * 0.45f), (int)TilePos_Tiles.Lock, Vector2.One, this, false, ImageLayers.Lay2, true);
					locks.Add(lockImage);
				}
			}

			// Four passes of three hens give twelve hens in three rows, each row on its own layer.
			// Every hen gets the 100 to ScreenWidth-100 pair and shares RND.
			for (int i = 0; i < 4; i++)
			{
				hens.Add(new Character.Hen(
					this,
					scale * 150,
					scale * (690 + table_vert) + background.Ypos,
					ImageLayers.Lay9,
					i,
					new int[]{
						100,
						ScreenWidth-100
					},
					RND)
					);
				hens.Add(new Character.Hen(
					this,
					scale * 170,
					scale * (770 + table_vert) + background.Ypos,
					ImageLayers.Lay8,
					i,
					new int[]{
						100,
						ScreenWidth-100
					},
					RND)
					);
				hens.Add(new Character.Hen(
					this,
					scale * 190,
					scale * (890 + table_vert) + background.Ypos,
					ImageLayers.Lay6,
					i,
					new int[]{
						100,
						ScreenWidth-100
					},
					RND)
					);
			}

			cImage nest = new cImage();
			float nestSizeRaw = scale * 300;
			// The nest starts 16 pixels below the bottom of the screen, so the pop-up hen stays
			// hidden until its Up phase raises it.
			nest.QuickInit(LoadedTexture.MainTiles, new Vector2(0, ScreenHeight + 16),
				new Vector2(nestSizeRaw, nestSizeRaw), 36, new Vector2(2, 2), this, false, ImageLayers.Lay0, true);
			popUpHen = new Graphics.Relation.Parent();
			popUpHen.InitParent(nest);

			cImage hen = new cImage();
			hen.ChildInit(LoadedTexture.MainTiles, 43, Vector2.One, this, false);
			// The hen is child 0 of popUpHen; Time_Update fetches it by that index to swap its
			// frame.
			popUpHen.AddChild(hen, new Vector2(0, 0.24f), new Vector2(0.5f, 0.5f), 0, -1, Graphics.Relation.ChildType.PositionSize);

			// The text scale follows the background width; at 1280 wide it is 1.92.
			float size = background.Width * 0.0015f;
			describtion.InitMe(LoadedFont.Comic, new Vector2(background.Xpos + background.Width * 0.33f, background.Ypos + background.Height * 0.42f), new Vector2(size, size), this, ObjCenter.TopLeft, "Practice", Color.White, ImageLayers.Lay2);

			int emitterDist = (int)(8000 * scale);

			cParticle particleHen = new cParticle();
			particleHen.QuickInit(LoadedTexture.MainTiles, Vector2.Zero, functions.V2(80 * scale), 5, Vector2.One, this, false, ImageLayers.Backg0, true);

			Graphics.cParticleEmitter emitter = new Graphics.cParticleEmitter();
			Graphics.cParticleEmitter emitter2 = new Graphics.cParticleEmitter();

			// Both emitters share the one particleHen template and differ only in their start area
			// and size.
			emitter.Init_Emitter(particleHen, 2, this, new Vector2(ScreenWidth * 0.2f, 0), new Vector2(0, ScreenHeight * 0.25f), 0.1f, 0.3f, true, 0, new Vector2(-0.03f, 0), new Vector2(-0.05f, 0), false, Vector2.Zero, emitterDist, emitterDist, 0, Vector2.Zero, 0f, 1f, 0, ImageLayers.Background, ImageLayers.AvatarBack, false);
			emitter2.Init_Emitter(particleHen, 2, this, new Vector2(ScreenWidth, ScreenHeight * 0.2f), new Vector2(0, ScreenHeight * 0.1f), 0.1f, 0.3f, true, 0, new Vector2(-0.03f, 0), new Vector2(-0.05f, 0), false, Vector2.Zero, emitterDist, emitterDist, 0, Vector2.Zero, 0f, 1f, 0, ImageLayers.Background, ImageLayers.AvatarBack, false);

			// Zoom is background size over a 1024x768 design size, for example 1.25 at 1280x960.
			// It must be set here, before imagePos and imageSize are called below, because both
			// read it.
			handler.Zoom = new Vector2(background.Width / 1024f, background.Height / 768f);

			Vector2 practiceCheckPos = new Vector2(237, 110);
			practiceMenu.QuickInit(LoadedTexture.MainTiles, imagePos(practiceCheckPos), imageSize(new Vector2(640, 256)), 0, new Vector2(5, 2), this, false, ImageLayers.Lay4, true);
			practiceMenu.NewFrame(new Vector2(0, 2));
			practiceMenu.Visible = false;

			arrow.QuickInit(LoadedTexture.MainTiles, Vector2.Zero, imageSize(new Vector2(128, 128)), (int)TilePos_Main.Arrow, Vector2.One, this, true, ImageLayers.Lay3, true);
			Graphics.cImageMotion motionArrow = new Graphics.cImageMotion();
			motionArrow.InitMotion(Graphics.MotionType.SCALE, this, arrow, new Vector2(10, 10), Graphics.MotionRepeate.BACK_N_FORWARD, 400, true);

			// Needs arrow and arrowPositions to exist; it puts the arrow on the starting choice,
			// Quizz.
			setArrowPos(false);

			// Seven hidden check marks spaced 89 design units apart, starting at x 290.
			for (int i = 0; i < 7; i++)
			{
				cImage check = new cImage();
				Vector2 checkPos = new Vector2(290 + 89 * i, 270);
				check.QuickInit(LoadedTexture.MainTiles, imagePos(checkPos), imageSize(new Vector2(128, 128)), 6, Vector2.One, this, true, ImageLayers.Lay3, true);
				check.Visible = false;
				checks.Add(check);
			}

			for (int i = 0; i < PublicConstants.MAX_PLAYERS; i++)
			{
				handler.Player(i).Reset();
			}
		}

		/// <summary>
		/// Moves the arrow to the stored spot for mainSel and shows that choice's label. The label
		/// strings are separate from the enum, so a new choice needs a case here.
		/// </summary>
		private void setArrowPos(bool animate)
		{
			string name = "";
			switch (mainSel)
			{
				case MainSelection.Practice: name = "Practice"; break;
				case MainSelection.Quizz: name = "The Quiz (2-6p)"; break;
				case MainSelection.Challenge: name = "Challenge (1p)"; break;
				case MainSelection.Trophy: name = "Trophy Room"; break;
				case MainSelection.Exit: name = "Exit Game"; break;
			}
			arrow.Position = arrowPositions[(int)mainSel];
			describtion.TextString = name;
		}

		/// <summary>
		/// Maps a point in 1024x768 design space onto the screen. With Zoom 1.25 and the background
		/// at (0, 60), (237, 110) becomes (296.25, 197.5).
		/// </summary>
		Vector2 imagePos(Vector2 Pos)
		{
			return new Vector2(background.Xpos + Pos.X * handler.Zoom.X, background.Ypos + Pos.Y * handler.Zoom.Y);
		}

		Vector2 imageSize(Vector2 size)
		{
			return new Vector2(size.X * handler.Zoom.X, size.Y * handler.Zoom.Y);
		}

		public override void Cheat_Event(int code)
		{
		}

		/// <summary>
		/// Called with the elapsed milliseconds. It updates the lock icons, the pop-up hen and each
		/// hen, then checks whether sign removal has finished.
		/// </summary>
		public override void Time_Update(int DeltaTime_Ms)
		{
			base.Time_Update(DeltaTime_Ms);

			// Locks are shown exactly while the handler reports trial mode, so a change of mode
			// shows up on the next update.
			foreach (cImage image in locks)
				image.Visible = handler.TrialMode;

			// When the timer runs out, the mode advances and sets its own duration. Up gets 3000
			// ms and a new random X; Blink gets 50 ms on frame 44; Open gets 300 ms on frame 43;
			// Down gets 3000 ms; Wait gets 2000 to 7999 ms.
			popUpHenTimer -= DeltaTime_Ms;
			if (popUpHenTimer <= 0)
			{
				popUpHenMode++;
				if (popUpHenMode == PopupHenMode.NUM)
				{
					popUpHenMode = PopupHenMode.Up;
					// Next(ScreenWidth - width) returns 0 to ScreenWidth - width - 1, so the whole
					// pop-up fits on screen horizontally.
					popUpHen.Xpos = RND.Next(ScreenWidth - (int)popUpHen.Width);
					popUpHen.Ypos = ScreenHeight;
					popUpHenTimer = 3000;
				}
				else if (popUpHenMode == PopupHenMode.Blink1 || popUpHenMode == PopupHenMode.Blink2)
				{
					cImage image = (cImage)popUpHen.getChild(0);
					image.NewFrame(new Vector2(44, 0));
					popUpHenTimer = 50;
				}
				else if (popUpHenMode == PopupHenMode.Open1 || popUpHenMode == PopupHenMode.Open2)
				{
					cImage image = (cImage)popUpHen.getChild(0);
					image.NewFrame(new Vector2(43, 0));
					popUpHenTimer = 300;
				}
				else if (popUpHenMode == PopupHenMode.Down)
				{
					popUpHenTimer = 3000;
				}
				else if (popUpHenMode == PopupHenMode.Wait)
				{
					popUpHenTimer = 2000 + RND.Next(6000);
				}
			}
			else if (popUpHenMode == PopupHenMode.Down || popUpHenMode == PopupHenMode.Up)
			{
				float fac = 0.25f * DeltaTime_Ms;
				if (popUpHenMode == PopupHenMode.Up)
					fac = -fac;
				popUpHen.Ypos += fac;
				if (popUpHen.Ypos > ScreenHeight)
				{
					popUpHen.Ypos = ScreenHeight;
				}
				else if (popUpHen.Ypos < ScreenHeight - popUpHen.Height + 3)
				{
					popUpHen.Ypos = ScreenHeight - popUpHen.Height + 3;
				}
			}

			foreach (Character.Hen hen in hens)
				hen.timeUpdate(DeltaTime_Ms, RND);

			if (mainState == MainState.SwingSign)
			{

			}
			else if (mainState == MainState.RemoveSign)
			{
				if (belvirioSign.Xpos > ScreenWidth)
				{
					mainState = MainState.Main;
				}
			}
		}

		/// <summary>
		/// Records which controller started, plays a click, saves, and starts four 1500 ms motions.
		/// They send the two signs off in opposite directions while spinning them, and press-start
		/// is hidden.
		/// </summary>
		void removeSign(int ContolIx)
		{
			Sound.PlaySound(LoadedSound.Click);
			handler.ActivePlayer = ContolIx;
			mainState = MainState.RemoveSign;
			handler.SaveFile(false);

			Graphics.cImageMotion topMotion = new Graphics.cImageMotion();
			Graphics.cImageMotion bottomMotion = new Graphics.cImageMotion();
			Graphics.cImageMotion topMotionRotate = new Graphics.cImageMotion();
			Graphics.cImageMotion bottomMotionRotate = new Graphics.cImageMotion();

			topMotion.InitMotion(Graphics.MotionType.MOVE, this, mathquizzSign, new Vector2(-ScreenWidth, -20), Graphics.MotionRepeate.NO_REPEATE, 1500, true);
			bottomMotion.InitMotion(Graphics.MotionType.MOVE, this, belvirioSign, new Vector2(ScreenWidth, -20), Graphics.MotionRepeate.NO_REPEATE, 1500, true);
			topMotionRotate.InitMotion(Graphics.MotionType.ROTATE, this, mathquizzSign, new Vector2(-MathHelper.PiOver2 * 10.0f, 0), Graphics.MotionRepeate.NO_REPEATE, 1500, true);
			bottomMotionRotate.InitMotion(Graphics.MotionType.ROTATE, this, belvirioSign, new Vector2(+MathHelper.PiOver2 * 10.0f, 0), Graphics.MotionRepeate.NO_REPEATE, 1500, true);

			pressStart.Visible = false;
		}

		/// <summary>
		/// Acts only when a button is released (bPressed false). RT selects without updating
		/// ActivePlayer, unlike A and BigButton.
		/// </summary>
		public override void Button_Event(numBUTTON Button, bool bPressed, int ContolIx)
		{
			if (bPressed == false)
			{
				switch (Button)
				{
					case numBUTTON.START:
						if (mainState == MainState.SwingSign)
							removeSign(ContolIx);
						else
							handler.PauseGame();
						break;
					case numBUTTON.BACK:
						handler.ShowHelp();
						break;
					case numBUTTON.A:
						if (mainState == MainState.SwingSign)
						{
							removeSign(ContolIx);
						}
						else
						{
							handler.ActivePlayer = ContolIx;
							selectOption();
						}
						break;
					case numBUTTON.B:
						break;
					case numBUTTON.X:
						moveArrow(-1);
						break;
					case numBUTTON.Y:
						moveArrow(1);
						break;
					case numBUTTON.RB:
						break;
					case numBUTTON.RT:
						selectOption();
						break;

					case numBUTTON.BigButton:
						if (mainState == MainState.SwingSign)
							removeSign(ContolIx);
						else
						{
							handler.ActivePlayer = ContolIx;
							selectOption();
						}
						break;
				}
			}
		}

		/// <summary>
		/// Does nothing until mainState is Main. In trial mode Quizz and Trophy still play the
		/// click but leave ChangeGameState unset.
		/// </summary>
		private void selectOption()
		{
			if (mainState == MainState.Main)
			{
				// The sound is panned by the selection index across the range 0..NUM-1.
				Sound.PlaySterioSound(LoadedSound.Click, 1, Sound.PositionToPan((int)mainSel, 0, (int)MainSelection.NUM - 1));
				switch (mainSel)
				{
					case MainSelection.Practice:
						ChangeGameState = Types.Practise;
						break;
					case MainSelection.Challenge:
						ChangeGameState = Types.Challenge;
						break;
					case MainSelection.Quizz:
						if (!handler.TrialMode)
							ChangeGameState = Types.QuizzLobby;
						break;
					case MainSelection.Trophy:
						if (!handler.TrialMode)
							ChangeGameState = Types.Trophy;
						break;
					case MainSelection.Exit:
						handler.dialog(DialogeType.ExitGame);
						break;
				}
			}
		}

		/// <summary>
		/// Only the left pad counts, on the first press or when steppingTick[0] repeats while it is
		/// held; the arrow moves by the sign of X.
		/// </summary>
		public override void Pad_Event(Vector2 MoveValue, bool bLeftPad, int ContolIx, bool keyDownEvent, bool[] steppingTick)
		{
			if (bLeftPad)
			{
				if (keyDownEvent || steppingTick[0])
				{
					int dir = functions.Sign(MoveValue.X);
					moveArrow(dir);
				}
			}
		}

		/// <summary>
		/// pos and size are in 1280-wide design units, and pos is offset by the background's top.
		/// With scale 1, size 190 and ratio 0.65625 the desk is 190 by 124.6875.
		/// </summary>
		void addTable(float backgroundScale, float ratio, Rectangle source, float size, Vector2 pos, ImageLayers layer)
		{
			cImage table0 = new cImage();
			table0.TileType = Graphics.numIMAGE_TILETYPE.Background;
			float xsize = size * backgroundScale;
			table0.QuickInit(LoadedTexture.ClassRoom, pos * backgroundScale + new Vector2(0, background.Ypos), new Vector2(xsize, xsize * ratio), 0, Vector2.Zero, this, false, layer, true);
			table0.SourcePos = source;
		}

		public override void Dpad_Event(Microsoft.Xna.Framework.Vector2 MoveValue, int ContolIx, bool keyDownEvent, bool[] steppingTick)
		{
			if ((keyDownEvent || steppingTick[0]) && MoveValue.X != 0)
			{
				// Only a horizontal press moves the arrow; a negative X moves it left.
				int dir = MoveValue.X > 0 ? +1 : -1;
				moveArrow(dir);
			}
		}

		/// <summary>
		/// Works in every mainState, including while the signs are still showing. The swoop is
		/// panned by the selection before the move.
		/// </summary>
		void moveArrow(int dir)
		{
			Sound.PlaySterioSound(LoadedSound.Swoop, 0.7f, Sound.PositionToPan((int)mainSel, 0, (int)MainSelection.NUM - 1));
			// The selection wraps around, so moving right from Exit lands on Practice and moving left
			// from Practice lands on Exit.
			mainSel = (MainSelection)functions.SetBoundsRollover((float)mainSel + dir, 0, (float)(MainSelection.NUM - 1));
			setArrowPos(true);
		}

		public override Types Type
		{
			get { return Types.HeadMenu; }
		}

		/// <summary>
		/// Starts at SwingSign; removeSign moves it to RemoveSign, and Time_Update then moves it to
		/// Main.
		/// </summary>
		MainState mainState = MainState.SwingSign;
		MainSelection mainSel = MainSelection.Quizz;
		GamePlay.PracticeSelection practiceSel = GamePlay.PracticeSelection.Add;
		cImage background;
		cImage practiceMenu = new cImage();
		cImage arrow = new cImage();
		List<cImage> checks = new List<cImage>();
		Vector2 oldDpad = Vector2.Zero;
		Graphics.Relation.Parent popUpHen;
		Graphics.Text describtion = new Game1.Graphics.Text();
		Vector2[] arrowPositions;
		List<Character.Hen> hens = new List<Character.Hen>();
		/// <summary>
		/// Starting in Wait with 2000 ms means the first expiry wraps to Up, so the pop-up hen
		/// first rises after two seconds.
		/// </summary>
		PopupHenMode popUpHenMode = PopupHenMode.Wait;
		int popUpHenTimer = 2000;

		cImage belvirioSign = new Game1.Graphics.cImage();
		cImage mathquizzSign = new Game1.Graphics.cImage();
		cImage pressStart = new Game1.Graphics.cImage();

		/// <summary>
		/// Filled only for choices that can be locked; Time_Update sets their visibility.
		/// </summary>
		List<cImage> locks = new List<Game1.Graphics.cImage>();
	}
}
