/*
 * Builds one level scene, numbered 1 to 5, when the engine loads it. Builder captures the number
 * in a closure, so registering a level does not build it. Build makes the camera and the
 * _GameManager object, which carries GameManager, GameGUI, GeneralGUI, InApps and ResultsManager.
 * It adds the shared GUI and store, then fills GameManager with audio, symbols, paylines, prefabs,
 * reels, the card gamble and the level's minigame. GameGui then lays out the HUD bars and the
 * windows under the _GameGUI root. Objects passed to Prefab become templates through
 * Engine.MarkAsset; the rest stay in the scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static PlayerHost.Build;

namespace PlayerHost
{
	/// Scenes "Level1" .. "Level5": five reels of three rows, the paylines, the GUI, and the level's minigame prefab.
	static class LevelScene
	{
		/// <summary>
		/// Indexed by level number minus one, so Level1 gets Chest and Level5 gets TakeItOrLeaveIt.
		/// A number outside 1 to 5 throws an IndexOutOfRangeException when Build reads this array.
		/// </summary>
		static readonly MinigameType[] minigames = { MinigameType.Chest, MinigameType.Wheel, MinigameType.MatchTwo, MinigameType.FreeSpinMultiplier, MinigameType.TakeItOrLeaveIt };

		// Symbols: sprite, category, (count, multiplier) pairs from the longest run down; the scatter's pairs give free spins.
		static readonly (string sprite, SlotCategory category, int copies, float[] pays)[] symbols =
		{
			("anchor", SlotCategory.Normal, 3, new float[] { 5, 30, 4, 10, 3, 3 }),
			("compass", SlotCategory.Normal, 3, new float[] { 5, 50, 4, 20, 3, 5 }),
			("parrot", SlotCategory.Normal, 2, new float[] { 5, 100, 4, 40, 3, 10 }),
			("rum", SlotCategory.Normal, 2, new float[] { 5, 150, 4, 60, 3, 15 }),
			("ship", SlotCategory.Normal, 1, new float[] { 5, 250, 4, 80, 3, 20 }),
			("chest", SlotCategory.Normal, 1, new float[] { 5, 500, 4, 120, 3, 30 }),
			("wild", SlotCategory.Wild, 1, new float[] { 5, 1000, 4, 200, 3, 50 }),
			("bonus", SlotCategory.Bonus, 1, new float[] { 5, 0, 4, 0, 3, 0 }),
			("scatter", SlotCategory.Scatter, 1, new float[] { 5, 20, 4, 15, 3, 10 }),
		};

		/// <summary>
		/// Each payline gives one row index, 0 to 2, per reel across the five reels. The fourth
		/// line steps from row 0 to row 2 at the centre reel and back; the fifth is its mirror.
		/// </summary>
		static readonly int[][] lines = { new[] { 1, 1, 1, 1, 1 }, new[] { 0, 0, 0, 0, 0 }, new[] { 2, 2, 2, 2, 2 }, new[] { 0, 1, 2, 1, 0 }, new[] { 2, 1, 0, 1, 2 } };

		/// <summary>
		/// Splits the flat array into (count, multiplier) pairs. Anchor's {5, 30, 4, 10, 3, 3}
		/// becomes (5,30), (4,10), (3,3). An odd-length array loses its last element to the integer
		/// division.
		/// </summary>
		static List<Vector2> Pays(float[] p) => Enumerable.Range(0, p.Length / 2).Select(i => new Vector2(p[2 * i], p[2 * i + 1])).ToList();

		/// <summary>
		/// The returned Action runs Build only when invoked, with number fixed at the value passed
		/// here.
		/// </summary>
		public static Action Builder(int number) => () => Build(number);

		static void Build(int number)
		{
			SharedScene.MainCamera();
			Add<Camera>(Obj("RewardsCamera"));
			var root = Obj("_GameGUI").transform;
			var main = Obj("_GameManager");
			var gm = Add<GameManager>(main);
			var gameGUI = Add<GameGUI>(main);
			var gui = Add<GeneralGUI>(main);
			var inApps = Add<InApps>(main);
			Add<ResultsManager>(main, r => r.wish = new Wish());
			// Gui must run before Store, because Store parents its menus under gui.inAppsMenu,
			// which Gui creates.
			SharedScene.Gui(main, gui);
			SharedScene.Store(main, gui, inApps);

			// reelAmount sets how many reels the loop below creates; linesAmount matches the three
			// rows that the paylines index.
			gm.reelAmount = 5;
			gm.linesAmount = 3;
			gm.player = new Player();
			gm.minigameType = minigames[number - 1];
			// The level's Name is the same string as the scene name that Scenes registers for this
			// number.
			gm.level = new Level { Name = "Level" + number, minigameType = gm.minigameType, freeSpinsAward = 3, freeSpinsMultiplier = 1 };
			gm.graphics = new GraphicsConfig { slotDimensions = new Vector2(120, 100), globalSize = 1, margins = new Vector2(10, 10) };
			gm.audioConfig = new AudioConfig
			{
				backgroundMusic = Clip("level_music"), spinButtonSFX = Clip("spin_button"), slotStoppedSFX = Clip("slot_stopped"), winSFX = Clip("win"),
				expectationSFX = Clip("expectation"), bigWinSFX = Clip("big_win"), megaWinSFX = Clip("mega_win"), epicWinSFX = Clip("epic_win"),
				bonusWinSFX = Clip("bonus_win"), freeSpinSFX = Clip("free_spins_music"), scatterWinSFX = Clip("scatter_win"), bonusSlotSFX = Clip("bonus_slot"),
				scatterSlotSFX = Clip("scatter_slot"), wildSlotSFX = Clip("wild_slot"), levelUpSFX = Clip("level_up"), positiveMessageSFX = Clip("positive_message"),
			};
			// slotId is the symbol's position in symbols: anchor is 0 and scatter is 8. Pays turns
			// each flat array into the multiplier list.
			gm.slotsConfig = symbols.Select((s, id) => new Slot { sprite = s.sprite, slotCategory = s.category, slotId = id, multipliers = Pays(s.pays) }).ToList();
			gm.paylines = lines.Select(l => new Payline { positions = l.ToList() }).ToList();
			gm.prefabs = Prefabs();
			gm.particles = new Particles { bonusSlot = Prefab(Obj("BonusSlotParticle")), scatterSlot = Prefab(Obj("ScatterSlotParticle")) };
			gm.lineMaterial = new Material { name = "LineMaterial" };
			// Builds a new minigame prefab that matches the minigameType chosen above.
			gm.minigame = Minigames.For(gm.minigameType);

			gm.reelsParent = Obj("Reels", null, -240, 100).transform;
			Add<ReelParentGizmo>(gm.reelsParent.gameObject, g => g.gameManager = gm);
			// One glow object is made and marked as a prefab, and every reel points to it as
			// gridGlowPrefab.
			var glow = Sliced("GridGlow", null);
			Prefab(glow.gameObject);
			for (int r = 0; r < gm.reelAmount; r++)
			{
				var reel = Add<Reel>(Obj("Reel" + (r + 1), gm.reelsParent));
				reel.gridGlowPrefab = glow.gameObject;
				// Each reel's strip repeats each sprite by its copies count, in symbols order:
				// 3+3+2+2+1+1+1+1+1 gives 15 entries. These Slots carry only a sprite name. Each
				// reel gets its own list with the same content.
				reel.slots = symbols.SelectMany(s => Enumerable.Repeat(s.sprite, s.copies)).Select(sprite => new Slot { sprite = sprite }).ToList();
				gm.reels.Add(reel);
			}
			// Alpha 0, so the overlay exists under the reels but starts invisible.
			gm.reelBlackScreen = Sliced("ReelBlackScreen", gm.reelsParent, 0).transform;

			var popup = Add<CharacterPopup>(Obj("CharacterPopup"));
			popup.randomLines = new List<string> { "Keep spinning, partner!", "Luck is a lady on the high seas." };
			popup.epicLines = new List<string> { "What a haul! Epic!" };
			popup.nearCaptureLines = new List<string> { "The outlaw is near. One more level!" };
			gm.characterPopup = popup;

			var gambler = Obj("CardGambler");
			// The Red and Black buttons send PickRed and PickBlack to the gambler object itself,
			// where CardGamble handles them.
			var gamble = Add<CardGamble>(gambler);
			gamble.card = Sprite("Card", gambler.transform, "card_back");
			Button("Red", gambler.transform, gambler, "PickRed", "button_red", -100, -150);
			Button("Black", gambler.transform, gambler, "PickBlack", "button_black", 100, -150);
			gm.cardGambler = Prefab(gambler);

			// Runs last; it needs the _GameGUI root and the components already added to main.
			GameGui(gm, gameGUI, gui, main, root);
		}

		/// <summary>
		/// Builds every shared template with no parent and marks each one as an asset. The BigWin
		/// template gets two star children, each with its own TweenPosition.
		/// </summary>
		static Prefabs Prefabs()
		{
			var bigWin = Sprite("BigWin", null, "bigWin");
			foreach (var stars in new[] { "L_Stars", "R_Stars" }) Add<TweenPosition>(Sprite(stars, bigWin.transform, "stars").gameObject);
			var xpPin = Sprite("LevelXPPin", null, "xp_pin");
			var modal = Obj("Modal");
			// Inside the init action, m.panel is set before the buttons and labels, because they
			// are parented under it.
			Add<Modal>(modal, m => { m.backgroundFilter = Sliced("BackgroundFilter", modal.transform, 0.6f); m.backgroundPanel = Sliced("BackgroundPanel", modal.transform); m.panel = Obj("Panel", modal.transform).transform;
				m.startButton = Button("Start", m.panel, modal, "", "start_button"); m.closeButton = Button("Close", m.panel, modal, "", "close_button"); m.titleLabel = Text("Title", m.panel); m.descriptionLabel = Text("Description", m.panel); });
			return new Prefabs
			{
				bigWinPrefab = Prefab(bigWin.gameObject),
				bonusWinPrefab = Prefab(Sprite("BonusWin", null, "bonusWin").gameObject),
				CoinShower = Prefab(Obj("CoinShower")),
				fiveOfAKindPrefab = Prefab(Sprite("FiveOfAKind", null, "fiveOfAKind").gameObject),
				freeSpinsParticle = Prefab(Obj("FreeSpinsParticle")),
				levelUpPrefab = Prefab(Sprite("LevelUp", null, "levelUp").gameObject),
				levelXPPin = Prefab(xpPin.gameObject),
				levelXPPinParticle = Prefab(Obj("LevelXPPinParticle")),
				modalPrefab = Prefab(modal),
				reelPrefab = Prefab(Obj("Reel")),
				scatterWinPrefab = Prefab(Sprite("ScatterWin", null, "scatterWin").gameObject),
				slotPanelLinePrefab = Prefab(Add<tk2dTiledSprite>(Obj("SlotPanelLine"), s => s.SetSprite("panel_line")).gameObject),
				slotSpritePrefab = Prefab(Sprite("Slot", null, "slot").gameObject),
			};
		}

		static void GameGui(GameManager gm, GameGUI g, GeneralGUI gui, GameObject main, Transform root)
		{
			g.background = Sprite("Background", null, "level_background", 0, 0, 10).transform;
			// Bars sit at y 330 and -330. Bar's hidden position is twice that, 660 and -660, so
			// each bar tweens further out on its own side.
			g.topBar = Bar("TopBar", root, 330);
			g.bottomBar = Bar("BottomBar", root, -330);
			Button("Home", g.topBar, main, "BackToHome", "home_button", -450);
			Button("Options", g.topBar, main, "ToggleOptions", "options_button", 450);
			Button("BuyCoins", g.topBar, main, "ToggleInAppsWindow", "buy_coins", -150);
			Button("BuyGems", g.topBar, main, "ToggleInAppsWindow", "buy_gems", 250);
			g.currentCashLabel = Text("Cash", g.topBar, "", -250);
			g.gemsLabel = Text("Gems", g.topBar, "", 150);
			g.levelLabel = Text("Level", g.topBar, "", 0);
			g.experienceLabel = Sprite("ExperienceLabel", g.topBar, "xp_label", 0, -30);
			g.experienceBar = Add<tk2dUIProgressBar>(Obj("ExperienceBar", g.topBar, 0, -40));
			// The progress bar's clipped sprite is a child object, and its transform is stored on
			// the bar.
			g.experienceBar.clippedSpriteBar = Add<tk2dClippedSprite>(Obj("Bar", g.experienceBar.transform), s => s.SetSprite("xp_bar")).transform;
			g.levelXPPinGenerator = Obj("LevelXPPinGenerator", g.bottomBar, 0, 60);
			Sprite("Star", g.levelXPPinGenerator.transform, "star");
			g.levelXPPinGeneratorParticle = Prefab(Obj("LevelXPPinGeneratorParticle"));

			g.coinsLabel = Text("CoinsPerLine", g.bottomBar, "", -400);
			g.linesLabel = Text("Lines", g.bottomBar, "", -400, -30);
			g.totalBetLabel = Text("TotalBet", g.bottomBar, "", -150);
			g.lastWinLabel = Text("LastWin", g.bottomBar, "", 150);
			g.lastWinLight = Sprite("LastWinLight", g.bottomBar, "win_lights_off", 150, 30);
			Add<tk2dSpriteAnimator>(g.lastWinLight.gameObject);
			// BetButton uses the object name as the click message, so these send RaiseBet,
			// LowerBet and BetMaximum to main.
			g.raiseBetButton = BetButton("RaiseBet", g.bottomBar, main, "raise_bet_button", -250);
			g.lowerBetButton = BetButton("LowerBet", g.bottomBar, main, "lower_bet_button", -320);
			g.maxBetButton = BetButton("BetMaximum", g.bottomBar, main, "max_bet_button_off", 250);
			// The spin button has no click message; pressing and releasing send DownAutoSpin and
			// UpAutoSpin.
			var spin = Button("SpinButton", g.bottomBar, main, "", "spin_button_off", 400);
			spin.SendMessageOnDownMethodName = "DownAutoSpin";
			spin.SendMessageOnUpMethodName = "UpAutoSpin";
			var gears = Add<SpinButton>(spin.gameObject);
			gears.gears = Obj("Gears", spin.transform).transform;
			gears.smallGear = Sprite("SmallGear", gears.gears, "small_gear");
			gears.bigGear = Sprite("BigGear", gears.gears, "big_gear");
			g.spinButton = spin.transform;
			g.autoSpinMessage = Sprite("AutoSpinMessage", g.bottomBar, "autospin_hold", 400, 60);
			g.payTableButton = Button("PayTableButton", g.bottomBar, null, "", "paytable_button", 0, 30).transform;
			// Tween keeps the current local position as the start and adds a hidden end. For
			// example, the pay table button moves from (0,30) to (0,-200). The free-spin tabs and
			// counter begin at y -200 and end at y 0 or 80.
			Tween(g.payTableButton, new Vector3(0, -200, 0));
			g.freeSpinLeftTab = Tween(Sprite("FreeSpinLeftTab", g.bottomBar, "free_spins_tab", -500, -200).transform, new Vector3(-500, 0, 0));
			g.freeSpinRightTab = Tween(Sprite("FreeSpinRightTab", g.bottomBar, "free_spins_tab", 500, -200).transform, new Vector3(500, 0, 0));
			g.freeSpinsCounter = Tween(Obj("FreeSpinsCounter", g.bottomBar, 0, -200).transform, new Vector3(0, 80, 0));
			Text("Count", g.freeSpinsCounter, "0");
			Button("SeePaylines", g.bottomBar, main, "SeePayLines", "see_paylines", -50, 30);
			Button("Simulate", g.bottomBar, main, "SimulateSpins", "simulate", 50, 30);
			Button("Pause", g.bottomBar, main, "PauseFreeSpins", "pause", 100, 30);
			gm.cardGamblerButton = Button("GambleButton", g.bottomBar, main, "StartCardGambler", "gamble_button", 300, 60).transform;
			// The gamble button starts inactive.
			gm.cardGamblerButton.gameObject.SetActive(false);
			g.statsCounter = Text("Stats", root, "", 480, 0);

			var panel = Obj("MessagePanel", root, 300, 250);
			g.messagePanel = Add<MessagePanel>(panel);
			g.messagePanel.panel = Sprite("Panel", panel.transform, "message_panel").transform;
			g.messagePanel.textMesh = Text("Text", g.messagePanel.panel);
			var payTable = Window("PayTable", root);
			Add<BoxCollider>(payTable.gameObject);
			Add<tk2dUIItem>(payTable.gameObject);
			g.payTable = payTable;

			// The splash text template gets an empty Shadow child before it is marked as a prefab.
			var splash = Text("SplashText", null);
			Obj("Shadow", splash.transform);
			g.splashTextPrefab = Prefab(splash.gameObject);
			g.startFreeSpinsMessagePrefab = Prefab(Sprite("StartFreeSpinsMessage", null, "start_free_spins").gameObject);
		}

		static Transform Bar(string name, Transform parent, float y) => Tween(Obj(name, parent, 0, y).transform, new Vector3(0, y * 2, 0));

		/// <summary>
		/// Reads localPosition when called, so the transform must already be placed. Bar and the
		/// GameGui calls create objects at their final position before calling this.
		/// </summary>
		static Transform Tween(Transform t, Vector3 hidden)
		{
			Add<TweenPosition>(t.gameObject, tw => { tw.startPos = t.localPosition; tw.endPos = hidden; });
			return t;
		}

		/// <summary>
		/// The collider and the UI item sit on the parent object, and the sprite is a child. The
		/// click message is the button's name.
		/// </summary>
		static Transform BetButton(string name, Transform parent, GameObject main, string sprite, float x)
		{
			var button = Obj(name, parent, x);
			Add<BoxCollider>(button);
			Add<tk2dUIItem>(button, i => { i.sendMessageTarget = main; i.SendMessageOnClickMethodName = name; });
			Sprite("Sprite", button.transform, sprite);
			return button.transform;
		}
	}
}
