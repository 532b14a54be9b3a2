// The host's part, as Unity would play it: builds the scene and its prefabs in code (names and inspector values
// as the scripts expect), steps frames and turns the player's commands into touches and button presses.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Game
{
	public const float Frame = 1f / 30;

	public Manager manager;
	public BattleManager btl;
	public AdManager ads;
	Text message;
	string messageShown = "";

	// Loads the scene (every Awake) and plays its first frame (every Start).
	public static Game Start(string prefsFile)
	{
		Engine.PrefsFile = prefsFile;
		var game = new Game();
		Engine.Load(game.Build);
		game.Step();
		return game;
	}

	// One frame; a line the girl says is written as it comes, since it shows only for half a second.
	public void Step()
	{
		Engine.Step(Frame);
		var said = message.gameObject.activeInHierarchy ? message.text : "";
		if (said != messageShown && said != "") Engine.Log("Message_Text: " + said);
		messageShown = said;
	}

	// One command, then one frame; false when the game should stop.
	public bool Command(string line)
	{
		var words = line.Split(new[] { ' ' }, System.StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		float number = 1;
		if (words.Length > 1 && !float.TryParse(words[1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out number)) number = -1;
		int count = (int)number;
		switch (words[0]) {
			case "tap":
				for (int i = 0; i < count; i++) {
					if (i > 0) Step();
					Touch();
				}
				break;
			case "lvup": btl.TapLvUp(); break;
			case "unlock":
				// a lock button is left only while a helper is still to be bought
				if (btl.helperBuyID < btl.helperLockBtn.Length) btl.HelperLockRelease();
				break;
			case "helper":
				var helper = GameObject.Find("Helper_" + count);
				if (helper != null) helper.SendMessage("HelperLvUp");
				break;
			case "window":
				if (count == 0 || count == 1 || count == 3) manager.WindowChange(count);
				break;
			case "ad": ads.AdAct(); break;
			case "back": Engine.keys.Add(KeyCode.Escape); break;
			case "wait":
				for (int i = 1; i < System.Math.Round(number / Frame); i++) Step();
				break;
			case "quit": return false;
			default: Engine.Log("commands: tap [n], lvup, unlock, helper N, window N, ad, back, wait S, quit"); break;
		}
		Step();
		Engine.keys.Clear();
		return !Engine.quit;
	}

	// A touch lands on the title while it shows, else on the girl while her colliders are on.
	void Touch()
	{
		if (manager.TitleOn) {
			manager.TitleTap();
			return;
		}
		var body = GameObject.Find("EnemyBody");
		if (body != null && body.GetComponent<BoxCollider2D>().enabled) btl.TapAct();
	}

	// Every active Text that shows something, in scene order.
	public string Screen()
	{
		return string.Join("\n", Engine.objects.Where(o => o.activeInHierarchy).Select(o => o.GetComponent<Text>())
			.Where(t => t != null && t.text != "").Select(t => t.name + ": " + t.text));
	}

	static GameObject Make(string name, Transform parent, float x = 0, float y = 0, float scaleX = 1, float scaleY = 1)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		go.transform.localScale = new Vector3(scaleX, scaleY, 1);
		go.transform.SetParent(parent, true);
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		var label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	void Build()
	{
		var managerObj = new GameObject("Manager");
		manager = managerObj.AddComponent<Manager>();
		btl = managerObj.AddComponent<BattleManager>();
		managerObj.AddComponent<AudioSource>();
		managerObj.AddComponent<SoundManager>();
		var effects = managerObj.AddComponent<EffectManager>();
		ads = managerObj.AddComponent<AdManager>();

		var canvas = Make("Canvas_Main", null).transform;
		foreach (var name in new[] { "HP_Text", "Time_Text", "Coin_Text", "Average_Text" }) Label(name, canvas);
		message = Label("Message_Text", Make("MessagePanel", canvas).transform);
		Label("Name_Text", Make("NamePanel", canvas).transform);

		var window0 = Make("Window_0", canvas);
		Label("KoNavi_Text", window0.transform);
		Label("CoinNavi_Text", window0.transform);
		var window1 = Make("Window_1", canvas);
		for (int i = 1; i <= 7; i++) {
			var st = Make("PlayerStObj" + i, window1.transform).transform;
			foreach (var name in new[] { "CharaName_Text", "CharaAtk_Text", "LvNum_Text", "LvUpCoin_Text" }) Label(name, st);
			Label("LvUpBtn_Text", Make("Btn_LvUp", st).AddComponent<Button>().transform);
			if (i > 1) Label("Lock_Text", Make("Btn_Lock", st).AddComponent<Button>().transform, "ロック中");
			Label("AtkRate_Text", Make("AtkRate_Icon", st).transform);
			Label("LvUpNavi_Text", st);
		}
		var window3 = Make("Window_3", canvas);
		foreach (var name in new[] { "AtkMaxRate_Text", "KOcount_Text", "TapCount_Text", "GetCoinTotal_Text", "FirstTime_Text" }) Label(name, window3.transform);
		var title = Make("Title_Panel", canvas);
		Label("Title_Text", title.transform, "美少女をタップしてスタート");

		Make("EnemyHPbar", null, -2, 8, 2, 0.2f);
		Make("EnemyTimebar", null, -2, 7.5f, 2, 0.2f);

		Make("Helper_1", null, -4, -7).AddComponent<Helper_1>();
		Make("Helper_2", null, -2, -7).AddComponent<Helper_2>();
		var helper3 = Make("Helper_3", null, -0.5f, 9);
		helper3.AddComponent<Helper_3>();
		Make("Helper_4", null, 2, -7).AddComponent<Helper_4>();
		var helper5 = Make("Helper_5", null, 0.5f, 9);
		helper5.AddComponent<Helper_5>();
		Make("Helper_6", null, 4, -7).AddComponent<Helper_6>();
		foreach (var faller in new[] { helper3, helper5 }) {
			faller.AddComponent<Rigidbody2D>();
			faller.AddComponent<BoxCollider2D>();
		}
		var wallTop = Make("WallTop", null, 0, 13, 40, 1);
		wallTop.tag = "WallTop";
		wallTop.AddComponent<BoxCollider2D>();
		var wallLower = Make("WallLower", null, 0, -13, 40, 1);
		wallLower.tag = "WallLower";
		wallLower.AddComponent<BoxCollider2D>();

		// Prefabs
		var enemy = Make("Enemy", null, 0, 1.8f);
		Make("EnemyHairBack", enemy.transform, 0, 4.5f, 2.4f, 2.4f).AddComponent<SpriteRenderer>();
		var body = Make("EnemyBody", enemy.transform, 0, 1.8f, 3, 6);
		body.AddComponent<SpriteRenderer>();
		body.AddComponent<BoxCollider2D>();
		var face = Make("EnemyFace", enemy.transform, 0, 4.3f, 2, 2);
		face.tag = "EnemyFace";
		face.AddComponent<SpriteRenderer>();
		face.AddComponent<CircleCollider2D>();
		Make("EnemyHairFront", enemy.transform, 0, 4.8f, 2.4f, 2.4f).AddComponent<SpriteRenderer>();

		var coin = Make("Coin", null);
		coin.AddComponent<Rigidbody2D>();
		Label("Coin_Text", coin.transform);

		var word = Make("AtkText", null);
		word.tag = "AtkText";
		word.AddComponent<Text>();
		word.AddComponent<BtlText>().coinObj = Engine.Prefab(coin);
		word.AddComponent<Rigidbody2D>();

		var damage = Make("DamageText", null);
		Label("BtlText", damage.transform);
		Label("BtlTextBack", damage.transform);

		var image = Make("EffectImg", null);
		image.AddComponent<SpriteRenderer>();
		var spark = Make("EffectSpark", null);
		spark.AddComponent<Effect2>().effectObj = Engine.Prefab(image);
		var effect = Make("Effect", null);
		effect.AddComponent<Effect1>().effectObj = Engine.Prefab(spark);

		// Inspector values
		manager.titleObj = title;
		manager.windowObj = new[] { window0, window1, null, window3 };
		btl.charaAllNum = 7;
		btl.tapLVmax = 1000;
		btl.randBodyAllNum = 2;
		btl.randFaceAllNum = 2;
		btl.randHairAllNum = 2;
		btl.enemyObj = Engine.Prefab(enemy);
		btl.atkTextObj = Engine.Prefab(word);
		btl.damageTextObj = Engine.Prefab(damage);
		effects.btlEffect = new[] { Engine.Prefab(effect) };
	}
}
