/*
 * Holds the parts that both scene builders share. MainCamera makes the tk2d camera. Gui builds the
 * GUI root with its overlay windows, option buttons, and message and loading templates. Store
 * fills InApps with coin and gem product lists and tabs. Store parents under gui.inAppsMenu, so
 * Gui must run first on the same GeneralGUI.
 */
using System.Linq;
using UnityEngine;
using static PlayerHost.Build;

namespace PlayerHost
{
	/// What both kinds of scene hold: the camera, GeneralGUI's windows, messages and options, and the InApps store.
	static class SharedScene
	{
		public static void MainCamera()
		{
			var cam = Obj("Main Camera", null, 0, 0, -100);
			Add<Camera>(cam);
			Add<tk2dCamera>(cam);
		}

		public static void Gui(GameObject main, GeneralGUI gui)
		{
			var ui = Obj("GUI").transform;
			// The black screen starts fully transparent and sits at z 10.
			gui.blackScreen = Sliced("BlackScreen", ui, 0).transform;
			gui.blackScreen.localPosition = new Vector3(0, 0, 10);

			gui.optionsMenu = Window("OptionsMenu", ui);
			var sound = Button("Sound", gui.optionsMenu, main, "ToggleSound", "Sound On", -200, 100);
			// The Sound button keeps OptionsButton's default settings, while the others set their
			// prefs key and on/off sprites.
			Add<OptionsButton>(sound.gameObject);
			var music = Button("Music", gui.optionsMenu, main, "ToggleMusic", "music_on", 0, 100);
			Add<OptionsButton>(music.gameObject, o => { o.prefsString = "Music"; o.spriteOn = "music_on"; o.spriteOff = "music_off"; });
			var facebook = Button("Facebook", gui.optionsMenu, main, "SignInToFacebook", "facebook_connect", 200, 100);
			// The Facebook and Like buttons share the "done" sprite for their on state and set
			// autoDisable.
			Add<OptionsButton>(facebook.gameObject, o => { o.prefsString = "Facebook"; o.spriteOn = "done"; o.spriteOff = "facebook_connect"; o.autoDisable = true; });
			var like = Button("Like", gui.optionsMenu, main, "LikeFacebook", "facebook_like", 200, 0);
			Add<OptionsButton>(like.gameObject, o => { o.prefsString = "FacebookLike"; o.spriteOn = "done"; o.spriteOff = "facebook_like"; o.autoDisable = true; });
			// With a null sprite, these buttons use their own names as sprites.
			Button("Twitter", gui.optionsMenu, main, "FollowTwitter", null, -200, 0);
			Button("Privacy", gui.optionsMenu, main, "PrivacyPolicy", null, 0, 0);
			Button("Rate", gui.optionsMenu, main, "RateTheGame", null, -200, -100);
			Button("Contact", gui.optionsMenu, main, "ContactUs", null, 0, -100);
			Button("Quit", gui.optionsMenu, main, "QuitGame", null, 200, -100);

			gui.inAppsMenu = Window("InAppsMenu", ui);
			gui.needCoinsFacebook = Window("NeedCoinsFacebook", ui);
			Button("Facebook", gui.needCoinsFacebook, main, "SignInToFacebook", "facebook_connect");
			gui.skipBonusWindow = Window("SkipBonusWindow", ui);
			gui.outOfCoinsWindow = Window("OutOfCoinsWindow", ui);
			Button("BuyCoins", gui.outOfCoinsWindow, main, "ToggleInAppsWindow", "buy_coins");
			gui.unlockWithGemsWindow = Window("UnlockWithGemsWindow", ui);
			Button("Unlock", gui.unlockWithGemsWindow, null, "", "unlock_button");

			var message = Obj("Message");
			var template = Add<MessageTemplate>(message);
			template.col = Add<BoxCollider>(message);
			template.titleMesh = Text("Title", message.transform, "", 0, 60);
			template.textMesh = Text("Text", message.transform, "", 0, -20);
			template.winSFX = Clip("message_win");
			template.openSFX = Clip("message_open");
			template.closeSFX = Clip("message_close");
			gui.messageTemplatePrefabSmall = Prefab(message);

			var loading = Sprite("Loading", null, "loading");
			// The loading template starts fully transparent.
			loading.color = new Color(1, 1, 1, 0);
			gui.loadingPrefab = Prefab(loading.gameObject);
		}

		public static readonly string[] CoinProducts = { "coins.1.99", "coins.4.99", "coins.9.99", "coins.19.99", "coins.49.99.1", "coins.99.99", "coins.offer.49.99" };
		public static readonly string[] GemProducts = { "gems.1.99", "gems.4.99", "gems.9.99", "gems.19.99", "gems.49.99", "gems.99.99", "gems.offer.49.99" };

		public static void Store(GameObject main, GeneralGUI gui, InApps inApps)
		{
			inApps.coinsMenu = Obj("CoinsMenu", gui.inAppsMenu, 0, 0, -1).transform;
			inApps.gemsMenu = Obj("GemsMenu", gui.inAppsMenu, 0, 0, 5).transform;
			// Product i is placed at y = 200 - i*70, so seven products run from 200 down to -220.
			var coins = CoinProducts.Select((code, i) => Product(main, inApps.coinsMenu, code, i)).ToList();
			var gems = GemProducts.Select((code, i) => Product(main, inApps.gemsMenu, code, i)).ToList();
			inApps.coinsDefaultProductButton = coins[0];
			inApps.gemsDefaultProductButton = gems[0];
			// The first coin product starts selected. Its Checkbox is flagged, and the child Check
			// sprite shows checkedSprite, which Product sets to "checkbox_on".
			inApps.itemChecked = coins[0];
			var check = coins[0].GetComponent<Checkbox>();
			check.@checked = true;
			coins[0].GetComponentInChildren<tk2dSprite>().SetSprite(check.checkedSprite);
			// The coin tab starts in its on sprite and the gem tab in its off sprite. The gem menu
			// sits behind at z 5, and the coin menu in front at z -1.
			inApps.coinsTabButton = Tab("CoinsTab", gui.inAppsMenu, main, "ShowCoinsMenu", "tab_buyCoins_on", -150);
			inApps.gemsTabButton = Tab("GemsTab", gui.inAppsMenu, main, "ShowGemsMenu", "tab_buyGems_off", 150);
			Button("Buy", gui.inAppsMenu, main, "MakePurchase", "buy_button", 0, -300);
		}

		static Transform Tab(string name, Transform parent, GameObject main, string click, string sprite, float x)
		{
			var tab = Obj(name, parent, x, 300);
			Add<BoxCollider>(tab);
			Add<tk2dUIItem>(tab, i => { i.sendMessageTarget = main; i.SendMessageOnClickMethodName = click; });
			Sprite("Sprite", tab.transform, sprite);
			return tab.transform;
		}

		/// <summary>
		/// Each product object is named by its code and carries a collider, a Checkbox holding the
		/// code, a Check sprite, and a UI item that sends CheckboxPurchase to main.
		/// </summary>
		static tk2dUIItem Product(GameObject main, Transform parent, string code, int index)
		{
			var go = Obj(code, parent, 0, 200 - index * 70);
			Add<BoxCollider>(go);
			Add<Checkbox>(go, c => { c.productCode = code; c.checkedSprite = "checkbox_on"; c.uncheckedSprite = "checkbox_off"; });
			Sprite("Check", go.transform, "checkbox_off", -200);
			return Add<tk2dUIItem>(go, i => { i.sendMessageTarget = main; i.SendMessageOnClickMethodName = "CheckboxPurchase"; });
		}
	}
}
