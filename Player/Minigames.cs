/*
 * Builds the prefab for a level's bonus minigame. For maps each MinigameType to a builder. Any
 * value other than the first four, TakeItOrLeaveIt included, falls to the default builder. Each
 * builder creates a root object, adds the matching game component, fills its sprites, sounds,
 * rewards and buttons, and returns the root marked as an asset.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static PlayerHost.Build;

namespace PlayerHost
{
	/// The levels' bonus minigame prefabs: chest, wheel, match two, states, take it or leave it.
	static class Minigames
	{
		public static GameObject For(MinigameType type)
		{
			switch (type)
			{
				case MinigameType.Chest: return Chest();
				case MinigameType.Wheel: return Wheel();
				case MinigameType.MatchTwo: return MatchTwo();
				case MinigameType.FreeSpinMultiplier: return States();
				default: return TakeItOrLeaveIt();
			}
		}

		static Reward Reward(int value, RewardCategory category, string sprite) => new Reward { value = value, category = category, spriteName = sprite };

		static GameObject Chest()
		{
			var go = Obj("ChestMinigame");
			var game = Add<Minigame>(go);
			game.bonusRewardSprite = Prefab(Sprite("BonusReward", null, "bonus_reward").gameObject);
			// The three chest rewards are multipliers of 2, 5 and 10.
			game.rewards = new List<Reward> { Reward(2, RewardCategory.Multiplier, "coins_small"), Reward(5, RewardCategory.Multiplier, "coins_medium"), Reward(10, RewardCategory.Multiplier, "coins_big") };
			game.rewardPrefab = Prefab(Sprite("Reward", null, "reward").gameObject);
			game.shotParticle = Prefab(Obj("ShotParticle"));
			game.shotSFX = Clip("shot");
			game.lockPrefab = Prefab(Sprite("ChestLock", null, "chest_lock").gameObject);
			game.chestOptions = new List<Transform>();
			// Three chests at x = -300, 0 and 300, each with a collider and listed in
			// chestOptions.
			for (int i = 0; i < 3; i++)
			{
				var chest = Sprite("Chest" + (i + 1), go.transform, "chest", -300 + i * 300, -100);
				Add<BoxCollider>(chest.gameObject);
				game.chestOptions.Add(chest.transform);
			}
			return Prefab(go);
		}

		static GameObject Wheel()
		{
			var go = Obj("WheelMinigame");
			var game = Add<Roulette>(go);
			game.roulette = Sprite("Wheel", go.transform, "wheel").transform;
			game.spinSFX = Clip("wheel_spin");
			// There are ten 36-degree sectors. Each third prize (i = 0, 3, 6, 9) is Gems worth 2 +
			// i/3, giving 2 to 5. The others are Multiplier worth 1 + i, so i = 4 gives 5.
			game.prizes = Enumerable.Range(0, 10).Select(i => new RoulettePrize { angles = new Vector2(i * 36, (i + 1) * 36), category = i % 3 == 0 ? RewardCategory.Gems : RewardCategory.Multiplier, value = i % 3 == 0 ? 2 + i / 3 : 1 + i }).ToList();
			Button("Spin", go.transform, go, "SpinRoulette", "wheel_spin_button", 0, -300);
			return Prefab(go);
		}

		static GameObject MatchTwo()
		{
			var go = Obj("MatchTwoMinigame");
			var game = Add<MatchTwo>(go);
			game.deckParent = Obj("Deck", go.transform, -540, 200).transform;
			game.flipCardSFX = Clip("flip_card");
			game.matchAPairSFX = Clip("match_pair");
			var faces = (MatchTwoSprite[])System.Enum.GetValues(typeof(MatchTwoSprite));
			// Two cards per enum face, so the deck holds twice as many cards as there are faces.
			// Value is the face's position plus one. Only the first face pays Gems; the rest pay
			// Multiplier.
			game.cardsToSpawn = faces.SelectMany((face, i) => Enumerable.Range(0, 2).Select(_ => new MatchTwoCardS { sprite = face, value = i + 1, category = i == 0 ? RewardCategory.Gems : RewardCategory.Multiplier })).ToList();
			var card = Sprite("Card", null, "card_back");
			Add<BoxCollider>(card.gameObject);
			Add<tk2dUIItem>(card.gameObject);
			Add<MatchTwoCard>(card.gameObject);
			game.matchTwoCardPrefab = Prefab(card.gameObject);
			return Prefab(go);
		}

		static GameObject States()
		{
			var go = Obj("StatesMinigame");
			var game = Add<StatesMinigame>(go);
			game.flipSFX = Clip("flip");
			game.rewards = new[] { 2, 3, 4, 5 }.Select(x => Reward(x, RewardCategory.Multiplier, "multiplier_x" + x)).ToList();
			// Four state buttons at x = -450, -150, 150 and 450 send ChooseState to the minigame.
			// The rewards are multipliers x2 to x5.
			game.states = Enumerable.Range(0, 4).Select(i => new State { instance = Button("State" + (i + 1), go.transform, go, "ChooseState", "state", -450 + i * 300).transform }).ToList();
			var reward = Sprite("StateReward", null, "multiplier");
			// The reward template's tween starts disabled.
			Add<TweenPosition>(reward.gameObject, t => t.enabled = false);
			game.rewardPrefab = Prefab(reward.gameObject);
			return Prefab(go);
		}

		static GameObject TakeItOrLeaveIt()
		{
			var go = Obj("TakeItOrLeaveIt");
			var game = Add<TakeItOrLeaveIt>(go);
			game.instructions = Text("Instructions", go.transform, "", 0, 200);
			game.amountLabel = Text("Amount", go.transform, "", 0, 50);
			game.chancesLabel = Text("Chances", go.transform, "", 0, -50);
			game.fxParticle = Prefab(Obj("AmountParticle"));
			game.reloadSFX = Clip("reload");
			game.takeWinSFX = Clip("take_win");
			// Retry sends RandomizeNumber and Leave sends TakeWin to the minigame object.
			game.retry = Button("Retry", go.transform, go, "RandomizeNumber", "retry_button", -150, -250).transform;
			game.leave = Button("Leave", go.transform, go, "TakeWin", "leave_button", 150, -250).transform;
			return Prefab(go);
		}
	}
}
