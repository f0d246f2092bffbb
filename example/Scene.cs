using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the objects that the game's Unity scene holds, with blank placeholder sprites and clips,
/// wakes them and plays the player's taps, drags and button clicks as frames.
/// </summary>
public class Scene
{
	public const float frameSeconds = 0.02f;
	// Limb layout of a figure: name, x, y, width, height, bones. The body is the center.
	static readonly (string name, float x, float y, float w, float h, int bones)[] limbs =
	{
		("Body", 0, 0.4f, 0.4f, 1.2f, 0), ("Head", 0, 1.5f, 0.8f, 0.8f, 0),
		("Left Arm", -0.8f, 0.6f, 1, 0.3f, 1), ("Right Arm", 0.8f, 0.6f, 1, 0.3f, 1),
		("Left Leg", -0.35f, -0.9f, 0.3f, 1.2f, 2), ("Right Leg", 0.35f, -0.9f, 0.3f, 1.2f, 2)
	};
	public ButtonController buttons;
	public GameController game;
	GameObject[] shown;

	static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var g = new GameObject(name);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3(x, y, 0);
		return g;
	}

	static GameObject[] Objects(string name, int count, Transform parent = null)
	{
		return Enumerable.Range(0, count).Select(i => Make(name + " " + i, parent)).ToArray();
	}

	// Buy, select, and the equipped mark.
	static GameObject[] WearButtons(string name, Transform parent)
	{
		return new[] { "Buy ", "Select ", "Equipped " }.Select(b => Make(b + name, parent)).ToArray();
	}

	static Sprite[] Sprites(string name, int count)
	{
		return Enumerable.Range(0, count).Select(i => new Sprite { name = name + " " + i }).ToArray();
	}

	static AudioClip[] Clips(string name, int count, float length)
	{
		return Enumerable.Range(0, count).Select(i => new AudioClip { name = name + " " + i, length = length }).ToArray();
	}

	static T Add<T>(string name, Transform parent = null) where T : Component, new()
	{
		return Make(name, parent).AddComponent<T>();
	}

	public Scene()
	{
		Add<Camera>("Main Camera");
		var gameObject = Make("Game Controller");
		game = gameObject.AddComponent<GameController>();
		gameObject.AddComponent<AudioSource>();
		game.boneBreak = Add<AudioSource>("Bone Break", gameObject.transform);
		game.destroyed = Add<AudioSource>("Destroyed", gameObject.transform);
		game.destroyed.clip = Clips("destroyed", 1, 1)[0];
		game.voiceOver = Add<AudioSource>("Voice Over", gameObject.transform);
		game.boneShown = Add<AudioSource>("Bone Shown", gameObject.transform);
		game.hit = Clips("hit", 3, 0.3f);
		game.boneBreaking = Clips("bone break", 2, 0.5f);
		game.hitVoiceOvers = Clips("hit voice", 2, 1);
		game.freeVoiceOvers = Clips("free voice", 2, 1);
		game.voiceOvers = Clips("voice", 7, 1.5f);
		game.boneShowing = Clips("bone shown", 2, 0.5f);
		game.expressions = Sprites("mouth", 3);
		game.talkingExpressions = Sprites("talking mouth", 3);
		game.destroyedParticle = Make("Destroyed Particle");
		game.destroyedParticle.SetActive(false);
		game.clickedParticle = Objects("Clicked Particle", 3);
		ButtonController.ArrayStatus(game.clickedParticle, false);
		game.levelCleared = new[] { Make("Level Cleared") };
		game.newLevel = new[] { Make("New Level") };
		ButtonController.ArrayStatus(game.levelCleared, false);
		ButtonController.ArrayStatus(game.newLevel, false);
		game.levelNumber = Add<Text>("Level Text");
		game.destroyedText = Add<Text>("Destroyed Text");
		game.levelBar = Add<Image>("Level Bar");
		game.totalBones = limbs.Sum(l => l.bones);

		buttons = Add<ButtonController>("Button Controller");
		buttons.gameController = game;
		var panels = new[] { "Play", "Pause", "Upgrades", "Coins", "Store", "Main Menu", "Character Selection" }.Select(n => Make(n)).ToArray();
		buttons.gamePlayPannel = panels[0]; buttons.pausePannel = panels[1]; buttons.upgradePannel = panels[2];
		buttons.inAppPannel = panels[3]; buttons.itemsPannel = panels[4]; buttons.mainMenuPannel = panels[5];
		buttons.characterSelectionPannel = panels[6];
		Transform upgrades = buttons.upgradePannel.transform;
		buttons.hatButtons = WearButtons("Hat", upgrades);
		buttons.glovesButtons = WearButtons("Gloves", upgrades);
		buttons.shoesButtons = WearButtons("Shoes", upgrades);
		buttons.hatsPrices = new[] { 0, 100, 200 };
		buttons.glovesPrices = new[] { 0, 100, 200 };
		buttons.shoesPrices = new[] { 0, 100, 200 };
		buttons.hatsPriceText = Add<Text>("Hats Price", upgrades);
		buttons.glovesPriceText = Add<Text>("Gloves Price", upgrades);
		buttons.shoesPriceText = Add<Text>("Shoes Price", upgrades);
		buttons.hats = Sprites("hat", 3);
		buttons.gloves = Sprites("gloves", 3);
		buttons.shoes = Sprites("shoes", 3);
		buttons.coinsText = Add<Text>("Coins Text");
		buttons.empty = Make("empty");
		buttons.item = Make("Item");
		buttons.itemSprites = Sprites("tool", 3);
		buttons.itemsPrices = new[] { 200, 500, 1000 };
		buttons.itemPrice = Enumerable.Range(0, 3).Select(i => Add<Text>("Tool Price " + i, buttons.itemsPannel.transform)).ToArray();
		for (int i = 0; i < 3; i++) buttons.itemPrice[i].text = "" + buttons.itemsPrices[i];
		buttons.tools = Objects("Tool", 3);
		for (int i = 0; i < 3; i++)
		{
			GameObject tool = buttons.tools[i];
			tool.tag = "Tool";
			tool.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
			tool.AddComponent<Rigidbody2D>().mass = i + 1;
			tool.AddComponent<Animator>();
			var draging = tool.AddComponent<Draging>();
			draging.spriteToChange = Sprites("tool " + i, 2);
			tool.AddComponent<SpriteRenderer>().sprite = draging.spriteToChange[0];
			draging.clickOn = Make("Grab Mark " + i, tool.transform);
			draging.clickOn.SetActive(false);
		}
		buttons.notEnoughCoins = Make("Not Enough Coins");
		buttons.notEnoughCoins.AddComponent<NoCoins>().coins = Add<Animator>("Coin", buttons.notEnoughCoins.transform);
		buttons.notEnoughCoins.SetActive(false);

		buttons.placedCharacter = Make("Dressed Stickman");
		buttons.placedStickman = buttons.placedCharacter.AddComponent<StickMan>();
		buttons.placedStickman.hat = Add<SpriteRenderer>("Hat", buttons.placedCharacter.transform);
		buttons.placedStickman.gloves = new[] { Add<SpriteRenderer>("Left Glove", buttons.placedCharacter.transform), Add<SpriteRenderer>("Right Glove", buttons.placedCharacter.transform) };
		buttons.placedStickman.shoes = new[] { Add<SpriteRenderer>("Left Shoe", buttons.placedCharacter.transform), Add<SpriteRenderer>("Right Shoe", buttons.placedCharacter.transform) };
		buttons.placedCharacter.SetActive(false);
		buttons.menustickman = new[] { MenuFigure("Menu Stickman") };
		buttons.selectionStickman = Enumerable.Range(0, 3).Select(i => MenuFigure("Selection Stickman " + i)).ToArray();
		buttons.characters = new[] { Character(0), Character(1) };

		Make("MyIAPManager").AddComponent<MyIAPManager>();
		Make("Vungle").AddComponent<VungleScript>();
		shown = panels.Concat(buttons.hatButtons).Concat(buttons.glovesButtons).Concat(buttons.shoesButtons).Concat(buttons.tools).Concat(buttons.tools.Select(t => t.GetComponent<Draging>().clickOn))
			.Concat(new[] { buttons.notEnoughCoins, game.levelCleared[0], game.newLevel[0] }).ToArray();
		PlayerLoop.LoadScene();
		Frame();
	}

	static GameObject MenuFigure(string name)
	{
		var root = Make(name);
		Make("Head", root.transform, 0, 1.5f);
		Make("Body", root.transform, 0, 0.4f).AddComponent<Rigidbody2D>();
		root.AddComponent<StickManPositions>();
		return root;
	}

	// A character prefab: an inactive root whose limbs carry Drag, a collider, a body and, but for
	// the body, a joint; arms have one bone and legs two. The head holds the mouth and eye shine.
	static GameObject Character(int number)
	{
		var root = Make("Stickman " + number);
		root.SetActive(false);
		var parts = limbs.Select(l => Make(l.name, root.transform, l.x, l.y)).ToArray();
		var mouth = Add<SpriteRenderer>("Mouth", parts[1].transform);
		var shine = Objects("Eye Shine", 2, parts[1].transform);
		ButtonController.ArrayStatus(shine, false);
		var boneBreak = new Sprite { name = "broken bone" };
		for (int i = 0; i < limbs.Length; i++)
		{
			GameObject limb = parts[i];
			limb.AddComponent<BoxCollider2D>().size = new Vector2(limbs[i].w, limbs[i].h);
			limb.AddComponent<Rigidbody2D>();
			if (i > 0) limb.AddComponent<HingeJoint2D>();
			var drag = limb.AddComponent<Drag>();
			drag.center = parts[0].transform;
			drag.stickmanNumber = number;
			drag.mouth = mouth;
			drag.shine = shine;
			drag.boneBreak = boneBreak;
			drag.check = i == 0;
			if (limbs[i].bones > 0) drag.bone = Add<SpriteRenderer>("Bone", limb.transform);
			if (limbs[i].bones > 1) drag.secondBone = Add<SpriteRenderer>("Second Bone", limb.transform);
		}
		return root;
	}

	void Frame(params Touch[] touches)
	{
		Input.touches = touches;
		PlayerLoop.Frame(frameSeconds);
		Input.touches = new Touch[0];
	}

	static Touch At(TouchPhase phase, float x, float y)
	{
		return new Touch { phase = phase, position = new Vector2(x, y) };
	}

	public void Tap(float x, float y)
	{
		Frame(At(TouchPhase.Began, x, y));
		Frame(At(TouchPhase.Ended, x, y));
	}

	public void Drag(float x1, float y1, float x2, float y2)
	{
		Frame(At(TouchPhase.Began, x1, y1));
		for (int i = 1; i <= 10; i++) Frame(At(TouchPhase.Moved, x1 + (x2 - x1) * i / 10, y1 + (y2 - y1) * i / 10));
		Frame(At(TouchPhase.Ended, x2, y2));
	}

	public void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / frameSeconds); i++) Frame();
	}

	/// <summary>A button: the public ButtonController method, with an int or an object's name.</summary>
	public void Click(string method, string argument = null)
	{
		var m = typeof(ButtonController).GetMethod(method) ?? throw new ArgumentException("no button " + method);
		var parameters = m.GetParameters();
		object value = parameters.Length == 0 ? null : parameters[0].ParameterType == typeof(int) ? int.Parse(argument) : GameObject.Find(argument);
		m.Invoke(buttons, parameters.Length == 0 ? null : new[] { value });
		Frame();
	}

	/// <summary>Runs one typed command: click Method [n], tap x y, drag x1 y1 x2 y2, wait seconds.</summary>
	public void Run(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		float[] n = words.Skip(1).Select(w => float.TryParse(w, out var f) ? f : 0).ToArray();
		switch (words[0])
		{
			case "click": Click(words[1], words.Length > 2 ? string.Join(" ", words.Skip(2)) : null); break;
			case "tap": Tap(n[0], n[1]); break;
			case "drag": Drag(n[0], n[1], n[2], n[3]); break;
			case "wait": Wait(n[0]); break;
			default: throw new ArgumentException("unknown command: " + words[0]);
		}
	}

	public string Status()
	{
		return "shown: " + string.Join(", ", shown.Where(g => g.activeInHierarchy).Select(g => g.name))
			+ " | coins: " + buttons.coinsText.text + " | " + game.levelNumber.text
			+ " | bar: " + game.levelBar.fillAmount.ToString("0.00") + " | destroyed: " + game.destroyedText.text
			+ (buttons.placedCharacter.activeSelf ? " | wearing: " + buttons.placedStickman.hat.sprite.name + ", " + buttons.placedStickman.gloves[0].sprite.name + ", " + buttons.placedStickman.shoes[0].sprite.name : "")
			+ (buttons.itemsPannel.activeSelf ? " | tools: " + string.Join(", ", buttons.itemPrice.Select(t => t.text)) : "");
	}
}
