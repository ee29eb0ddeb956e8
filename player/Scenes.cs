// The scenes are not here: the player builds them in code, with the fewest objects and fields that the scripts
// read (inspector values are this file's choice). Prefabs are children of an inactive "Prefabs" object.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>
	/// Buttons and the interface cameras go on this layer, and each interface camera renders only
	/// it: its culling mask is 1 &lt;&lt; 5 = 32.
	/// </summary>
	const int UI_LAYER = 5;
	/// <summary>
	/// Only each character's "Hips" child is put on this layer; the root stays on the default
	/// layer.
	/// </summary>
	const int LIMB_LAYER = 11;

	/// <summary>
	/// Player.Start calls this before Application.LoadLevel(0), so all three slots are filled
	/// before the first load. The indices 0, 1 and 2 are the numbers that the "load" command passes
	/// to Application.LoadLevel.
	/// </summary>
	public static void Register()
	{
		Host.Scenes[0] = Title;
		Host.Scenes[1] = Game;
		Host.Scenes[2] = Samples;
	}

	/// <summary>
	/// Parenting comes before the position, so localPosition is measured from the parent. With a
	/// null parent it is the world position.
	/// </summary>
	static GameObject Make(string name, Vector3 localPosition, Transform parent = null)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static T Add<T>(GameObject go) where T : Component { return go.AddComponent<T>(); }

	/// <summary>
	/// Makes a child object holding one component and returns that component. Callers that need the
	/// object itself use .gameObject.
	/// </summary>
	static T Widget<T>(string name, Transform parent, Vector3 localPosition) where T : Component
	{
		return Add<T>(Make(name, localPosition, parent));
	}

	/// <summary>
	/// The clip carries only a name and no sample data; the scripts can tell clips apart by that
	/// name alone.
	/// </summary>
	static AudioClip Clip(string name) { return new AudioClip { name = name }; }

	static Sprite Art(string name) { return new Sprite { name = name }; }

	/// <summary>
	/// Gives the button a collider, a sprite and a proxy that names the target object and the
	/// method to call on it. The rollover art is the art name plus "Rollover", so "Play" gets
	/// "PlayRollover". Player's "click NAME" command aims at the object's position as the interface
	/// camera sees it.
	/// </summary>
	static GameObject Button(string name, Transform parent, Vector3 localPosition, GameObject target, string function, string art)
	{
		GameObject go = Make(name, localPosition, parent);
		go.layer = UI_LAYER;
		Add<BoxCollider>(go).size = new Vector3(1.5f, 0.8f, 0.2f);
		Add<SpriteRenderer>(go).sprite = Art(art);
		UIButtonTapMessageProxy proxy = Add<UIButtonTapMessageProxy>(go);
		proxy.mTarget = target;
		proxy.mFunctionName = function;
		proxy.mArtRollover = Art(art + "Rollover");
		return go;
	}

	/// <summary>
	/// The name "UICamera" is required: Player.screenPoint finds the camera with
	/// GameObject.Find("UICamera") and falls back to Camera.main only when no object has that name.
	/// </summary>
	static GameObject UICamera(Vector3 position)
	{
		GameObject go = Make("UICamera", position);
		go.layer = UI_LAYER;
		Add<Camera>(go).cullingMask = 1 << UI_LAYER;
		Add<UICameraTapHandler>(go);
		return go;
	}

	/// <summary>
	/// The listener starts at the followed transform's position and is handed that transform as
	/// mListenersLocation.
	/// </summary>
	static GameObject Listener(Transform follow)
	{
		GameObject go = Make("SoundListener", follow.position);
		Add<SoundControllerMonitor>(go).mListenersLocation = follow;
		return go;
	}

	/// <summary>A flat n × n grid of vertices, centred, with a colour each.</summary>
	static MeshFilter Grid(GameObject go, int n, float spacing)
	{
		// Vertex i lies in column i % n and row i / n, shifted by (n - 1) / 2 so the grid is
		// centred. For n = 5 and spacing 0.5, vertex 0 is at (-1, 0, -1) and vertex 24 at (1, 0,
		// 1). Only vertices and colours are set, with no triangles.
		Vector3[] vertices = new Vector3[n * n];
		for (int i = 0; i < vertices.Length; i++)
			vertices[i] = new Vector3((i % n - (n - 1) / 2f) * spacing, 0, (i / n - (n - 1) / 2f) * spacing);
		MeshFilter filter = Add<MeshFilter>(go);
		// The colour array has one entry per vertex, as a mesh requires, and every entry starts as
		// the default Color, all zero.
		filter.mesh = new Mesh { name = go.name, vertices = vertices, colors = new Color[vertices.Length] };
		return filter;
	}

	// ------------------------------------------------------------------ scene 0: title

	static void Title()
	{
		GameObject cam = UICamera(new Vector3(0, 0, -10));

		GameObject menu = Make("TitleMenu", Vector3.zero);
		TitleMenuManager manager = Add<TitleMenuManager>(menu);
		AudioSource music = Add<AudioSource>(menu);
		music.clip = Clip("TitleMusic");
		manager.TitleVideo = Add<TitleVideoManager>(menu);
		// The menu's animation, whose events reach only the callbacks beside it.
		GameObject menuUI = Make("MenuUI", Vector3.zero, menu.transform);
		manager.UIAnimator = Add<Animator>(menuUI);
		Add<AnimationEventCallbacks>(menuUI);

		// The fill child starts at FillPositionMin with scale FillScaleMin, whose x is 0. Its
		// starting transform therefore matches the minimum values handed to the loader.
		GameObject bar = Make("PreloadBar", new Vector3(0, -4, 0));
		LoaderPercent loader = Add<LoaderPercent>(bar);
		loader.FillPositionMin = new Vector3(-2, 0, 0);
		loader.FillScaleMin = new Vector3(0, 1, 1);
		loader.FillScaleMax = new Vector3(4, 1, 1);
		loader.ArtFill = Make("Fill", loader.FillPositionMin, bar.transform);
		loader.ArtFill.transform.localScale = loader.FillScaleMin;
		manager.mPreloadProgressBar = loader;

		// The video display gets a GUITexture and its own AudioSource, separate from the menu's
		// music source.
		GameObject display = Make("VideoDisplay", Vector3.zero);
		Add<GUITexture>(display);
		Add<AudioSource>(display);
		manager.mVideoTargetDisplay = display;

		// Both buttons have no parent and sit at world positions. Each sends its message to the
		// menu object, where TitleMenuManager is.
		Button("PlayButton", null, new Vector3(0, -2, 0), menu, "OnMainMenuPlayClicked", "Play");
		Button("SkipButton", null, new Vector3(4, -3, 0), menu, "OnVideoSkipClicked", "Skip");
		Listener(cam.transform);
		// The music starts last, once every object it could interact with already exists.
		music.Play();
	}

	// ------------------------------------------------------------------ scene 1: game

	static GameObject Effect(string name, Transform parent, float killTime)
	{
		// A killTime of 0 or less adds no KillScript, so Sparks gets none, while the blood effects
		// and the explosion do.
		GameObject go = Make(name, Vector3.zero, parent);
		Add<ParticleSystem>(go);
		if (killTime > 0) Add<KillScript>(go).killTime = killTime;
		return go;
	}

	/// <summary>A character root with its body, agent and one ragdoll limb.</summary>
	static GameObject Character(string name, Transform parent)
	{
		// The box is 1 × 2 × 1 and centred at y 1, so it spans y 0 to 2 above the root. Several
		// scripts look up the child by FindChild("Hips"), so the name must stay.
		GameObject go = Make(name, Vector3.zero, parent);
		go.tag = "Dangerous";
		Add<Rigidbody>(go);
		BoxCollider box = Add<BoxCollider>(go);
		box.center = new Vector3(0, 1, 0);
		box.size = new Vector3(1, 2, 1);
		Add<Animator>(go);
		Add<AudioSource>(go);
		Add<NavMeshAgent>(go);
		Add<ThirdPersonCharacter>(go);
		GameObject hips = Make("Hips", new Vector3(0, 1, 0), go.transform);
		hips.layer = LIMB_LAYER;
		Add<Rigidbody>(hips);
		Add<BoxCollider>(hips);
		Add<MeshRenderer>(hips);
		return go;
	}

	/// <summary>
	/// The muzzle sits at (0, 1.5, 0.6), in front of the body, and its transform is also where
	/// tracers spawn. The torso is the Hips child that Character made.
	/// </summary>
	static GameObject Ranged(string name, Transform parent, Material dead, GameObject tracer)
	{
		GameObject go = Character(name, parent);
		Add<LineRenderer>(go);
		AICharacterControlRanged ai = Add<AICharacterControlRanged>(go);
		ai.points = 150;
		ai.moveTimer = 2;
		ai.idleProbability = 0.3f;
		ai.muzzle = Widget<ParticleSystem>("Muzzle", go.transform, new Vector3(0, 1.5f, 0.6f));
		ai.tracer = tracer;
		ai.tracerSpawnLoc = ai.muzzle.transform;
		ai.aimVariance = 0.5f;
		ai.deadMat = dead;
		ai.torso = go.transform.FindChild("Hips");
		return go;
	}

	static void Game()
	{
		// The root is made inactive before any child is added. Everything under it stays inactive
		// in the hierarchy, so Player's FindObjectsOfType-based "find", "list" and "look" commands
		// skip it.
		Transform prefabs = Make("Prefabs", Vector3.zero).transform;
		prefabs.gameObject.SetActive(false);
		Material dead = new Material { name = "Dead" };

		// The bullet is a trigger child of Tracer, so the bullet comes along whenever Tracer is
		// copied.
		GameObject tracer = Make("Tracer", Vector3.zero, prefabs);
		GameObject bullet = Make("Bullet", Vector3.zero, tracer.transform);
		Add<Rigidbody>(bullet);
		Add<BoxCollider>(bullet).isTrigger = true;
		Add<Bullet>(bullet);

		GameObject melee = Character("Melee", prefabs);
		AICharacterControlMelee meleeAI = Add<AICharacterControlMelee>(melee);
		meleeAI.points = 100;
		meleeAI.moveTimer = 2;
		meleeAI.deadMat = dead;
		meleeAI.hips = melee.transform.FindChild("Hips").gameObject;
		meleeAI.pipe = Widget<MeshRenderer>("Pipe", melee.transform, new Vector3(0.5f, 1, 0.5f)).gameObject;
		// The pipe and the bat are both placed at (0.5, 1, 0.5) on the melee character.
		meleeAI.bat = Widget<MeshRenderer>("Bat", melee.transform, new Vector3(0.5f, 1, 0.5f)).gameObject;

		GameObject ranged = Ranged("Ranged", prefabs, dead, tracer);

		// The shotgunner has twice the ranged enemy's aimVariance (1 against 0.5) and sets damage
		// 15.
		GameObject shotgun = Character("Shotgun", prefabs);
		AICharacterControlShotgun shotgunAI = Add<AICharacterControlShotgun>(shotgun);
		shotgunAI.points = 120;
		shotgunAI.moveTimer = 2;
		shotgunAI.idleProbability = 0.3f;
		shotgunAI.damage = 15;
		shotgunAI.muzzle = Widget<ParticleSystem>("Muzzle", shotgun.transform, new Vector3(0, 1.5f, 0.6f));
		shotgunAI.tracer = tracer;
		shotgunAI.tracerSpawnLoc = shotgunAI.muzzle.transform;
		shotgunAI.aimVariance = 1;
		shotgunAI.deadMat = dead;

		// CarAIControl steers at full throttle toward GameManager.instance.car. CarController.Move
		// turns that into 8 units a second here, against the default 20 for the player's car.
		GameObject suv = Make("SUV", Vector3.zero, prefabs);
		suv.tag = "SUV";
		Add<Rigidbody>(suv);
		Add<BoxCollider>(suv).size = new Vector3(2, 2, 4);
		Add<AudioSource>(suv);
		Add<CarAIControl>(suv).health = 100;
		Add<CarController>(suv).topSpeed = 8;
		Make("Headlight", new Vector3(0, 1, 2), suv.transform);
		// The gunner rides two units up and gets agent speed 0. Because it is a child,
		// CarAIControl.impactWithCar finds it with GetComponentsInChildren and kills it with the
		// SUV.
		GameObject gunner = Ranged("Gunner", suv.transform, dead, tracer);
		gunner.transform.localPosition = new Vector3(0, 2, 0);
		gunner.GetComponent<NavMeshAgent>().speed = 0;

		// the arena
		GameObject car = Make("Car", new Vector3(10, 0.5f, 0));
		// The object must keep the name "Car". CarAIControl.OnCollisionEnter counts a hit only
		// from an object of that name, and only when its rigidbody's velocity exceeds 5.
		Add<Rigidbody>(car);
		Add<BoxCollider>(car).size = new Vector3(2, 3, 4);
		AudioSource carAudio = Add<AudioSource>(car);
		CarPainter painter = Add<CarPainter>(car);
		// The body grid is 5 × 5 at 0.5 spacing, spanning -1 to 1. The glass grid is 3 × 3 at 0.5,
		// spanning -0.5 to 0.5.
		painter.car = Grid(Make("Body", Vector3.zero, car.transform), 5, 0.5f);
		painter.carGlass = Grid(Make("Glass", new Vector3(0, 0.5f, 0), car.transform), 3, 0.5f);
		Add<CarController>(car);
		Add<CarUserControl>(car);
		// The end-game camera point is 3 up and 8 behind the car, and it moves with the car.
		Transform endCameraPos = Make("EndCameraPos", new Vector3(0, 3, -8), car.transform).transform;

		GameObject floor = Make("Floor", Vector3.zero);
		FloorScript floorScript = Add<FloorScript>(floor);
		// A 21 × 21 grid at spacing 5 reaches (21 - 1) / 2 × 5 = 50 each way. That matches the 100
		// × 100 trigger box added below.
		floorScript.floor = Grid(floor, 21, 5);
		floorScript.blendPower = 0.5f;
		floorScript.radius = 2;
		floorScript.bloodPaintRadiusChar = 2;
		floorScript.bloodPaintBlendChar = 0.5f;
		floorScript.bloodPaintRadiusRag = 1;
		floorScript.bloodPaintBlendRag = 0.5f;
		floorScript.bloodPaintRadiusPart = 2;
		floorScript.bloodPaintBlendPart = 0.5f;
		floorScript.bloodTrans = car.transform;
		floorScript.waterLocations = new List<Vector3>();
		// The puddle is the one fixed water location, and it is a child of the floor. The list of
		// moving water locations starts empty.
		floorScript.staticWaterLocations = new List<Transform> { Make("Puddle", new Vector3(20, 0, 20), floor.transform).transform };
		BoxCollider floorTrigger = Add<BoxCollider>(floor);
		floorTrigger.isTrigger = true;
		floorTrigger.size = new Vector3(100, 0.1f, 100);

		// Tagging the object "MainCamera" lets Camera.main return it.
		GameObject mainCam = Make("MainCamera", new Vector3(10, -14.5f, 0));
		mainCam.tag = "MainCamera";
		Add<Camera>(mainCam);
		Add<Animator>(mainCam);
		Add<AudioSource>(mainCam).clip = Clip("CameraIntro");
		// The mirror camera hangs under a MirrorRig child, so it follows the main camera.
		GameObject mirror = Make("MirrorCamera", Vector3.zero, Make("MirrorRig", Vector3.zero, mainCam.transform).transform);
		Add<Camera>(mirror);
		Add<ReflectinScript>(mirror).mainCam = mainCam.transform;
		TopDownCamera topDown = Add<TopDownCamera>(mainCam);
		topDown.Car = car.transform;
		topDown.ReflectCamera = mirror.transform;

		GameObject holder = Make("AICharacters", Vector3.zero);
		GameObject bottomBorder = Make("BottomBorder", new Vector3(0, -5, 0));
		// The bottom border's collider starts disabled.
		Add<BoxCollider>(bottomBorder).enabled = false;
		Add<KillObject>(Make("KillZone", new Vector3(0, -20, 0)));

		GameObject managerGO = Make("GameManager", Vector3.zero);
		GameManager manager = Add<GameManager>(managerGO);
		manager.car = car;
		manager.EnemyHolder = holder;
		manager.SUVStartTrans = Make("SUVStart", new Vector3(0, 0.5f, 40)).transform;
		manager.slowSpeed = 0.25f;
		manager.slowTime = 0.5f;
		manager.bottomBorder = bottomBorder;
		manager.endGameCameraPos = endCameraPos;
		manager.mainCam = mainCam;
		// Both blood effects and the explosion remove themselves after 2, 2 and 3 seconds; Sparks
		// passes 0 and gets no timer.
		manager.bloodSplatter = Effect("BloodSplatter", prefabs, 2);
		manager.bloodSplatterSmall = Effect("BloodSplatterSmall", prefabs, 2);
		manager.rangedEnemy = ranged;
		manager.meleeEnemy = melee;
		manager.shotgunEnemy = shotgun;
		manager.SUV = suv;
		manager.sparks = Effect("Sparks", prefabs, 0);
		manager.explosion = Effect("Explosion", prefabs, 3);
		manager.MRScript = Add<MirrorReflection>(Make("MirrorReflection", Vector3.zero));
		// The headlights are a child of the car, at the same local offset as the SUV's Headlight.
		manager.headLightsGO = Make("HeadLights", new Vector3(0, 1, 2), car.transform);

		WaveManager waves = Add<WaveManager>(Make("WaveManager", Vector3.zero));
		// Wave one lists 3 melee, 1 ranged and 1 shotgun enemy. Wave two lists 2 melee, 1 ranged
		// and 1 SUV.
		waves.waves = new Wave[] {
			new Wave { numOfMelee = 3, numOfRange = 1, numOfShotgun = 1 },
			new Wave { numOfMelee = 2, numOfRange = 1, numOfSUV = 1 } };

		GameObject soundGO = Make("SoundManager", Vector3.zero);
		manager.music = Add<AudioSource>(soundGO);
		manager.music.clip = Clip("EndGameMusic");
		SoundManager sounds = Add<SoundManager>(soundGO);
		// Every public AudioClip field gets a clip named after the field. A Vector2 field gets
		// (0.9, 1.1) if its name ends in "Pitch" and (0.8, 1) otherwise. Fields of other types are
		// left for the lines below.
		foreach (FieldInfo f in typeof(SoundManager).GetFields())
		{
			if (f.FieldType == typeof(AudioClip)) f.SetValue(sounds, Clip(f.Name));
			else if (f.FieldType == typeof(Vector2)) f.SetValue(sounds, f.Name.EndsWith("Pitch") ? new Vector2(0.9f, 1.1f) : new Vector2(0.8f, 1f));
		}
		// Both car sources are the one AudioSource on the car.
		sounds.carSource = carAudio;
		sounds.carBulletSource = carAudio;

		// the interface, away from the arena
		UICamera(new Vector3(1000, 0, -10));
		// The interface sits 1000 units along x, with its camera at z -10 in front of it.
		Vector3 ui = new Vector3(1000, 0, 0);

		GameObject comboGO = Make("ComboManager", ui);
		ComboManager combo = Add<ComboManager>(comboGO);
		combo.ComboAnimator = Add<Animator>(comboGO);
		combo.LabelComboMultiplier = Widget<UILabel>("ComboMultiplier", comboGO.transform, new Vector3(0, 4, 0));
		combo.LabelComboPhrase = Widget<UILabel>("ComboPhrase", comboGO.transform, new Vector3(0, 3, 0));

		GameObject hud = Make("HUD", ui);
		UIManager hudManager = Add<UIManager>(hud);
		// The score label starts at "0", and the summary's wave number label starts at "1".
		hudManager.scoreLabel = Widget<UILabel>("Score", hud.transform, new Vector3(-8, 5, 0));
		hudManager.scoreLabel.text = "0";
		// The three health textures sit at the same point, (-8, 4, 0).
		hudManager.dmgSprite = Widget<UITexture>("HealthBlue", hud.transform, new Vector3(-8, 4, 0));
		hudManager.dmgSprite_damageTaken = Widget<UITexture>("HealthWhite", hud.transform, new Vector3(-8, 4, 0));
		hudManager.dmgSprite_damageRestored = Widget<UITexture>("HealthPink", hud.transform, new Vector3(-8, 4, 0));
		hudManager.multiplierFillSprite = Widget<UITexture>("WaveFill", hud.transform, new Vector3(0, 5, 0));
		hudManager.multiplierBackgroundFillSprite = Widget<UITexture>("WaveFillBackground", hud.transform, new Vector3(0, 5, 0));
		hudManager.multiplerLabel = Widget<UILabel>("Multiplier", hud.transform, new Vector3(0, 4, 0));

		GameObject summaryGO = Make("Summary", ui);
		Transform s = summaryGO.transform;
		UISummaryManager summary = Add<UISummaryManager>(summaryGO);
		summary.UIAnimator = Add<Animator>(summaryGO);
		// The quit window starts 550 units below the summary. Its Yes and No buttons are its
		// children and send their messages to the summary object.
		summary.mQuitConfirmWindow = Make("QuitWindow", new Vector3(0, -550, 0), s);
		Button("QuitYes", summary.mQuitConfirmWindow.transform, new Vector3(-2, 0, 0), summaryGO, "OnConfirmQuitYes", "Yes");
		Button("QuitNo", summary.mQuitConfirmWindow.transform, new Vector3(2, 0, 0), summaryGO, "OnConfirmQuitNo", "No");
		summary.mSummaryStats_score = Widget<UILabel>("SummaryScore", s, new Vector3(0, 2, 0));
		summary.mSummaryStats_wave = Widget<UILabel>("SummaryWave", s, new Vector3(0, 1.5f, 0));
		summary.mSummaryStats_thugs = Widget<UILabel>("SummaryThugs", s, new Vector3(0, 1, 0));
		summary.mSummaryStats_shotgunners = Widget<UILabel>("SummaryShotgunners", s, new Vector3(0, 0.5f, 0));
		summary.mSummaryStats_snipers = Widget<UILabel>("SummarySnipers", s, new Vector3(0, 0, 0));
		summary.mSummaryStats_trucks = Widget<UILabel>("SummaryTrucks", s, new Vector3(0, -0.5f, 0));
		summary.mWaveComplete = Widget<UILabel>("WaveComplete", s, new Vector3(0, 3, 0)).gameObject;
		summary.mWaveComplete.GetComponent<UILabel>().text = "WAVE COMPLETE";
		summary.mWaveFillEmpty = Widget<UITexture>("WaveFillEmpty", s, new Vector3(0, 4, 0)).gameObject;
		summary.mWaveFillFull = Widget<UITexture>("WaveFillFull", s, new Vector3(0, 4, 0)).gameObject;
		summary.mWaveNumber = Widget<UILabel>("WaveNumber", s, new Vector3(3, 5, 0));
		summary.mWaveNumber.text = "1";
		// These names follow Button's rule for rollover art, so the audio button made with
		// "AudioOn" below has "AudioOnRollover" as its own rollover.
		summary.mSpriteAudioOn = Art("AudioOn");
		summary.mSpriteAudioOnRoll = Art("AudioOnRollover");
		summary.mSpriteAudioOff = Art("AudioOff");
		summary.mSpriteAudioOffRoll = Art("AudioOffRollover");
		Button("PauseButton", s, new Vector3(8, 5, 0), summaryGO, "OnPauseClicked", "Pause");
		summary.mButtonAudioOnOff = Button("AudioButton", s, new Vector3(8, 3, 0), summaryGO, "OnSoundClicked", "AudioOn");
		Button("ReplayButton", s, new Vector3(-3, -3, 0), summaryGO, "OnSummaryReplayClicked", "Replay");
		Button("UrlButton", s, new Vector3(3, -3, 0), summaryGO, "OnUrlClicked", "Url");

		// This listener follows the main camera and not the interface camera, and it is stored on
		// the summary.
		summary.mCameraListener = Listener(mainCam.transform);
	}

	// ------------------------------------------------------------------ scene 2: samples

	static void Samples()
	{
		GameObject cam = Make("MainCamera", new Vector3(0, 5, -10));
		cam.tag = "MainCamera";
		Add<Camera>(cam);

		GameObject ball = Make("Ball", new Vector3(0, 0.5f, 0));
		// The Rigidbody is added before Ball, which requires one.
		Add<Rigidbody>(ball);
		Add<Ball>(ball);
		Add<BallUserControl>(ball);

		Transform prefabs = Make("Prefabs", Vector3.zero).transform;
		prefabs.gameObject.SetActive(false);
		InvDatabase database = Add<InvDatabase>(Make("Database", Vector3.zero));
		// InvDatabase.FindByID returns the first item with a matching id across the scene's
		// databases. The models are children of the inactive Prefabs root.
		database.items = new List<InvBaseItem> {
			new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, attachment = Make("SwordModel", Vector3.zero, prefabs) },
			new InvBaseItem { id = 2, name = "Axe", slot = InvBaseItem.Slot.Weapon, attachment = Make("AxeModel", Vector3.zero, prefabs) },
			new InvBaseItem { id = 3, name = "Shield", slot = InvBaseItem.Slot.Shield, attachment = Make("ShieldModel", Vector3.zero, prefabs) } };

		GameObject character = Make("Character", new Vector3(3, 0, 0));
		InvEquipment equipment = Add<InvEquipment>(character);
		// Id 9 matches no item, so FindByID returns null for it; only id 1, the sword, is found.
		Add<EquipItems>(character).itemIDs = new int[] { 1, 9 };
		// InvEquipment.Replace attaches a model only at child points whose slot matches. The
		// character has a weapon point only, so a shield shows no model.
		Widget<InvAttachmentPoint>("WeaponPoint", character.transform, new Vector3(0.5f, 1, 0)).slot = InvBaseItem.Slot.Weapon;

		Add<EquipRandomItem>(Make("RandomItemButton", Vector3.zero)).equipment = equipment;
		UIItemStorage storage = Add<UIItemStorage>(Make("Storage", Vector3.zero));
		// The equipment slot is bound to the character's equipment and its weapon slot. The
		// storage slot is bound to the storage object.
		UIEquipmentSlot equipmentSlot = Add<UIEquipmentSlot>(Make("EquipmentSlot", Vector3.zero));
		equipmentSlot.equipment = equipment;
		equipmentSlot.slot = InvBaseItem.Slot.Weapon;
		Add<UIStorageSlot>(Make("StorageSlot", Vector3.zero)).storage = storage;
	}
}
