using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// What the player does in the game, on the scene that the example builds, played through its commands.
/// </summary>
public class GameTests
{
	// Screen points of the figure's limbs at x = 0, as the README gives them.
	const string head = "960 702", rightArm = "1046 605", leftArm = "874 605", leftLeg = "922 443", rightLeg = "998 443";
	/// <summary>
	/// Start points Console at this writer, so tests can search it for the "ad:", "plays" and "open
	/// URL" lines; xUnit makes a new instance per test, so each test sees only its own lines.
	/// </summary>
	readonly StringWriter output = new StringWriter();

	// A new process: every static field of the game and the stand-ins back to its first value.
	static void Restart()
	{
		// Covers every type in the assembly holding ButtonController, skipping compiler-generated
		// closure and iterator types.
		foreach (var type in typeof(ButtonController).Assembly.GetTypes().Where(t => !t.IsDefined(typeof(CompilerGeneratedAttribute))))
		{
			// Constants and readonly fields are left alone; every other static goes to its default
			// (a zeroed struct or null), so fields with no initializer are reset too.
			foreach (var f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).Where(f => !f.IsLiteral && !f.IsInitOnly))
				f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			// The runtime runs a static constructor only once per process, so it is called
			// directly through its function pointer to reapply field initializers such as
			// Vungle.advertAvailable = true.
			if (type.TypeInitializer != null)
				unsafe { ((delegate*<void>)type.TypeInitializer.MethodHandle.GetFunctionPointer())(); }
		}
	}

	/// <summary>
	/// PlayerPrefs is cleared after the statics reset; "Level" is stored only above 1, so level 1
	/// leaves the key absent, while totalHits and Coins are always written, even as 0.
	/// </summary>
	Scene Start(int level = 1, int totalHits = 0, int coins = 0)
	{
		Restart();
		PlayerPrefs.DeleteAll();
		if (level > 1) PlayerPrefs.SetInt("Level", level);
		PlayerPrefs.SetInt("totalHits", totalHits);
		PlayerPrefs.SetInt("Coins", coins);
		// Redirected before the Scene is built, so anything printed while it is created is
		// captured too.
		Console.SetOut(output);
		return new Scene();
	}

	Scene Playing(int level = 1, int totalHits = 0, int coins = 0)
	{
		var scene = Start(level, totalHits, coins);
		scene.Run("click Play");
		scene.Run("wait 2");
		return scene;
	}

	/// <summary>
	/// Repeats one command; a times value below 1 runs nothing.
	/// </summary>
	static void Run(Scene scene, string command, int times = 1)
	{
		for (int i = 0; i < times; i++) scene.Run(command);
	}

	/// <summary>
	/// Child index of the first spawned figure; as the tests use it, 1 is the head, 2 the left arm,
	/// 3 the right arm and 4 the left leg.
	/// </summary>
	static Transform Limb(Scene scene, int index) { return scene.buttons.clones[0].transform.GetChild(index); }

	[Fact]
	public void StartShowsMainMenuLevelOneAndTheSavedBalanceAfterARestart()
	{
		var scene = Start();
		Assert.StartsWith("shown: Main Menu | coins: 0 | Level : 1 | bar: 0.00 | destroyed: 0", scene.Status());
		ButtonController.UpdateCoins(150);
		// PlayerPrefs is not cleared here, so coins saved before the static reset come back, as
		// after a relaunch.
		Restart();
		Assert.Contains("coins: 150", new Scene().Status());
	}

	[Fact]
	public void ScreensSwitchAndResumePutsTimeBack()
	{
		var scene = Start();
		// Each click is paired with the first panel expected afterwards; the last pair expects no
		// panel at all, so the status starts "shown:  |".
		foreach (var (click, panel) in new[] { ("PlayMenu", "Character Selection"), ("Play", "Play"), ("Store", "Store"), ("Coins", "Coins"),
			("Upgrades", "Upgrades"), ("PlayOnItemScreen", "Play"), ("Pause", "Pause"), ("Resume", "Play"), ("Home", "Main Menu"), ("OffParent Main Menu", " |") })
		{
			scene.Run("click " + click);
			Assert.StartsWith("shown: " + panel, scene.Status());
		}
		scene.Run("click Pause");
		// Time is forced to 0 so the next assertion shows that Resume itself sets the scale back
		// to 1.
		Time.timeScale = 0;
		scene.Run("click Resume");
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void PlaySpawnsTheFreeFigureAndOptionTwoBuysTwo()
	{
		// 101 coins: the first figure is free, option 2 costs 100, leaving 1 coin and two figures
		// at x = -3 and 3.
		var scene = Start(coins: 101);
		scene.Run("click Play");
		Assert.Equal("Stickman 0(Clone)", scene.buttons.clones[0].name);
		scene.Run("click Home");
		scene.Run("click PlayMenu");
		scene.Run("click CharacterNumber 2");
		Assert.Equal(new[] { -3f, 3f }, scene.buttons.clones.Select(c => c.transform.position.x));
		Assert.StartsWith("shown: Play | coins: 1 |", scene.Status());
	}

	[Theory]
	[InlineData(1, 50)]
	[InlineData(2, 100)]
	public void CharactersNeedStrictlyMoreCoinsThanTheirPrice(int option, int price)
	{
		// With coins equal to the price the buy is refused; one more coin lets it through, e.g.
		// 101 - 100 leaves 1.
		var scene = Start(coins: price);
		scene.Run("click PlayMenu");
		scene.Run("click CharacterNumber " + option);
		Assert.StartsWith("shown: Character Selection, Not Enough Coins | coins: " + price + " |", scene.Status());
		scene.Run("click OffParent Not Enough Coins");
		ButtonController.UpdateCoins(1);
		scene.Run("click CharacterNumber " + option);
		Assert.StartsWith("shown: Play | coins: 1 |", scene.Status());
	}

	[Fact]
	public void WearShopBuysSelectsAndDressesWithWrapAround()
	{
		var scene = Start(coins: 100);
		scene.Run("click Upgrades");
		// Back from the first hat wraps to index 2; two Next steps then go 2 → 0 → 1.
		scene.Run("click HatBack");
		Assert.Equal(2, ButtonController.selectedHatMove);
		scene.Run("click HatNext");
		scene.Run("click HatNext");
		Assert.Contains("Buy Hat,", scene.Status());
		Assert.Contains("wearing: hat 1,", scene.Status());
		// Hat 1 costs all 100 coins; the later Buy of hat 2 with 0 coins fails and leaves "Hats2"
		// at 0.
		scene.Run("click Buy 0");
		Assert.Contains("Select Hat,", scene.Status());
		Assert.Contains("coins: 0 |", scene.Status());
		scene.Run("click Select 0");
		Assert.Contains("Equipped Hat,", scene.Status());
		scene.Run("click HatNext");
		scene.Run("click Buy 0");
		Assert.Contains("Not Enough Coins", scene.Status());
		Assert.Equal(0, PlayerPrefs.GetInt("Hats2"));
	}

	[Fact]
	public void PaidToolIsBoughtThenPlaysAndHitsALimbOnceASecond()
	{
		// Tool 0 is refused at 199 coins, bought at 200 leaving 0, and a third click puts it into
		// play at x = 3.
		var scene = Playing(coins: 199);
		scene.Run("click Store");
		scene.Run("click ItemUnlock 0");
		Assert.Contains("Not Enough Coins", scene.Status());
		ButtonController.UpdateCoins(1);
		scene.Run("click ItemUnlock 0");
		Assert.EndsWith("coins: 0 | Level : 1 | bar: 0.00 | destroyed: 0 | tools: PLAY, 500, 1000", scene.Status());
		scene.Run("click ItemUnlock 0");
		Assert.Equal(3, scene.buttons.tools[0].transform.position.x);
		scene.Run("drag 1284 540 " + rightArm);
		scene.Run("drag " + rightArm + " 1284 540");
		// Dragging back onto the arm within the same second does not count a second hit; only
		// after "wait 1" does the next touch score.
		scene.Run("drag 1284 540 " + rightArm);
		Assert.Equal(1, PlayerPrefs.GetInt("totalHits"));
		scene.Run("wait 1");
		scene.Run("drag " + rightArm + " 1284 540");
		scene.Run("drag 1284 540 " + rightArm);
		Assert.Equal(2, PlayerPrefs.GetInt("totalHits"));
		// A level cleared while the tool is held lets go of it.
		PlayerPrefs.SetInt("totalHits", 19);
		scene.Run("wait 1");
		scene.Run("drag " + rightArm + " 1284 540");
		scene.Run("drag 1284 540 " + rightArm);
		Assert.StartsWith("shown: Play, Tool 0, Not Enough Coins, Level Cleared |", scene.Status());
		Assert.Equal("tool 0 0", scene.buttons.tools[0].GetComponent<SpriteRenderer>().sprite.name);
	}

	[Fact]
	public void TapHitsPushesAwayAndDragMovesALimb()
	{
		// One hit at level 1 pays 5 coins and fills the bar by 1/20 = 0.05; the struck limb is
		// pushed away from the touch.
		var scene = Playing();
		scene.Run("tap " + rightArm);
		Assert.StartsWith("shown: Play | coins: 5 | Level : 1 | bar: 0.05 |", scene.Status());
		Assert.Equal(1, PlayerPrefs.GetInt("totalHits"));
		Assert.Contains("plays hit 0", output.ToString());
		Assert.True(Limb(scene, 3).GetComponent<Rigidbody2D>().velocity.x < 0);
		Assert.Equal("mouth 0", GameController.mouth[0].sprite.name);
		Assert.True(GameObject.Find("Eye Shine 0") && GameObject.Find("Clicked Particle 0"));
		scene.Run("tap " + leftArm);
		Assert.True(Limb(scene, 2).GetComponent<Rigidbody2D>().velocity.x > 0);
		scene.Run("drag " + head + " 1060 760");
		Assert.True(Limb(scene, 1).position.x > 0.5f);
	}

	[Fact]
	public void BonesShowAtThreeAndBreakAtSixThenNineAndTwelve()
	{
		var scene = Playing();
		var drag = Limb(scene, 4).GetComponent<Drag>();
		// Per leg hit count: the first bone shows at 3 and breaks at 6, the second shows at 9 and
		// breaks at 12.
		for (int hits = 1; hits <= 12; hits++)
		{
			scene.Run("tap " + leftLeg);
			Assert.Equal(hits >= 3 ? 6 : 0, drag.bone.sortingOrder);
			Assert.Equal(hits >= 6, drag.bone.sprite == drag.boneBreak);
			Assert.Equal(hits >= 9 ? 6 : 0, drag.secondBone.sortingOrder);
			Assert.Equal(hits >= 12, drag.secondBone.sprite == drag.boneBreak);
		}
	}

	[Fact]
	public void LevelClearSavesTheNextLevelPaysAndBlocksClicksForThreeSeconds()
	{
		// 19 saved hits plus one tap make 20, clearing level 1; the coins end at 20, matching 10 ×
		// (level + 1) in the theory below.
		var scene = Playing(totalHits: 19);
		scene.Run("tap " + head);
		Assert.StartsWith("shown: Play, Level Cleared | coins: 20 | Level : 2 | bar: 1.00 |", scene.Status());
		Assert.Equal(2, PlayerPrefs.GetInt("Level"));
		// Within three seconds of the clear, Pause and taps do nothing, and the hit count is
		// already back at 0.
		scene.Run("click Pause");
		scene.Run("tap " + head);
		Assert.StartsWith("shown: Play, Level Cleared |", scene.Status());
		Assert.Equal(0, PlayerPrefs.GetInt("totalHits"));
		scene.Run("wait 3");
		scene.Run("click Pause");
		Assert.StartsWith("shown: Pause, New Level |", scene.Status());
	}

	[Theory]
	[InlineData(1, false)]
	[InlineData(2, true)]
	[InlineData(9, true)]
	public void InterstitialFollowsOddLevelsBelowTenAndEveryLevelFromTen(int level, bool ad)
	{
		// Saving level × 20 - 1 hits makes one tap clear the level, e.g. level 2 starts at 39;
		// cases run for levels 1 (no ad), 2 and 9 (ad).
		var scene = Playing(level, level * 20 - 1);
		scene.Run("tap " + head);
		scene.Run("wait 2.1");
		Assert.Equal(ad, output.ToString().Contains("ad: Unity Ads interstitial shown"));
		Assert.Contains("coins: " + 10 * (level + 1) + " |", scene.Status());
	}

	[Fact]
	public void KnockoutBreaksUpSlowsTimeCountsAndRespawns()
	{
		var scene = Playing(level: 5);
		var figure = scene.buttons.clones[0];
		// Hit counts are enough to break every limb's bones; the figure then counts as destroyed,
		// time runs at half speed and the left arm's hinge comes off.
		Run(scene, "tap " + leftArm, 6);
		Run(scene, "tap " + rightArm, 6);
		Run(scene, "tap " + leftLeg, 12);
		Run(scene, "tap " + rightLeg, 12);
		Assert.Contains("destroyed: 1", scene.Status());
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Limb(scene, 2).GetComponent<HingeJoint2D>().enabled);
		Assert.Contains("plays voice 6", output.ToString());
		// Screen clicks are ignored during the knockout; after 4.1 s the old figure is destroyed,
		// a new one is active and time is back to 1.
		scene.Run("click Store");
		Assert.StartsWith("shown: Play", scene.Status());
		scene.Run("wait 4.1");
		Assert.False(figure);
		Assert.True(scene.buttons.clones[0].activeSelf);
		Assert.Equal(1, Time.timeScale);
	}

	[Fact]
	public void EveryThirdKnockoutShowsAnAd()
	{
		var scene = Playing();
		// Starts from one saved knockout; lifting child 0 to y = 31 causes the next one, and only
		// the third prints an ad line.
		PlayerPrefs.SetInt("Destroyed", 1);
		for (int knockout = 2; knockout <= 3; knockout++)
		{
			Limb(scene, 0).localPosition = new Vector3(0, 31, 0);
			scene.Run("wait 4.1");
			Assert.Contains("destroyed: " + knockout, scene.Status());
			Assert.Equal(knockout == 3, output.ToString().Contains("ad: "));
		}
	}

	[Fact]
	public void IdleFigureIsNudgedAndSpeaksAndMenuFiguresHop()
	{
		var scene = Start();
		// The menu figure's child 1 first hops near 3 s with an upward speed of 10 to 19, keeps it
		// until 5.4 s, and by 6.1 s hops again at least 10 faster.
		var body = scene.buttons.menustickman[0].transform.GetChild(1).GetComponent<Rigidbody2D>();
		scene.Run("wait 2.9");
		Assert.Equal(0, body.velocity.y);
		scene.Run("wait 0.2");
		float firstHop = body.velocity.y;
		Assert.InRange(firstHop, 10, 19);
		scene.Run("wait 2.3");
		Assert.Equal(firstHop, body.velocity.y);
		scene.Run("wait 0.7");
		Assert.True(body.velocity.y >= firstHop + 10);
		scene.Run("click Play");
		// After 5.1 s of no touches in play, the free voice plays and the figure's child 0 gets an
		// upward nudge of 10 to 15.
		scene.Run("wait 5.1");
		Assert.Contains("plays free voice", output.ToString());
		Assert.InRange(Limb(scene, 0).GetComponent<Rigidbody2D>().velocity.y, 10, 15);
	}

	[Fact]
	public void MouthTalksWhileAVoicePlaysAndAScreenSwitchStopsIt()
	{
		var scene = Start();
		scene.Run("click Play");
		Assert.StartsWith("talking mouth", GameController.mouth[0].sprite.name);
		scene.Run("click Pause");
		Assert.False(scene.game.voiceOver.isPlaying);
	}

	[Fact]
	public void WatchedVideoPaysAndVunglePaysOnceAndGivesTheSoundBack()
	{
		// A ready Unity Ads video pays 100; with it not ready, the sound is muted and adShowing
		// set until the ad ends one frame later, paying 100 more. A direct Vungle.playAd
		// afterwards pays nothing.
		var scene = Start();
		scene.Run("click WatchVideoCoins");
		Assert.Contains("coins: 100 |", scene.Status());
		Advertisement.ready = false;
		scene.buttons.WatchVideoCoins();
		Assert.Equal(0, AudioListener.volume);
		Assert.True(AppController.adShowing);
		scene.Run("wait 1");
		Assert.Contains("coins: 200 |", scene.Status());
		Assert.Equal(1, AudioListener.volume);
		Assert.False(AppController.adShowing);
		Vungle.playAd(VungleScript.vunglePlacementID);
		scene.Run("wait 0.1");
		Assert.Contains("coins: 200 |", scene.Status());
	}

	[Fact]
	public void CoinStoreAnswersUnpaidUnlessPaidThenGivesCoinsAndTools()
	{
		// Without payment, product 1 is answered "unpaid" and pays nothing; once paid, products 1
		// to 3 add up to 17000 coins and product 4 unlocks all three tools.
		var scene = Start();
		scene.Run("click InAppProduct 1");
		Assert.Contains("answer: unpaid", output.ToString());
		Assert.Contains("coins: 0 |", scene.Status());
		UnityPurchasing.paid = true;
		scene.Run("click InAppProduct 1");
		scene.Run("click InAppProduct 2");
		scene.Run("click InAppProduct 3");
		Assert.Contains("coins: 17000 |", scene.Status());
		scene.Run("click InAppProduct 4");
		scene.Run("click Store");
		Assert.EndsWith("coins: 17000 | Level : 1 | bar: 0.00 | destroyed: 0 | tools: PLAY, PLAY, PLAY", scene.Status());
	}

	[Fact]
	public void RateUsMoreGamesAndLeaderboardOpen()
	{
		// Lines come out in click order; the leaderboard is still shown after a failed sign-in.
		var scene = Start();
		scene.Run("click RateUs");
		scene.Run("click MoreGames");
		scene.Run("click LeaderBoard");
		Assert.Equal(new[] { "open URL: " + AdsIds.reviewUrl, "open URL: " + AdsIds.moreGames, "sign-in: failed", "leaderboard shown" },
			output.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Select(l => l.Trim()));
	}

	[Fact]
	public void InterstitialChainCachesWhatHasNoAdThenShowsItNextTime()
	{
		// The first clear (level 2, 39 hits) caches Chartboost and preloads AppLovin before Unity
		// Ads shows; the level 4 clear then shows the cached Chartboost ad.
		var scene = Playing(2, 39);
		scene.Run("tap " + head);
		scene.Run("wait 3.1");
		string[] first = { "ad: Chartboost interstitial cached", "ad: AppLovin interstitial preloaded", "ad: Unity Ads interstitial shown" };
		Assert.Equal(first, output.ToString().Split('\n').Select(l => l.Trim()).Where(l => l.StartsWith("ad:")));
		PlayerPrefs.SetInt("Level", 4);
		PlayerPrefs.SetInt("totalHits", 79);
		scene.Run("tap " + head);
		scene.Run("wait 3.1");
		Assert.EndsWith("ad: Chartboost interstitial shown", output.ToString().Trim());
		// With Unity Ads and AppLovin both not ready, the level 6 clear plays Vungle and gives the
		// sound back; the three clears pay 30, 50 and 70.
		Advertisement.ready = false;
		AppLovin.interstitialPreloaded = false;
		PlayerPrefs.SetInt("Level", 6);
		PlayerPrefs.SetInt("totalHits", 119);
		scene.Run("tap " + head);
		scene.Run("wait 2.1");
		Assert.Contains("ad: Vungle", output.ToString());
		Assert.Equal(1, AudioListener.volume);
		Assert.Contains("coins: " + (30 + 50 + 70) + " |", scene.Status());
	}

	[Fact]
	public void NoTouchIsNeitherBeganNorEnded()
	{
		// With an empty touch list, the reported phase is neither Began nor Ended.
		Input.touches = new Touch[0];
		Assert.DoesNotContain(Utility.getTouched_Phase2D(), new[] { TouchPhase.Began, TouchPhase.Ended });
	}
}
