// The two levels of the game, built in code as the engine's scene files would hold them: the objects,
// names, tags, components and inspector values the scripts rely on. Art and sound are blank
// placeholders named after the field they fill. Sizes are in world units; the camera shows 40 x 22.5.
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds both levels in code. register hands each builder to the engine under its level name, and
/// the start calls register before its first Engine.loadLevel.
/// </summary>
public static class Levels {

	public static void register(){
		Engine.registerLevel("splash", buildSplash);
		Engine.registerLevel("game", buildGame);
	}

	/// <summary>
	/// The splash needs only the camera and its control script, whose two fields get plain sprite
	/// objects at the root.
	/// </summary>
	static void buildSplash(){
		camera();
		SplashControl control = add<SplashControl>(make("Splash", null));
		control.splash1 = sprite("splash1", null);
		control.splash2 = sprite("splash2", null);
	}

	/// <summary>
	/// Objects are made before the scripts that hold them, so each field is set right after its
	/// script is added. The names "timer" and "Main Scripts" matter beyond this method, because the
	/// tests find those objects by name.
	/// </summary>
	static void buildGame(){
		camera();
		// The background list gets objects passed through Engine.prefab, as the balloons,
		// particles and inmates below do. The HUD's objects stay as built.
		BgScript bg = add<BgScript>(make("Bg", null));
		bg.bgs.Add(background("bg_cafeteria"));
		bg.bgs.Add(background("bg_yard"));

		GameObject red = dealer("red");
		GameObject vee = dealer("vee");
		GameObject cigaretteButton = itemButton("botao_cigarro");
		GameObject makeupButton = itemButton("botao_makeup");
		GameObject nicky = powerUpIcon("nicky");
		GameObject crazyeyes = powerUpIcon("crazyeyes");
		GameObject piper = powerUpIcon("piper");

		GameObject timer = make("timer", null);
		add<TimerScript>(timer).TimerMask = sprite("TimerMask", timer.transform);
		GameObject combo = make("combo", null);
		// The same combo object goes to the HUD here and to ScoreScript below, so both work on one
		// text.
		combo.AddComponent<TextMesh>();
		combo.AddComponent<Renderer>();
		GameObject logo = sprite("logo", null);
		// With the camera at the origin and a half height of 11.25, y 15 puts the logo above the
		// top edge of the view.
		logo.transform.position = new Vector3(0, 15, 0);

		HUDScript hud = add<HUDScript>(make("Game HUD", null));
		hud.timer = timer;
		hud.red = red;
		hud.vee = vee;
		hud.nicky = nicky;
		hud.piper = piper;
		hud.crazyeyes = crazyeyes;
		hud.comboText = combo;
		hud.cigaretteButton = cigaretteButton;
		hud.makeupButton = makeupButton;

		// These walkers get no size, so they carry no collider and keep their default tag.
		GameObject nickyWalker = walker("Nicky", null);
		GameObject crazyeyesWalker = walker("Crazy Eyes", null);
		GameObject piperWalker = walker("Piper", null);
		GameObject mendez = walker("Mendez", null);
		// The Inmates object starts empty and is handed to InmatesController as its container.
		GameObject inmates = make("Inmates", null);

		GameObject main = make("Main Scripts", null);
		main.AddComponent<AudioSource>();
		// First, so that on a first run the language and music are set before the menu opens.
		add<SettingsScript>(main);
		MainGuiScript mainGui = add<MainGuiScript>(main);
		mainGui.logo = logo;
		mainGui.GameHUD = hud.gameObject;
		add<TrophyScript>(main);
		TutorialScript tutorial = add<TutorialScript>(main);
		// Pages are named step1 to step11. The tutorial test counts on there being eleven and on
		// these names.
		for(int page = 1; page <= 11; page++){
			tutorial.steps.Add(placeholder<Texture>("step" + page));
		}
		GameGuiScript gameGui = add<GameGuiScript>(main);
		gameGui.GameHUD = hud.gameObject;
		// These are badge thresholds. The rule tests set saved totals at or one below them: a
		// maquiagem_entregue of 1000 earns Avon, while a cigarro_entregue of 1499 does not earn
		// Lucky.
		gameGui.numBadgeAvon = 1000;
		gameGui.numBadgeLucky = 1500;
		gameGui.numBadgeRed = 25000;
		gameGui.numBadgeVee = 50000;
		gameGui.numBadgeBoth = 150000;
		gameGui.numBadgeNicky = 20;
		gameGui.numBadgePiper = 50;
		add<TouchScript>(main).enabled = false;

		InmatesController inmatesController = add<InmatesController>(main);
		inmatesController.inmatesContainer = inmates;
		GameObject cigaretteBalloon = balloon("cigaretteBalloon");
		GameObject makeupBalloon = balloon("makeupBalloon");
		GameObject particleRight = Engine.prefab(sprite("particleRight", null));
		GameObject particleWrong = Engine.prefab(sprite("particleWrong", null));
		foreach(string name in new string[]{ "inmate_blonde", "inmate_tall", "inmate_short" }){
			// Each inmate is a walker with a 5 by 12 collider, left untagged. All of them hold the
			// same balloon and particle objects made just above.
			InmateScript inmate = add<InmateScript>(walker(name, new Vector2(5, 12)));
			inmate.cigaretteBalloon = cigaretteBalloon;
			inmate.makeupBalloon = makeupBalloon;
			inmate.particleRight = particleRight;
			inmate.particleWrong = particleWrong;
			// The AudioSource is added before the object is passed to Engine.prefab for the
			// controller's list.
			inmate.gameObject.AddComponent<AudioSource>();
			inmatesController.baseInmates.Add(Engine.prefab(inmate.gameObject));
		}
		add<ScoreScript>(main).comboText = combo;

		PowerUpsController powerUps = add<PowerUpsController>(main);
		powerUps.nicky = nickyWalker;
		powerUps.crazyeyes = crazyeyesWalker;
		powerUps.piper = piperWalker;
		powerUps.mendez = mendez;
		// These lookups depend on powerUpIcon naming its children "mask" and "balao"; renaming
		// either one there breaks the lookup here.
		powerUps.maskNicky = nicky.transform.Find("mask").gameObject;
		powerUps.maskCrazyeyes = crazyeyes.transform.Find("mask").gameObject;
		powerUps.maskPiper = piper.transform.Find("mask").gameObject;
		powerUps.balaoNicky = nicky.transform.Find("balao").gameObject;
		powerUps.balaoCrazyeyes = crazyeyes.transform.Find("balao").gameObject;
		powerUps.balaoPiper = piper.transform.Find("balao").gameObject;
		// The rule tests show nine makeup items filling Nicky's mask to 0.9 of its range (nine of
		// these ten), and Piper becoming available at fifteen items.
		powerUps.valueNeededBase = 10;
		powerUps.valueNeededPiperBase = 15;
		add<HiScoresController>(main);
		add<BadgesManager>(main);
	}

	static void camera(){
		GameObject camera = make("Main Camera", null);
		camera.tag = "MainCamera";
		// An orthographic size of 11.25 is half the view's height of 22.5 world units.
		camera.AddComponent<Camera>().orthographicSize = 11.25f;
		// At z -10 the camera sits in front of the objects built here, which stay at z 0.
		camera.transform.position = new Vector3(0, 0, -10);
	}

	static GameObject make(string name, Transform parent){
		GameObject o = new GameObject(name);
		// A null parent leaves the object at the root of the level.
		o.transform.parent = parent;
		return o;
	}

	static GameObject sprite(string name, Transform parent){
		GameObject o = make(name, parent);
		o.AddComponent<SpriteRenderer>();
		return o;
	}

	/// <summary>
	/// Sets the tag that the screen print shows in brackets after an object's name, then adds a
	/// collider of the given width and height.
	/// </summary>
	static void box(GameObject o, string tag, float width, float height){
		o.tag = tag;
		o.AddComponent<Collider2D>().size = new Vector2(width, height);
	}

	// Placed at the top centre of the screen, it covers the whole screen.
	static GameObject background(string name){
		GameObject bg = sprite(name, null);
		// 41 by 46 is wider than the 40-unit view and more than twice its 22.5 height.
		box(bg, "bg", 41, 46);
		return Engine.prefab(bg);
	}

	// Tall enough to reach into the screen from low in it, where the HUD puts them in play.
	static GameObject dealer(string name){
		GameObject dealer = sprite(name, null);
		box(dealer, "dealer", 10, 24);
		return dealer;
	}

	/// <summary>
	/// A button is a bare parent holding a "normal" sprite that shows and a "pressed" sprite made
	/// inactive.
	/// </summary>
	static GameObject itemButton(string name){
		GameObject button = make(name, null);
		sprite("normal", button.transform);
		sprite("pressed", button.transform).SetActive(false);
		return button;
	}

	static GameObject powerUpIcon(string name){
		GameObject icon = sprite(name, null);
		box(icon, "powerup", 4, 6);
		sprite("mask", icon.transform);
		// The balloon child sits 4 units above the icon.
		sprite("balao", icon.transform).transform.localPosition = new Vector3(0, 4, 0);
		return icon;
	}

	static GameObject balloon(string name){
		GameObject balloon = sprite(name, null);
		box(balloon, "balao", 3, 3);
		return Engine.prefab(balloon);
	}

	// A character: an animator and sprites that keep their sorting order, and a collider if sized.
	static GameObject walker(string name, Vector2? size){
		GameObject walker = make(name, null);
		walker.AddComponent<Animator>();
		// Without a size the walker keeps its default tag and gets no collider; with a size, box
		// also sets its tag to "Untagged".
		if(size.HasValue){
			box(walker, "Untagged", size.Value.x, size.Value.y);
		}
		foreach(string part in new string[]{ "body", "head" }){
			add<SortingOrderUpdate>(sprite(part, walker.transform));
		}
		return walker;
	}

	// A script with every art and sound field the inspector would fill given a blank placeholder.
	static T add<T>(GameObject o) where T : Component, new(){
		T script = o.AddComponent<T>();
		// GetFields returns public fields only, static ones included. Value-type fields are never
		// null, so they are never touched, and fields of any other type, such as GameObject ones,
		// stay null for the caller to set.
		foreach(FieldInfo field in typeof(T).GetFields()){
			// A field already set by the script's own initializer keeps its value. Anything the
			// caller assigns after add returns overrides what is filled here.
			if(field.GetValue(script) != null){
				continue;
			}
			// Styles are made directly and named after their field. The tests find controls on the
			// printed screen by names of this kind, such as configButtonStyle.
			if(field.FieldType == typeof(GUIStyle)){
				GUIStyle style = new GUIStyle();
				style.name = field.Name;
				field.SetValue(script, style);
			} else if(field.FieldType == typeof(Texture)){
				field.SetValue(script, placeholder<Texture>(field.Name));
			} else if(field.FieldType == typeof(AudioClip)){
				field.SetValue(script, placeholder<AudioClip>(field.Name));
			} else if(field.FieldType == typeof(Material)){
				field.SetValue(script, placeholder<Material>(field.Name));
			} else if(field.FieldType == typeof(GUISkin)){
				field.SetValue(script, placeholder<GUISkin>(field.Name));
			}
		}
		return script;
	}

	/// <summary>
	/// The new() constraint limits T to types with a public parameterless constructor; the asset's
	/// only content is its name.
	/// </summary>
	static T placeholder<T>(string name) where T : Object, new(){
		T asset = new T();
		asset.name = name;
		return asset;
	}
}
