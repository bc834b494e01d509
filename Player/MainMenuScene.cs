/*
 * Builds scene 0. It makes the camera and the _MainMenu object with GeneralGUI, MainMenu and
 * InApps, then the shared GUI and store. It adds the top and bottom interfaces, the pay table, the
 * bonus slot machine, and a scrollable map with six level pins and five level cards. Several parts
 * hang off windows that SharedScene.Gui creates, such as the options-menu extras and the bonus
 * skip button, so Gui runs before them.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static PlayerHost.Build;

namespace PlayerHost
{
	/// Scene 0, "MainMenu": the level map, the hourly bonus machine, options and the store.
	static class MainMenuScene
	{
		public static void Build()
		{
			SharedScene.MainCamera();
			var main = Obj("_MainMenu");
			var gui = Add<GeneralGUI>(main);
			var menu = Add<MainMenu>(main);
			var inApps = Add<InApps>(main);
			SharedScene.Gui(main, gui);
			SharedScene.Store(main, gui, inApps);
			// gui.optionsMenu exists only after SharedScene.Gui, two lines up.
			Button("ClearPrefs", gui.optionsMenu, main, "ClearPrefs", "clear_prefs", 200, -200);
			var notifications = Obj("Notifications", gui.optionsMenu, -200, -200);
			Add<BoxCollider>(notifications);
			Add<tk2dUIItem>(notifications, i => { i.sendMessageTarget = main; i.SendMessageOnClickMethodName = "ToggleNotifications"; });
			Add<tk2dSlicedSprite>(Obj("Background", notifications.transform), s => s.SetSprite("notifications_bg"));
			Text("Label", notifications.transform, "Notifications Off");

			menu.audioConfig = new AudioConfig { backgroundMusic = Clip("menu_music"), enterLevelSFX = Clip("enter_level"), shotSFX = Clip("shot"), spinButtonSFX = Clip("spin_button"), slotStoppedSFX = Clip("slot_stopped") };
			menu.bg = Sprite("Background", null, "menu_background", 0, 0, 20).transform;

			menu.topInterface = Obj("TopInterface", null, 0, 330).transform;
			menu.cashLabel = Text("Cash", menu.topInterface, "", -300);
			menu.levelLabel = Text("Level", menu.topInterface, "", 0);
			menu.gemsLabel = Text("Gems", menu.topInterface, "", 300);
			menu.experienceBar = Add<tk2dUIProgressBar>(Obj("ExperienceBar", menu.topInterface, 0, -30));
			menu.statsCounter = Text("Stats", menu.topInterface, "", 400, -100);
			// The logo's ResponsiveTransform is set to adjust both position and scale, with target
			// values (-560,0,0) and (0.8,0.8,1).
			Add<ResponsiveTransform>(Sprite("Logo", menu.topInterface, "logo", -450).gameObject, r => { r.responsivePosition = r.localPosition = true; r.responsivePositionVector = new Vector3(-560, 0, 0); r.responsiveScale = true; r.responsiveScaleVector = new Vector3(0.8f, 0.8f, 1); });
			// The Game Center button is marked to show only for Platform.iOS.
			Add<PlatformExclusive>(Button("GameCenter", menu.topInterface, main, "OpenGameCenter", "game_center", 450).gameObject, p => p.showOnlyFor = Platform.iOS);
			// Each tuple is a button name and the message it sends to main.
			Bar("TopBar", "Top Bar Background", menu.topInterface, main, ("Options", "ToggleOptions"), ("BuyCoins", "ToggleInAppsWindow"), ("BuyGems", "ToggleInAppsWindow"));

			menu.bottomInterface = Obj("BottomInterface", null, 0, -330).transform;
			Bar("BottomBar", "Bottom Bar Background", menu.bottomInterface, main, ("PayTable", "PayTable"));
			menu.payTable = Window("PayTable", null).gameObject;
			menu.slotMachine = SlotMachine(main, gui, menu.bottomInterface);

			menu.scrollableArea = Obj("ScrollableArea").transform;
			Add<BoxCollider>(menu.scrollableArea.gameObject);
			// One black light template is shared by all six pins. It is marked as a prefab after
			// the loop assigns it.
			var light = Sprite("Light", null, "pin_light");
			light.color = Color.black;
			var pins = Obj("LevelPins", menu.scrollableArea, 0, 150).transform;
			menu.levelPins = new List<LevelPin>();
			for (int i = 0; i < 6; i++)
			{
				// Pins are spaced 260 apart from x = -600: -600, -340, -80, 180, 440, 700.
				var pin = Add<LevelPin>(Obj("LevelPin" + (i + 1), pins, -600 + i * 260, 0));
				pin.lightPrefab = light.gameObject;
				pin.greenArrow = Sprite("GreenArrow", pin.transform, "green_arrow", 220).gameObject;
				pin.pointer = Sprite("Pointer", pin.transform, "pointer", -240).transform;
				menu.levelPins.Add(pin);
			}
			Prefab(light.gameObject);
			menu.youAreHere = Sprite("YouAreHere", menu.scrollableArea, "you_are_here", 0, 200).transform;
			Add<ParticlesMode>(Obj("MapParticles", menu.scrollableArea, 0, 0, -5));

			var play = Sprite("PlayButton", null, "play_button");
			Add<BoxCollider>(play.gameObject);
			menu.playButtonPrefab = Prefab(play.gameObject);
			var padlock = Sprite("Lock", null, "lock");
			// The padlock's collider starts disabled.
			Add<BoxCollider>(padlock.gameObject, c => c.enabled = false);
			Sprite("Level", padlock.transform, "level10", 0, 40);
			Text("GemsCost", padlock.transform, "28", 0, -40);
			menu.lockPrefab = Prefab(padlock.gameObject);
			menu.unlockParticle = Prefab(Obj("UnlockParticle"));
			menu.shotParticle = Prefab(Obj("ShotParticle"));

			// Level cards are spaced 240 apart from x = -480. For card i, levelRequired is i*10
			// (0, 10, 20, 30, 40) and levelToReward is i*10+10.
			string[] names = { "Level1", "Level2", "Level3", "Level4", "Level5" };
			for (int i = 0; i < names.Length; i++)
			{
				var card = Obj(names[i], menu.scrollableArea, -480 + i * 240, -60);
				Add<tk2dSprite>(card, s => s.SetSprite("level_card"));
				Add<BoxCollider>(card);
				// The lambda captures the loop variable i. This works only because Add runs the
				// init action at once, before i changes.
				var button = Add<LevelButton>(card, b => { b.levelName = names[i]; b.levelRequired = i * 10; b.levelToReward = i * 10 + 10; b.playButtonCoords = new Vector3(0, -90, -1); b.lockCoords = new Vector3(0, 0, -1); b.collectSFX = Clip("collect"); });
				// Clicking the card front, or the Back button below, sends TurnAround to the card
				// itself.
				Add<tk2dUIItem>(card, u => { u.sendMessageTarget = card; u.SendMessageOnClickMethodName = "TurnAround"; });
				Sprite("Title", card.transform, "title_" + names[i], 0, 90);
				button.banditSprite = Sprite("Bandit", card.transform, "bandit_" + names[i]);
				button.textSprite = Sprite("Text", card.transform, "text_" + names[i], 0, -40);
				var back = Button("Back", card.transform, card, "TurnAround", "card_back");
				// The back face starts hidden, and LevelButton holds it in back.
				back.gameObject.SetActive(false);
				button.back = back.gameObject;
			}
		}

		/// <summary>
		/// Clicking anywhere on the bar sends ToggleMainInterface to main. The background is a 1024
		/// by 64 sliced sprite. The buttons start at x = -300 and are spaced 150 apart. With a null
		/// sprite, each button uses its own name as its sprite.
		/// </summary>
		static void Bar(string name, string background, Transform parent, GameObject main, params (string name, string click)[] buttons)
		{
			var bar = Obj(name, parent);
			Add<BoxCollider>(bar);
			Add<tk2dUIItem>(bar, i => { i.sendMessageTarget = main; i.SendMessageOnClickMethodName = "ToggleMainInterface"; });
			Add<tk2dSlicedSprite>(Obj(background, bar.transform), s => { s.SetSprite(background); s.dimensions = new Vector2(1024, 64); });
			var holder = Obj("Buttons", bar.transform);
			for (int i = 0; i < buttons.Length; i++) Button(buttons[i].name, holder.transform, main, buttons[i].click, null, -300 + i * 150);
		}

		/// <summary>
		/// Builds the bonus machine. It has 3 reels, and each reel has its own strip of the 8
		/// sprites bonus_0 to bonus_7, which matches the 8 configured slots by id order.
		/// timeInterval is 3600, and a time counter, progress bar and lamp sit beside the spin
		/// button.
		/// </summary>
		static SlotMachine SlotMachine(GameObject main, GeneralGUI gui, Transform parent)
		{
			var machine = Add<SlotMachine>(Obj("SlotMachine", parent, -100, 100));
			machine.audioConfig = new AudioConfig { spinButtonSFX = Clip("bonus_spin"), slotStoppedSFX = Clip("bonus_slot_stopped") };
			machine.dimensions = new Vector3(60, 60, 1);
			machine.timeInterval = 3600;
			machine.slotSpritePrefab = Prefab(Sprite("BonusSlot", null, "bonus_slot").gameObject);
			machine.slotsConfig = Enumerable.Range(0, 8).Select(id => new Slot { sprite = "bonus_" + id, slotId = id, slotCategory = SlotCategory.Normal }).ToList();
			for (int r = 0; r < 3; r++)
			{
				var reel = Add<Reel>(Obj("BonusReel" + (r + 1), machine.transform));
				reel.slots = Enumerable.Range(0, 8).Select(id => new Slot { sprite = "bonus_" + id }).ToList();
				machine.reels.Add(reel);
			}
			var spin = Button("SpinButton", machine.transform, machine.gameObject, "Spin", "cover-button-spin", 300, 0);
			machine.spinButton = spin.gameObject;
			machine.timeCounter = Text("TimeCounter", machine.transform, "", 300, -60);
			machine.progressBar = Add<tk2dUIProgressBar>(Obj("ProgressBar", machine.transform, 300, -90));
			machine.lamp = Sprite("Lamp", machine.transform, "lamp_green", 226, 40).transform;
			// The Skip button sits in the shared skip-bonus window but sends SkipBonus to the
			// machine.
			Button("Skip", gui.skipBonusWindow, machine.gameObject, "SkipBonus", "skip_button");
			return machine;
		}
	}
}
