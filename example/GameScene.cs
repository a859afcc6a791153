// The game scene: board, FX holders, abilities, HUD, result and last-chance screens, shop.
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Number of element generations on the board. It sets the length of every per-generation array
	/// built here: the models, trails and scores, the four glow arrays, the hierarchy rows and the
	/// hierarchy FX texture array. Both grade caps of the level are also set to this value, so
	/// changing the constant moves all of them together.
	/// </summary>
	const int Generations = 8;

	/// <summary>
	/// Builds the game scene in one pass. Some later steps find earlier objects by name, so the
	/// order of the calls matters. GameUI looks up the "AbilityBar" child that Abilities creates
	/// under the same ui object, which is why Abilities runs first.
	/// </summary>
	static void BuildGame()
	{
		// Camera and the services shared with the menu.
		GameObject cam = Go("MainCamera");
		cam.tag = "MainCamera";
		Camera camera = cam.AddComponent<Camera>();
		GameObject services = Go("Services");
		LoadingManager loading = services.AddComponent<LoadingManager>();
		loading.mainMenuSceneName = MainMenu;
		loading.gameSceneName = GameScene;
		loading.loadingScreen = LoadingScreen(loading.gameObject);
		FB(services);
		QuestsManager quests = services.AddComponent<QuestsManager>();
		quests.questSettings = QuestData();
		quests.scoreFactors = ScoreFactors();
		services.AddComponent<AchievementsManager>().achievementSettings = new List<QuestAchievementSettings>
		{
			new QuestAchievementSettings { id = "ach_turns", description = "AchTurns", quest = Quest("AchTurns", QuestBaseType.Turns, 0, 0, 2, 0, 0, "-1", "False") },
			new QuestAchievementSettings { id = "ach_chest", description = "AchChest", quest = Quest("AchChest", QuestBaseType.Chest, 0, 1, 1, 0, 0, "False") },
		};
		// The returned list of collections is ignored here. The call is made for the
		// CollectionManagers object it builds under services, with its bonus, collection,
		// meta-collection and detail-spawner components.
		Collections(services);

		// Game: level, input and selection.
		GameObject game = Go("Game");
		Level level = Add<Level>("Level1", game);
		// A single entry starting at turn 0 covers the whole level. The four bottle weights 50,
		// 30, 15 and 5 add up to 100. The quantity fields are 3 when there was no match and 2
		// after one.
		level.bottleSpawnChancesByTurns = new[] { new Level.BottleSpawnChancesByTurns { Turn = 0, InstantiationQuantityWithoutMatch = 3, InstantiationQuantityWithMatch = 2, ChancesPerBottle = new[] { 50, 30, 15, 5 } } };
		// The creep weights per quantity, 80 and 20, also add up to 100.
		level.creepSpawnChancesByTurns = new[] { new Level.CreepSpawnChancesByTurns { Turn = 0, ChancesPerQuantity = new[] { 80, 20 } } };
		// At most one negative at a time, at chance 0.1. Frozen is the only type listed, so its
		// weight of 1 is the whole pool.
		level.negativesSpawnChancesByTurns = new[] { new Level.NegativesSpawnChancesByTurns { Turn = 0, MaxNegativesQuantity = 1, NegativesChance = 0.1f,
			Negatives = new[] { new Level.NegativesSpawnChancesByTurns.NegativesChanceByType { type = NegativesType.Frozen, chance = 1 } } } };
		// An empty array rather than null, giving zero override points.
		level.spawnOverridePoints = new Level.SpawnOverridePoint[0];
		level.levelTime = 300f;
		// Both grade caps are tied to Generations rather than to a literal, so they stay in step
		// with the per-generation arrays.
		level.maxInstantiateGrade = Generations;
		level.maxGradeAtLevel = Generations;
		// Last-chance thresholds: a minimum time of 10 and at least 2 free cells.
		level.minTimeForLastChance = 10f;
		level.minFreeCellForLastChance = 2;
		level.creepTurnsBeforeDie = 3;
		level.minFreeCellsCountForCreepSpawn = 3;
		level.PlayerLevelToStartSpawnCreeps = 1;
		level.PlayerLevelToStartFreezeBottles = 1;
		// ImageNotification can go through Notification<T> only because it derives from
		// MovingFadingNotification, the method's type constraint. The sprite and the background
		// are then added next to the label that Notification<T> already created.
		ImageNotification combo = Notification<ImageNotification>("ComboNotification");
		combo.sprite = Sprite("Sprite", combo.gameObject);
		combo.spriteBackground = Sprite("Background", combo.gameObject);
		// The Game component receives the level and both notification prefabs. The last-chance Use
		// and Refuse buttons built in GameUI send their messages to this same object.
		Wire(game.AddComponent<Game>(), "CurrentLevel", level, "matchNotification", Notification<MovingFadingNotification>("MatchNotification"), "comboNotification", combo);
		game.AddComponent<ElementControl>();
		game.AddComponent<TouchProcessor>();
		game.AddComponent<AlarmClockFactory>();
		// DifficultyCounter gets its own child object under Game instead of sitting beside the
		// other components.
		Go("DifficultyCounter", game).AddComponent<DifficultyCounter>();

		// Board: elements per generation, cell prefab and the grid at the origin.
		BoardObjects();
		FX();
		GameObject ui = Go("UI");
		Abilities(ui);
		// GameUI receives the camera for the orientation control. It also receives the Game
		// object, which becomes the tooltip message target and the target of the last-chance
		// buttons.
		GameUI(ui, camera, game);
	}

	static void BoardObjects()
	{
		// The models and trails lists, and the scores list below, are filled in the same loop
		// pass. So index gen means the same generation in all three arrays handed to Elements.
		List<GameObject> models = new List<GameObject>(), trails = new List<GameObject>();
		List<int> scores = new List<int>();
		for (int gen = 0; gen < Generations; gen++)
		{
			models.Add(Prefab(Go("Model" + gen)));
			GameObject trail = Prefab(Go("Trail" + gen));
			// Each trail prefab carries its own sparks emitter on a child object, stored in the
			// trail's emiter field.
			trail.AddComponent<ElementTrail>().emiter = Go("IconSparksEmitter", trail).AddComponent<ParticleEmitter>();
			trails.Add(trail);
			// The score doubles with each generation: 10 << gen gives 10, 20, 40 and so on, up to
			// 10 << 7 = 1280 for the eighth.
			scores.Add(10 << gen);
		}
		Elements elements = Add<Elements>("Elements");
		elements.models = models.ToArray();
		elements.trails = trails.ToArray();
		elements.scores = scores.ToArray();

		GameObject bottle = Prefab(Go("Bottle"));
		bottle.AddComponent<BoxCollider>();
		bottle.AddComponent<BottleElement>();
		GameObject creep = Prefab(Go("Creep"));
		creep.AddComponent<BoxCollider>();
		creep.AddComponent<CreepElement>().scorePoints = 50;
		GameObject chest = Prefab(Go("Chest"));
		chest.AddComponent<BoxCollider>();
		chest.AddComponent<Chest>().renderedObject = Go("Model", chest);
		// The chest renderer holds two materials. The ColorChest component on the next line gets
		// this same renderer back through GetComponent.
		chest.AddComponent<Renderer>().materials = new[] { new Material("Chest"), new Material("Tint") };
		// blueColor is written out as (0, 0, 1, 1), which is the same value as Color.blue.
		Wire(chest.AddComponent<ColorChest>(), "render", chest.GetComponent<Renderer>(), "redColor", Color.red, "blueColor", new Color(0f, 0f, 1f, 1f));
		GameObject cell = Prefab(Go("Cell"));
		cell.AddComponent<BoxCollider>();
		Cell c = cell.AddComponent<Cell>();
		// Four element prefabs go to the cell. The PreviewMarker prefab is created inline because
		// nothing else in this method refers to it.
		c.elementPrefab = new[] { bottle, creep, Prefab(Go("PreviewMarker")), chest };
		c.tile = Go("Tile", cell);

		GameObject gridGo = Go("Grid");
		TileGrid tiles = Add<TileGrid>("Tiles", gridGo);
		tiles.tilePrefab = Prefab(Go("TileModel"));
		tiles.brokenTilePrefab = Prefab(Go("BrokenTile"));
		// grid.size is 6. cellPrefab takes the Cell component, not its GameObject.
		Grid grid = gridGo.AddComponent<Grid>();
		grid.size = 6;
		grid.cellPrefab = c;
		grid.denyPlanePrefab = Prefab(Go("DenyPlane"));
		// The grid gets the TileGrid that lives on a child of its own Grid object.
		grid.tileGrid = tiles;
	}

	// A board notification prefab with its label.
	static T Notification<T>(string name) where T : MovingFadingNotification
	{
		// T is added to the object that Prefab returns. The label child is then made under that
		// same object, so both come out as one prefab.
		T note = Prefab(Go(name)).AddComponent<T>();
		note.label = Label("Label", note.gameObject);
		return note;
	}

	// FX holders: FXContainer prefabs, glows, dynamite timings.
	static void FX()
	{
		// The FX object holds the FXContainer, the billboard and upright children, and the
		// dynamite timings. The GlowContainer is created without a parent argument.
		GameObject fx = Go("FX");
		GameObject select = Prefab(Go("SelectFX"));
		// Select FX has a start clip and an end clip, each 0.3 long.
		Anim(select, Clip("Select_Start_A", 0.3f), Clip("Select_End_A", 0.3f));
		GameObject upDown = Prefab(Go("CellUpDown"));
		Anim(upDown, Clip("CellUpDown", 0.4f));
		// BoomMain is only created as a child of the up-down prefab; no reference to it is kept.
		Go("BoomMain", upDown);
		GameObject creepStart = Prefab(Go("CreepStart"));
		// Both creep clips are 1.0 long and each names an event at 0.5: TimeToBornCreep on the
		// start clip and TimeToDieCreep on the end clip.
		Anim(creepStart, Clip("StartCreep", 1f, 0.5f, "TimeToBornCreep"), Clip("EndCreep", 1f, 0.5f, "TimeToDieCreep"));
		creepStart.AddComponent<StartCreepAnimationController>();
		GameObject downCreep = Prefab(Go("DownCreep"));
		// The down-creep clip is 0.6 long and names TimeToBlockTile at 0.3.
		Anim(downCreep, Clip("DownCreep", 0.6f, 0.3f, "TimeToBlockTile"));
		downCreep.AddComponent<BlockTileCreepAnimationController>();
		GameObject glow = Prefab(Go("LightningGlow"));
		List<GameObject> glowChildren = new List<GameObject>();
		// Seven glow children, handed to LightGlowContainer as one array in creation order.
		for (int i = 0; i < 7; i++) glowChildren.Add(Go("Glow" + i, glow));
		glow.AddComponent<LightGlowContainer>().Children = glowChildren.ToArray();
		FXContainer container = fx.AddComponent<FXContainer>();
		// The select, up-down and lightning-glow prefabs built above are reused here. The
		// remaining container slots get prefabs created inline.
		Wire(container, "moveTrail", Prefab(Go("MoveTrail")), "dynamite", Prefab(Go("DynamiteBoom")), "dynamiteDown", Prefab(Go("DynamiteDown")), "wave", Prefab(Go("Wave")),
			"smallExplosion", Prefab(Go("SmallExplosion")), "cellUpDown", upDown, "lightningGlow", glow, "selectFX", select, "notSelectFX", Prefab(Go("NotSelectFX")),
			"crystalsX2", Prefab(Go("CrystalsX2")), "crystalsX3", Prefab(Go("CrystalsX3")), "crystalsX4", Prefab(Go("CrystalsX4")), "crystalsX5", Prefab(Go("CrystalsX5")));
		container.crystalEmmiter = Prefab(Go("CrystalEmitter"));
		container.creepStart = creepStart;
		container.frozenElementFX = Prefab(Go("FrozenFX"));
		container.downCreep = downCreep;

		// Four arrays, each Generations long. Every loop pass fills the same index in all four, so
		// simple, multi and their explosion variants line up by generation.
		GameObject[] simple = new GameObject[Generations], multi = new GameObject[Generations], simpleBoom = new GameObject[Generations], multiBoom = new GameObject[Generations];
		for (int gen = 0; gen < Generations; gen++)
		{
			simple[gen] = Prefab(Go("SimpleGlow" + gen));
			multi[gen] = Prefab(Go("MultiGlow" + gen));
			simpleBoom[gen] = Prefab(Go("SimpleExplosionGlow" + gen));
			multiBoom[gen] = Prefab(Go("MultiExplosionGlow" + gen));
		}
		Add<LookInCamera>("Billboard", fx);
		// The upright helper locks X and Z only, leaving Y free.
		Wire(Add<LockTransform>("Upright", fx), "lockX", true, "lockZ", true);
		Wire(Add<GlowContainer>("Glows"), "simpleGlow", simple, "multiGlow", multi, "simpleExplosionGlow", simpleBoom, "multiExplosionGlow", multiBoom);
		// The shake amounts shrink wave by wave: 0.1, then 0.05, then 0.02 on X and Y, with
		// durations 0.3, 0.2 and 0.1. Z stays 0 in every wave.
		Wire(fx.AddComponent<DynamiteSettings>(), "bigExplosionHeight", 0.5f, "bigExplosionFXTime", 1f, "smallExplosionTimeOut", 0.1f, "smallExplosionHeight", 0.3f,
			"smallExplosionFXTime", 0.5f, "glowTimeOut", 0.1f, "glowHeight", 0.2f, "cellUpDownTimeOut", 0.1f, "cameraShakeTimeOut", 0.1f, "cameraShakeAmount", new Vector3(0.1f, 0.1f, 0f),
			"cameraShakeTime", 0.3f, "cameraShakeNextWaveTimeOut", 0.2f, "cameraSecondWaveShakeAmount", new Vector3(0.05f, 0.05f, 0f), "cameraSecondWaveShakeTime", 0.2f,
			"cameraLastWaveShakeAmount", new Vector3(0.02f, 0.02f, 0f), "cameraLastWaveShakeTime", 0.1f, "elementHitTime", 0.2f, "elementHitTimeOut", 0.1f);
	}

	// Abilities with their FX prefabs, and the ability buttons.
	static void Abilities(GameObject ui)
	{
		// Six abilities sit as children of the one AbilityContainer object. Repair and TimeFreeze
		// are added with no settings.
		GameObject abilities = Go("Abilities");
		abilities.AddComponent<AbilityContainer>();
		GameObject boom = Prefab(Go("DynamiteFX"));
		GameObject boomStart = Go("Start", boom);
		// The Start child plays a start clip and an idle clip. The End child is a separate object
		// with its own clip, and DynamiteFX gets both objects.
		Anim(boomStart, Clip("MainBoomStart(4)", 0.5f), Clip("MainBoomIdle(4)", 0.5f));
		Wire(boom.AddComponent<DynamiteFX>(), "startAnimObj", boomStart, "endAnimObj", Anim(Go("End", boom), Clip("MainBoomEnd", 0.5f)).gameObject);
		// Dynamite, gravity and transform are each given a timeBonusForBottle of 1.0.
		Wire(Add<DynamiteAbility>("Dynamite", abilities), "dinamiteFX", boom, "timeBonusForBottle", 1f, "shakeAmplitude", new Vector3(0.1f, 0.1f, 0f));

		GameObject gravityFx = Prefab(Go("GravityFX"));
		Anim(gravityFx, Clip("Gravitation", 1f, 1f, "FinishAnimation"));
		// The current, next and head transforms are children of the gravity FX prefab itself.
		GravityFXControl gfc = gravityFx.AddComponent<GravityFXControl>();
		gfc.currentElement = Go("Current", gravityFx).transform;
		gfc.nextElement = Go("Next", gravityFx).transform;
		gfc.headElement = Go("Head", gravityFx).transform;
		GravityAbility gravity = Add<GravityAbility>("Gravity", abilities);
		gravity.fx = gravityFx;
		gravity.unFrozenElementTime = 1f;
		// Gravity takes three counts, 3, 4 and 5. Transform below takes a single count of 3.
		gravity.maxNumberOfElementsInvolved = new[] { 3, 4, 5 };
		gravity.fxLength = 1f;
		gravity.timeBonusForBottle = 1f;

		GameObject light = Prefab(Go("LightingFX"));
		List<Transform> arms = new List<Transform>();
		// Four arms. The sidesLenght array handed to LightAbility below also has four entries, all
		// 2.
		for (int i = 0; i < 4; i++) arms.Add(Go("Arm" + i, light).transform);
		LightTrailContainer ltc = light.AddComponent<LightTrailContainer>();
		ltc.arms = arms.ToArray();
		ltc.lifeTime = 1f;
		Wire(Add<LightAbility>("Light", abilities), "LightingFx", light, "sidesLenght", new[] { 2, 2, 2, 2 });

		GameObject transformFx = Prefab(Go("TransformFX"));
		// The Transform clip fires AnimStopCallback at 1.0, its full length.
		Anim(transformFx, Clip("Transform", 1f, 1f, "AnimStopCallback"));
		GameObject line = Go("Line", transformFx);
		Anim(line, Clip("Line", 0.5f));
		AnimationController lineControl = line.AddComponent<AnimationController>();
		lineControl.animationLength = 0.5f;
		// The line controller starts disabled. Its animationLength of 0.5 equals the length of the
		// Line clip.
		lineControl.enabled = false;
		TransformFXControll tfc = transformFx.AddComponent<TransformFXControll>();
		tfc.newBankParent = Go("NewBank", transformFx).transform;
		tfc.oldBankParent = Go("OldBank", transformFx).transform;
		tfc.lineTransformChild = line.transform;
		TransformAbility transformAbility = Add<TransformAbility>("Transform", abilities);
		transformAbility.TransformFxPrefab = transformFx;
		transformAbility.LineTransformFxPrefab = Prefab(Go("LineTransformFX"));
		transformAbility.maxNumberOfElementsInvolved = 3;
		transformAbility.timeBonusForBottle = 1f;
		Add<RepairAbility>("Repair", abilities);
		Add<TimeFreezeAbility>("TimeFreeze", abilities);

		// Buttons in AbilityType order, each with its pressed mark.
		GameObject bar = Go("AbilityBar", ui);
		AbilityBtnController buttonControl = bar.AddComponent<AbilityBtnController>();
		// These names must follow the member order of AbilityType, because each button's type is
		// cast from its position: Dynamite from 0, TimeFreeze from 5.
		string[] names = { "Dynamite", "Gravity", "Light", "Repair", "Transform", "TimeFreeze" };
		List<Transform> buttonTransforms = new List<Transform>();
		List<GameObject> marks = new List<GameObject>();
		foreach (string n in names)
		{
			GameObject b = Button(n + "Btn", bar, bar, n + "Btn");
			// The count is read before this button's transform is added. So the first button gets
			// (AbilityType)0 and the sixth gets (AbilityType)5.
			b.AddComponent<AbilityButtonStartFX>().type = (AbilityType)buttonTransforms.Count;
			buttonTransforms.Add(b.transform);
			// Buttons and Pressed marks are added in the same iteration, so pressedMarks[i]
			// belongs to buttons[i].
			marks.Add(Go("Pressed", b));
		}
		buttonControl.buttons = buttonTransforms.ToArray();
		buttonControl.pressedMarks = marks.ToArray();
		GameObject startFx = Prefab(Go("AbilityStartFX"));
		Anim(startFx, Clip("AbilityStart", 0.5f));
		buttonControl.startFX = startFx;
	}

	// UI: HUD, orientation, screens, result, shop, popups, reward FX.
	static void GameUI(GameObject ui, Camera camera, GameObject gameGo)
	{
		// size is filled by UiRoot and handed to the orientation control at the end of this
		// method.
		GUISizeSetup size;
		BRASALIAScreenManager manager = UiRoot(ui, out size);
		GameObject m = manager.gameObject;
		Tooltips(ui, gameGo);
		// C# evaluates arguments left to right, so the LeaderboardPopup child already exists when
		// FindChild looks for it inside this same call. The Popup object is then made under it.
		Wire(Add<LeaderboardPopup>("LeaderboardPopup", ui), "popup", Go("Popup", ui.transform.FindChild("LeaderboardPopup").gameObject));
		GameObject collectionPanel = Go("CollectionPanel", ui);
		// The collection panel is also given to the orientation control as its collection bar.
		Add<HUDCollectionControl>("HUDCollection", ui).panel = collectionPanel;

		// HUD: timer, score, coins, quests, hierarchy, shop button.
		BRASALIAScreen general = Screen(BRASALIAScreenIDEnum.General, m);
		GameObject hud = general.gameObject;
		GameObject timer = Go("Timer", hud);
		GameObject addTime = Label("AddTime", timer).gameObject;
		// The add-time label tweens from transparent to white. Its UILabel is read back for
		// HUDTimer below.
		BRASALIATweeningColor addTimeColor = addTime.AddComponent<BRASALIATweeningColor>();
		addTimeColor.startColor = Color.clear;
		addTimeColor.endColor = Color.white;
		GameObject addBar = Go("AddTimeBarFX", timer);
		Anim(addBar, Clip("AddTimeBar", 0.5f));
		GameObject timeGlow = Go("TimeGlow", timer);
		Anim(timeGlow, Clip("GlowAdd", 0.5f), Clip("GlowEnd", 0.5f));
		timeGlow.AddComponent<HUDTimeBonusAddFX>();
		GameObject barFx = Go("TimeBarFX", timer);
		// The timer warning threshold is 10, shown in red. The add-time display uses a delay of
		// 0.5 and a limit of 1.
		Wire(timer.AddComponent<HUDTimer>(), "timeLabel", Label("Time", timer), "timeBar", Add<UISlider>("TimeBar", timer), "timeBarEffect", Anim(barFx, Clip("TimeBarFX", 0.5f)),
			"addTimeLabel", addTime.GetComponent<UILabel>(), "addTimeBarEffect", addBar.AddComponent<BRASALIAAnimator>(), "timeGlow", timeGlow.transform,
			"showTimeBar", 0.3f, "limitWarningTime", 10f, "warningColor", Color.red, "delayShowAddTime", 0.5f, "limitShowAddTime", 1f);
		GameObject score = Go("Score", hud);
		// kSeparator is a single space.
		Wire(score.AddComponent<HUDScore>(), "scoreLabel", Label("Value", score), "kSeparator", " ");
		GameObject coins = Go("Coins", hud);
		HUDCoins hudCoins = coins.AddComponent<HUDCoins>();
		hudCoins.coinsLabel = Label("Value", coins);
		hudCoins.addEffect = Anim(Go("AddFX", coins), Clip("AddCoins", 0.5f));
		coins.AddComponent<HUDCoinsStartFX>();
		// The collider of this button is looked up by the name "ShopBtn" at the end of this
		// method, so the name has to stay.
		Button("ShopBtn", hud, m, "ShowCoinsShopScreenBtn");
		GameObject questsGo = Go("Quests", hud);
		List<HUDQuest> hudQuests = new List<HUDQuest>();
		List<Transform> qBacks = new List<Transform>(), qIcons = new List<Transform>(), qCounters = new List<Transform>();
		List<BoxCollider> qColliders = new List<BoxCollider>();
		// Three quest slots. Every list here gets one entry per pass, so index i means the same
		// quest in all of them and in the orientation arrays built from them.
		for (int i = 0; i < 3; i++)
		{
			HUDQuest q = Add<HUDQuest>("Quest" + i, questsGo);
			q.icon = Sprite("Icon", q.gameObject);
			q.counter = Label("Counter", q.gameObject);
			hudQuests.Add(q);
			qBacks.Add(Sprite("Background", q.gameObject).transform);
			qIcons.Add(q.icon.transform);
			qCounters.Add(q.counter.transform);
			qColliders.Add(q.gameObject.AddComponent<BoxCollider>());
		}
		Wire(questsGo.AddComponent<HUDQuests>(), "quests", hudQuests.ToArray());
		GameObject hierarchy = Go("Hierarchy", ui);
		List<HUDHierarchyElement> hElements = new List<HUDHierarchyElement>();
		List<string> sprites = new List<string>();
		GameObject window = Go("Window", hierarchy);
		GameObject newFx = Prefab(Go("NewElementFX"));
		HUDHierarchyFxControl newFxControl = newFx.AddComponent<HUDHierarchyFxControl>();
		newFxControl.anim = Anim(newFx, Clip("NewElement", 1f));
		// A chained assignment: textureBase and glowBase refer to one and the same array of
		// Generations null entries, so a write through either field shows in the other.
		newFxControl.textureBase = newFxControl.glowBase = new Texture[Generations];
		(newFxControl.Element = Go("Element", newFx).AddComponent<Renderer>()).material = new Material("NewElement");
		(newFxControl.Glow = Go("Glow", newFx).AddComponent<Renderer>()).material = new Material("NewGlow");
		for (int gen = 0; gen < Generations; gen++)
		{
			HUDHierarchyElement e = Add<HUDHierarchyElement>("Element" + gen, window);
			e.element = Sprite("Element", e.gameObject);
			e.glow = Sprite("Glow", e.gameObject);
			e.locked = Sprite("Locked", e.gameObject);
			e.label = Label("Label", e.gameObject);
			e.newElementFX = newFx;
			hElements.Add(e);
			// Sprite names bottle0 to bottle7 line up with the hierarchy elements by index.
			sprites.Add("bottle" + gen);
		}
		HUDHierarchy hh = hierarchy.AddComponent<HUDHierarchy>();
		hh.elements = hElements.ToArray();
		hh.spriteNames = sprites.ToArray();
		hh.window = window;
		// The close button sends Hide to the hierarchy object. The window itself starts inactive.
		Button("CloseBtn", window, hierarchy, "Hide");
		window.active = false;

		// Result screen, with its buttons.
		BRASALIAScreen result = Screen(BRASALIAScreenIDEnum.ResultGame, m);
		GameObject r = result.gameObject;
		GameObject fbBtn = Go("ConnectFBBtn", r);
		fbBtn.AddComponent<BoxCollider>();
		ResultsFBButton resultsFb = fbBtn.AddComponent<ResultsFBButton>();
		// Two friend rows. LeaderboardsItem adds the LeaderboardsTabItem that GetComponent reads
		// back on the next lines.
		LeaderboardsTabItem[] friends = new LeaderboardsTabItem[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject f = Go("Friend" + i, r);
			LeaderboardsItem(f);
			friends[i] = f.GetComponent<LeaderboardsTabItem>();
		}
		GameObject shareBtn = Go("ShareBtn", r);
		// Wire returns its first argument as a typed component, so the result control can be kept
		// for the beforeShowScreen hook.
		ResultGameControl rgc = Wire(r.AddComponent<ResultGameControl>(), "totalScore", Label("TotalScore", r), "bestScore", Label("BestScore", r), "connectToFB", resultsFb,
			"connectToFBLabel", Label("ConnectFBLabel", fbBtn), "shareFBLabel", Label("ShareLabel", shareBtn), "shareButton", shareBtn, "friends", friends);
		shareBtn.AddComponent<BoxCollider>();
		UIButtonMessage share = shareBtn.AddComponent<UIButtonMessage>();
		share.target = r;
		// The share button sends ShareBtn to the result screen object.
		share.functionName = "ShareBtn";
		Button("ExitBtn", r, r, "ExitBtn");
		Button("ReplayBtn", r, r, "ReplayBtn");
		Button("LeaderboardsBtn", r, r, "OpenLeaderboardsBtn");
		Button("CollectionsBtn", r, r, "OpenCollectionBtn");
		// The result data is read before the screen shows, not after.
		result.beforeShowScreen = Invoke(rgc, "ReadResultData");

		// Last chance: use or refuse.
		GameObject last = Screen(BRASALIAScreenIDEnum.LastChance, m).gameObject;
		// Both buttons message the Game object, which holds the Game component.
		Button("UseBtn", last, gameGo, "UseLastChance");
		Button("RefuseBtn", last, gameGo, "RefuseLastChance");
		// On these two game screens, Back returns to the previous screen. The main menu's screens
		// return to General instead.
		foreach (BRASALIAScreenIDEnum id in new[] { BRASALIAScreenIDEnum.Leaderboards, BRASALIAScreenIDEnum.Collections })
			Button("BackBtn", Screen(id, m).gameObject, m, "ShowPrevScreenBtn");

		// Reward FX: quest/level-up notices and the chest prize flight (targets: ability buttons, timer glow).
		GameObject fxBar = Go("FXBar", ui);
		GameObject questFx = Go("QuestCompleteFX", fxBar);
		Wire(questFx.AddComponent<QuestCompleteFXController>(), "questTitleLabel", Label("Title", questFx), "questTitleID", "QuestComplete",
			"background", Sprite("Background", questFx).gameObject, "questTw", Sprite("Tw", questFx).gameObject, "time", 0.3f);
		// The clip is kept in a local so the same instance goes both to the FX object and to
		// QuestsUpdateFXManager.
		AnimationClip questClip = Clip("QuestComplete", 2f);
		Anim(questFx, questClip);
		GameObject levelFx = Go("LevelUpFX", fxBar);
		// The panel control's list holds the UIPanel on the same object. It is passed on as
		// pControl to LevelUpFXController.
		PanelControl levelPanels = Wire(levelFx.AddComponent<PanelControl>(), "myPanels", new List<UIPanel> { levelFx.AddComponent<UIPanel>() });
		Wire(levelFx.AddComponent<LevelUpFXController>(), "pControl", levelPanels, "title", Label("Title", levelFx), "background", Sprite("Background", levelFx).gameObject,
			"levelUpTitleID", "LevelUpTitle", "levelUpInfoID", "LevelUpInfo", "levelTw", Sprite("Tw", levelFx).gameObject, "time", 0.3f);
		// A 2.0 clip with FadeIn at 0.1, FadeOut at 1.4 and Deactivate at 1.6.
		AnimationClip levelClip = Clip("LevelUp", 2f, 0.1f, "FadeIn", 1.4f, "FadeOut", 1.6f, "Deactivate");
		Anim(levelFx, levelClip);
		Wire(fxBar.AddComponent<QuestsUpdateFXManager>(), "questCompleteFX", questFx, "questCompleteAnimation", questClip, "levelUpFX", levelFx, "levelUpAnimation", levelClip);
		GameObject prize = Go("ChestPrize", fxBar);
		GameObject prizeFx = Go("FX", prize);
		// Six events in time order along the 1.2 clip: fade-in start at 0, fade-in end at 0.2,
		// movement from 0.4 to 0.8, fade-out start at 0.9, and completion at 1.2, the end of the
		// clip.
		Anim(prizeFx, Clip("GlowAbility", 1.2f, 0f, "OnFadeInStart", 0.2f, "OnFadeInComplete", 0.4f, "OnMovementStart", 0.8f, "OnMovementComplete", 0.9f, "OnFadeOutStart", 1.2f, "OnAnimationComplete"));
		prizeFx.AddComponent<OnAnimationCompleteEventListener>();
		GameObject prizeBar = Go("Bar", prize);
		// The label, background, bar sprite, icon and board all sit under the Bar child. The FX
		// object is a sibling of Bar.
		AbilityFromChestFXControl prizeControl = prize.AddComponent<AbilityFromChestFXControl>();
		prizeControl.fx = prizeFx;
		prizeControl.Bar = prizeBar;
		prizeControl.uiLabel = Label("Label", prizeBar);
		prizeControl.background = Sprite("Background", prizeBar).gameObject;
		prizeControl.barSprite = Add<UISlicedSprite>("BarSprite", prizeBar);
		prizeControl.iconSprite = Sprite("Icon", prizeBar);
		prizeControl.board = Sprite("Board", prizeBar);

		// Hint hand.
		GameObject hand = Go("Hand", ui);
		// The hand starts inactive and is given to the helper as HandPrefab.
		hand.active = false;
		Wire(Add<StupidPlayerHelper>("Helper", ui), "HandPrefab", hand, "GlowPrefab", Prefab(Go("HelperGlow")));

		// Tutorials in the order they run, the first not done with each game; the hand points at a board cell, the 2D hand at a shop row.
		GameObject tutorial = Go("Tutorial");
		TutorialControl control = tutorial.AddComponent<TutorialControl>();
		control.hand = Go("Hand", tutorial);
		control.hand2D = Go("Hand2D", ui);
		// A chained assignment hides the board hand and the 2D hand at once.
		control.hand.active = control.hand2D.active = false;
		control.tutorials = new Tutorial[] { tutorial.AddComponent<BasicTutorial>(), tutorial.AddComponent<CreepTutorial>(), tutorial.AddComponent<DynamiteAbilityTutorial>(),
			tutorial.AddComponent<GravityAbilityTutorial>(), tutorial.AddComponent<TransformAbilityTutorial>() };

		// Orientation: every bar, anchor, panel and collider it lays out.
		GameObject bars = Go("Bars", ui);
		GameCameraControl camControl = Add<GameCameraControl>("CameraControl", ui);
		camControl.gameCamera = camera;
		// Camera size is 5 in portrait and 4 in landscape.
		camControl.portraitSize = 5f;
		camControl.landscapeSize = 4f;
		GameObject warn = Go("SizeWarn", ui);
		SizeWarnFX warnFx = Wire(warn.AddComponent<SizeWarnFX>(), "FX", Go("FX", warn).transform);
		BRASALIATweeningPosition hudPart = Add<BRASALIATweeningPosition>("HUDPart", bars);
		// When hidden, the HUD part moves 2000 up and the board part 2000 down.
		hudPart.hidePosition = new Vector3(0f, 2000f, 0f);
		BRASALIATweeningPosition boardPart = Add<BRASALIATweeningPosition>("BoardPart", bars);
		boardPart.hidePosition = new Vector3(0f, -2000f, 0f);
		GameGUIOrientationControl orient = Add<GameGUIOrientationControl>("Orientation", ui);
		orient.guiSizeControl = size;
		orient.gameCameraControl = camControl;
		orient.warnFX = warnFx;
		orient.mainCameraBar = camera.transform;
		orient.timeBar = timer.transform;
		orient.scoreAncher = Add<UIAnchor>("ScoreAnchor", bars);
		orient.scoreBar = score.transform;
		orient.pauseBar = Go("PauseBar", bars).transform;
		orient.coinsAncher = Add<UIAnchor>("CoinsAnchor", bars);
		orient.coinsBar = coins.transform;
		orient.showShopBar = Go("ShowShopBar", bars).transform;
		orient.questsAncher = Add<UIAnchor>("QuestsAnchor", bars);
		orient.questsBar = questsGo.transform;
		// The quest arrays keep the slot order of the quest loop.
		orient.questBackgrounds = qBacks.ToArray();
		orient.questColliders = qColliders.ToArray();
		orient.questIcons = qIcons.ToArray();
		orient.questCounters = qCounters.ToArray();
		orient.boardAncher = Add<UIAnchor>("BoardAnchor", bars);
		orient.boardBar = Go("BoardBar", bars).transform;
		orient.boardItemsBar = Go("BoardItemsBar", bars).transform;
		// Found by name, so Abilities(ui) must already have run; BuildGame calls it just before
		// GameUI.
		orient.abilityBar = ui.transform.FindChild("AbilityBar");
		// Also found by name. A TabbedWindow child must already exist under ui at this point, or
		// FindChild returns null for this field.
		orient.tabsWindowBar = ui.transform.FindChild("TabbedWindow");
		orient.shareButtonsBar = Go("ShareButtonsBar", bars).transform;
		orient.resultGameButtonsBar = Go("ResultButtonsBar", bars).transform;
		orient.resultGameWindowBar = Go("ResultWindowBar", bars).transform;
		orient.lastChanseBar = Go("LastChanceBar", bars).transform;
		orient.fxEffectBar = fxBar.transform;
		orient.collectioBar = collectionPanel.transform;
		orient.hierarchyBar = hierarchy.transform;
		orient.leaderboardPopupBar = Go("LeaderboardPopupBar", bars).transform;
		orient.messagePopupBar = Go("MessagePopupBar", bars).transform;
		// The HUD panel control starts with an empty list. The board panel control holds a single
		// BoardPanel.
		orient.hudPanelControl = Wire(Add<PanelControl>("HUDPanels", bars), "myPanels", new List<UIPanel>());
		orient.boardPanelControl = Wire(Add<PanelControl>("BoardPanels", bars), "myPanels", new List<UIPanel> { Add<UIPanel>("BoardPanel", bars) });
		orient.hudParts = new[] { hudPart };
		orient.boardPart = boardPart;
		orient.hudAlphaBars = new[] { Go("HUDAlpha", bars) };
		// objectivesColliders and questColliders are two separate arrays over the same three
		// colliders.
		orient.objectivesColliders = qColliders.ToArray();
		orient.shopColliders = new[] { hud.transform.FindChild("ShopBtn").GetComponent<BoxCollider>() };
		orient.durationTime = 0.3f;
		orient.hideTimeForBars = 0.2f;
		// Hooks on the General screen: ShowHUD runs after it shows, HideHUD before it hides, and
		// DeactivateHUDPanels once it is hidden.
		general.afterShowScreen = Invoke(orient, "ShowHUD");
		general.beforeHideScreen = Invoke(orient, "HideHUD");
		general.afterHideScreen = Invoke(orient, "DeactivateHUDPanels");
	}
}
