// The start: plays the host's part. It builds the game scene in code as the engine would load it, runs frames,
// and reads lines: a GameMgr public method's name presses that button, "wait N" runs N frames.
// After each line it prints what the screen shows. An optional argument names the data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;

public static class Host {
	static void Main(string[] args) {
		GameMgr mgr = Build(args.Length > 0 ? args[0] : "data");
		Console.WriteLine(Press(mgr, "wait 1"));
		string line;
		while ((line = Console.ReadLine()) != null) {
			Console.WriteLine(Press(mgr, line.Trim()));
		}
	}

	// A new launch: the scene as the engine loads it, before its first frame.
	public static GameMgr Build(string data_path) {
		Engine.Clear();
		Directory.CreateDirectory(data_path);
		Application.persistentDataPath = data_path;
		RewardBasedVideoAd.Instance = new RewardBasedVideoAd();

		GameMgr mgr = new GameObject("GameMgr").AddComponent<GameMgr>();
		mgr.m_Camera = new GameObject("Camera");
		mgr.m_Camera.transform.position = new Vector3(0, 2, -10);
		mgr.m_Camera.AddComponent<Follow>();
		mgr.m_Camera.AddComponent<Moments.Recorder>();

		mgr.PlayerGo = new GameObject("Player");
		mgr.PlayerGo.AddComponent<PlayerController>();
		mgr.PlayerGo.AddComponent<Rigidbody>();
		GameObject pivot = Child(mgr.PlayerGo, "Pivot", 0, 0);
		pivot.AddComponent<Animator>();
		pivot.AddComponent<SkinnedMeshRenderer>();
		Resources.Add(null, mgr.PlayerGo);

		SkinnedMeshRenderer skin = new GameObject("0").AddComponent<SkinnedMeshRenderer>();
		skin.sharedMesh = new Mesh { name = "gymnast" };
		skin.sharedMaterial = new Material { name = "leotard" };
		Resources.Add("chars/0", skin.gameObject);

		// Two levels of four spawns each, in another order than their children.
		for (int level = 0; level < 2; level++) {
			GameObject root = new GameObject("level" + level);
			for (int i = 0; i < 4; i++) {
				Spawn spawn = Child(root, "spawn" + i, 8 * i, 0).AddComponent<Spawn>();
				spawn.order = (i + 1) % 4;
				spawn.type = spawn.order % 3;
				spawn.start = Child(spawn.gameObject, "start", 0, 0);
				spawn.left = Child(spawn.gameObject, "left", -2, 0);
				spawn.right = Child(spawn.gameObject, "right", 6, 0);
			}
			Resources.Add("levels/" + level, root);
		}

		// Every screen, button, panel, text and image on one canvas; LevelGO and LevelObj are the game's to set.
		GameObject canvas = new GameObject("Canvas");
		foreach (FieldInfo f in typeof(GameMgr).GetFields()) {
			bool component = f.FieldType.IsSubclassOf(typeof(Component));
			if ((component || f.FieldType == typeof(GameObject)) && f.GetValue(mgr) == null && !f.Name.StartsWith("Level")) {
				GameObject go = Child(canvas, f.Name, 0, 0);
				if (f.Name.EndsWith("Screen")) {
					go.AddComponent<Animator>();
				}
				if (f.Name == "nextBtn") {
					go.AddComponent<Button>();
				}
				f.SetValue(mgr, component ? go.AddComponent(f.FieldType) : go);
			}
		}
		mgr.TutoPanel1.SetActive(false);
		mgr.TutoPanel2.SetActive(false);
		mgr.FinishedPnl.alpha = 0;
		mgr.newbestTxt.text = "new best";
		mgr.newbestTxt.enabled = false;

		mgr.s_Tricks = Sprites("trick", 3);
		mgr.Tricks_speeds = new float[] { 720, 540, 900 };
		mgr.s_Clocks = Sprites("clock", 2);
		mgr.s_Positions = Sprites("position", 4);
		mgr.ShareGif_messages = new string[] { "Look at my flips!", "Flip after flip!" };
		mgr.ShareScreen_messages = new string[] { "Beat my score!" };
		mgr.rate_url = "https://example.com/rate";
		mgr.fb_url = "https://example.com/fb";
		mgr.tw_url = "https://example.com/tw";
		mgr.android_video_unit = mgr.ios_video_unit = "video-unit";
		mgr.android_interstitial_unit = mgr.ios_interstitial_unit = "interstitial-unit";
		return mgr;
	}

	static GameObject Child(GameObject parent, string name, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	static Sprite[] Sprites(string name, int count) {
		return Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();
	}

	// The handlers whose button the scene holds: a hidden or not interactable button is not pressed.
	static Dictionary<string, string> buttons = new Dictionary<string, string> {
		{ "spawn_next", "nextSpawnBtn" }, { "spawn_prev", "prevSpawnBtn" }, { "player_jump_down", "JumpBtn" }, { "win_next", "nextBtn" }, { "open_screen", "ShareBtn" }
	};

	public static string Press(GameMgr mgr, string line) {
		string[] words = line.Split(' ');
		if (words[0] == "wait" && words.Length == 2) {
			for (int i = int.Parse(words[1]); i > 0; i--) {
				Engine.Frame();
			}
		} else {
			MethodInfo button = typeof(GameMgr).GetMethod(line, Type.EmptyTypes);
			if (button == null || button.DeclaringType != typeof(GameMgr)) {
				return "no button " + line;
			}
			if (buttons.TryGetValue(line, out string field)) {
				GameObject go = Holder(typeof(GameMgr).GetField(field).GetValue(mgr));
				if (!go.activeSelf || go.GetComponent<Button>()?.interactable == false) {
					return field + " is not shown";
				}
			}
			button.Invoke(mgr, null);
		}
		return Show(mgr);
	}

	static GameObject Holder(object v) {
		return v as GameObject ?? (v as Component)?.gameObject;
	}

	// The player, then the screens shown, the shown buttons and panels ("(off)" where a button is not interactable),
	// the texts and the images.
	public static string Show(GameMgr mgr) {
		PlayerController p = (PlayerController)typeof(GameMgr).GetField("currentPlayer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(mgr);
		List<string> line = new List<string> { "no player |" };
		if (p != null) {
			Animator a = p.GetComponentInChildren<Animator>();
			line[0] = p.state + " at " + p.transform.position + " cw=" + p.clockwise + " anim=" + a.GetInteger("anim") + " inverse=" + a.GetBool("inverse") + " |";
		}
		foreach (FieldInfo f in typeof(GameMgr).GetFields()) {
			object v = f.GetValue(mgr);
			GameObject go = Holder(v);
			if (go == null || go.transform.parent == null || go.transform.parent.gameObject.name != "Canvas") {
				continue;
			}
			Animator screen = go.GetComponent<Animator>();
			if (screen != null) {
				if (screen.GetBool("show")) {
					line.Add(f.Name);
				}
			} else if (v is Text t) {
				if (t.enabled && t.text != null) {
					line.Add(f.Name + "=\"" + t.text + "\"");
				}
			} else if (v is Image i) {
				line.Add(f.Name + "=" + i.sprite?.name);
			} else if (v is CanvasGroup c) {
				if (c.alpha > 0) {
					line.Add(f.Name);
				}
			} else if ((v is GameObject || v is Button) && go.activeSelf) {
				line.Add(f.Name + (go.GetComponent<Button>()?.interactable == false ? "(off)" : ""));
			}
		}
		return string.Join(" ", line);
	}
}
