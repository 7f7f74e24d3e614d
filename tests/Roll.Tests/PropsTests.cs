/*
 * Checks the game's prop, effect and rendering behaviours one at a time, mostly in scenes each
 * test puts together itself. Objects are made in code or instantiated from Resources prefabs and
 * given components and field values. The frame loop then runs for a set number of seconds, and the
 * asserts read positions, velocities, active flags, layers, materials, meshes and save data. Some
 * tests first boot the game or load a story or challenge level, because behaviour can depend on
 * the level. Helpers build an empty story level with a ground box, place prefabs, lay out a
 * walking parade and make trigger zones.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class PropsTests {
	[Fact]
	public void DelayedLaunchThrowsTheKegHalfASecondLater() {
		Scene.Clear();
		GameObject keg = new GameObject("Keg");
		keg.AddComponent<Rigidbody>().useGravity = false;
		GameObject machine = new GameObject("Trebuchet");
		GameObject dummy = new GameObject("Keg");
		dummy.transform.parent = machine.transform;
		// Each part goes between the dummy and its current parent, so the chain ends
		// Trebuchet/Object011/Circle001/Point002/LaunchDummy/Keg, with the last part added
		// directly above the dummy keg.
		foreach (string part in new[] { "Object011", "Circle001", "Point002", "LaunchDummy" }) {
			GameObject g = new GameObject(part);
			g.transform.parent = dummy.transform.parent;
			dummy.transform.parent = g.transform;
		}
		// Components added to an inactive object wake only when it is activated, so launchItem is
		// in place before Trebuchet's Awake and OnEnable.
		machine.SetActive(false);
		Trebuchet trebuchet = machine.AddComponent<Trebuchet>();
		trebuchet.launchItem = keg;
		machine.SetActive(true);
		Scene.Run(0.1f);
		GameObject thrown = GameObject.Find("Keg(Clone)");
		Assert.Null(thrown);

		// The dummy still shows 0.4 s after DelayedLaunch and is hidden by 0.6 s. The clone copies
		// the source keg's disabled gravity, so its exact velocity is not worn down by falling.
		trebuchet.DelayedLaunch();
		Scene.Run(0.4f);
		Assert.True(dummy.activeSelf);
		Scene.Run(0.2f);
		Assert.False(dummy.activeSelf);
		thrown = GameObject.Find("Keg(Clone)");
		Assert.Equal(new Vector3(0, 70, -70), thrown.rigidbody.velocity);
		Assert.True(thrown.transform.position.y > 40);
	}

	/// <summary>
	/// In the challenge level the rubble is still active after 5.1 s, while in a story level it
	/// lasts 4.9 s and is gone by 5.1 s, so the five-second removal depends on the level.
	/// </summary>
	[Fact]
	public void RubbleOfAStoryBuildingGoesAfterFiveSeconds() {
		Scene.Load("Challenge_00_Too_Easy");
		GameObject rubble = new GameObject("Rubble");
		rubble.AddComponent<BuildingDead>();
		Scene.Run(5.1f);
		Assert.True(rubble.activeSelf);

		Scene.Load("Story_00_00");
		rubble = new GameObject("Rubble");
		rubble.AddComponent<BuildingDead>();
		Scene.Run(4.9f);
		Assert.True(rubble.activeSelf);
		Scene.Run(0.2f);
		Assert.False(rubble.activeSelf);
	}

	// A story level with nothing in it but what a test places, with the game's save and effect pools.
	static void EmptyStoryLevel() {
		Scene.Boot();
		Scene.Load("Story_00_00");
		RollFX.loadPrefabs();
		GameObject ground = new GameObject("Ground");
		ground.layer = 8;
		ground.transform.position = new Vector3(0, -1, 0);
		// The box's centre at y -1 and height 2 put its top at y 0, a 400 by 400 floor for
		// whatever the tests drop or place.
		ground.AddComponent<BoxCollider>().size = new Vector3(400, 2, 400);
	}
	/// <summary>
	/// Instantiates a Resources prefab at (x, y, z) with no rotation and returns the clone's root
	/// object.
	/// </summary>
	static GameObject Place(string prefab, float x, float y, float z) {
		return (GameObject)Object.Instantiate(Resources.Load(prefab), new Vector3(x, y, z), Quaternion.identity);
	}

	[Fact]
	public void AKegThatFallsHardExplodesAndSmashesTheVillagerBesideIt() {
		EmptyStoryLevel();
		GameObject villager = Place("Scenes/Props/Walker", 4, 1, 0);
		GameObject keg = new GameObject("PowderKeg");
		keg.layer = 15;
		keg.transform.position = new Vector3(0, 200, 0);
		keg.AddComponent<BoxCollider>();
		keg.AddComponent<Rigidbody>();
		keg.AddComponent<PowderKeg>();
		Scene.Run(7);
		Assert.False(keg.activeSelf);
		Assert.False(villager.activeSelf);
		CharacterDead corpse = Object.FindObjectOfType<CharacterDead>();
		Assert.Equal(70, corpse.chainBonus.pointValue);

		keg.transform.position = new Vector3(50, 1, 0); // a standing keg, and a fast projectile flies into it
		keg.rigidbody.velocity = Vector3.zero;
		keg.SetActive(true);
		// The shot starts 5 units short of the keg and moves at 60 units/s along z, so it reaches
		// the keg after about 0.083 s, well within the 0.3 s run.
		GameObject shot = new GameObject("Shot");
		shot.layer = 16;
		shot.transform.position = new Vector3(50, 1, -5);
		shot.AddComponent<SphereCollider>().isTrigger = true;
		shot.AddComponent<Rigidbody>().useGravity = false;
		shot.rigidbody.velocity = new Vector3(0, 0, 60);
		Scene.Run(0.3f);
		Assert.False(keg.activeSelf);
	}

	/// <summary>
	/// Four waypoints at the corners of a 20-unit square around the origin are named by the child
	/// count so far, WaypointA first and WaypointD last. The parade is activated only after the
	/// walker prefab, count and speed are set, and its characters are collected 0.2 s later.
	/// </summary>
	static Character[] Parade(int walkers) {
		GameObject parade = new GameObject("Parade");
		parade.SetActive(false);
		foreach (Vector3 p in new[] { new Vector3(-10, 0, -10), new Vector3(10, 0, -10), new Vector3(10, 0, 10), new Vector3(-10, 0, 10) }) {
			GameObject waypoint = new GameObject("Waypoint" + (char)('A' + parade.transform.childCount));
			waypoint.transform.position = p;
			waypoint.transform.parent = parade.transform;
		}
		WalkingObstacle walk = parade.AddComponent<WalkingObstacle>();
		walk.character = (GameObject)Resources.Load("Scenes/Props/Walker");
		walk.numberOfCharacters = walkers;
		walk.walkSpeed = 5;
		parade.SetActive(true);
		Scene.Run(0.2f);
		return parade.GetComponentsInChildren<Character>();
	}

	[Fact]
	public void AParadeWalksItsLoopAndGoesOnWhenOneIsSmashed() {
		EmptyStoryLevel();
		Character[] walkers = Parade(3);
		Assert.Equal(3, walkers.Length);
		Vector3 start = walkers[1].transform.position;
		walkers[0].Kill(new ChainBonus());
		Scene.Run(2);
		Assert.False(walkers[0].gameObject.activeSelf);
		Assert.True(Vector3.Distance(start, walkers[1].transform.position) > 4);

		Character alone = Parade(1).Single();
		start = alone.transform.position;
		Scene.Run(1);
		Assert.True(Vector3.Distance(start, alone.transform.position) > 2);
	}

	[Fact]
	public void VaryByStaysWithinHalfTheVarianceEitherSide() {
		for (int i = 0; i < 20; i++) Assert.InRange(100f.VaryBy(0.2f), 90, 110);
	}

	[Fact]
	public void ACorpseCarriesTheComboIntoTheNextCharacter() {
		EmptyStoryLevel();
		GameObject first = Place("Scenes/Props/Walker", 0, 1, 0);
		GameObject second = Place("Scenes/Props/Walker", 0, 1, 10);
		second.tag = "animal";
		Scene.Run(0.1f);
		first.GetComponent<Character>().Kill(new ChainBonus());
		CharacterDead corpse = Object.FindObjectOfType<CharacterDead>();
		corpse.rigidbody.velocity = new Vector3(0, 0, 20);
		Scene.Run(1);
		Assert.False(second.activeSelf);
		Assert.Equal(2, corpse.chainBonus.getLength());
	}
	/// <summary>
	/// A trigger box 40 wide and 10 high, centred at (0, 2, z) and the given length along z:
	/// Zone("Dim", 35, 12) covers z 29 to 41.
	/// </summary>
	static GameObject Zone(string name, float z, float length) {
		GameObject g = new GameObject(name);
		g.transform.position = new Vector3(0, 2, z);
		BoxCollider box = g.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(40, 10, length);
		return g;
	}

	[Fact]
	public void ZonesTheBallRollsThroughDimItCountAnAchievementChangeTheSkyAndSmashAHouseByItsDoor() {
		Scene.RollJungle1();
		Zone("Dim", 35, 12).AddComponent<LightChange>();
		Zone("Stuntman", 30, 2).AddComponent<AchievementCollider>().levelAchievementIDs = new[] { 24 };
		GameObject shed = new GameObject("Shed");
		shed.transform.position = new Vector3(30, 2, 32);
		shed.AddComponent<BoxCollider>();
		shed.AddComponent<Building>();
		GameObject door = Zone("Door", 32, 2);
		door.transform.parent = shed.transform;
		door.AddComponent<BuildingSubTrigger>();
		GameObject lamp = new GameObject("Lamp");
		lamp.transform.position = new Vector3(30, 5, 32);
		DependantSwap swap = shed.AddComponent<DependantSwap>();
		swap.dependant = lamp;
		swap.dependantReplacement = (GameObject)Resources.Load("Scenes/Props/HutDead");
		Material sky = new Material();
		Camera.main.gameObject.AddComponent<Skybox>().material = sky;
		Zone("Music", 30, 2).AddComponent<MusicChange>();
		Scene.Tap("CloseButton", 2.2f);
		Assert.Equal(0.5f, GameObject.Find("our-hero").renderer.material.color.r, 2);
		Assert.True(RollData.CurrentPlayer().achievements[24].achieved);
		Assert.False(shed.activeSelf);
		Assert.False(lamp.activeSelf);
		Assert.Equal(lamp.transform.position, GameObject.Find("HutDead(Clone)").transform.position);
		Assert.InRange(sky.GetFloat("_Blend"), 0.01f, 0.99f);
		Scene.Run(1.5f);
		Assert.Equal(1f, GameObject.Find("our-hero").renderer.material.color.r, 2);
	}

	[Fact]
	public void TheMothershipEndingHidesTheLevelAndCrashesTheShip() {
		Scene.RollJungle1();
		GameObject ending = Zone("MothershipEnding", 30, 2);
		MothershipDestruct destruct = ending.AddComponent<MothershipDestruct>();
		new GameObject("ExplosionSource").transform.parent = ending.transform;
		destruct.hero = GameObject.Find("our-hero");
		destruct.mothershipBuildings = new GameObject("Buildings");
		destruct.mothershipCharacters = new GameObject("Characters");
		destruct.mothershipScenery = new GameObject("Scenery");
		destruct.masterCommand = new GameObject("Command");
		destruct.CeilingRings = new GameObject("Rings");
		destruct.mothership = new GameObject("Mothership");
		destruct.animationTarget = new GameObject("CrashSite");
		destruct.animationTarget.AddComponent<AudioSource>();
		destruct.animationTarget.transform.position = new Vector3(0, -50, 300);
		destruct.mothershipAmbient = destruct.mothership.AddComponent<AudioSource>();
		Scene.Tap("CloseButton", 7);
		Assert.False(destruct.hero.activeSelf);
		Assert.False(destruct.mothershipBuildings.activeSelf);
		Scene.Run(10);
		Assert.True(destruct.animationTarget.activeSelf);
		Assert.True(destruct.mothership.transform.position.y < -50);
	}

	[Fact]
	public void SmallPropsAnimateFollowAndTidyThemselves() {
		Scene.Boot();
		Scene.Load("Story_00_00");
		GameObject cloth = new GameObject("Cloth");
		cloth.AddComponent<ClothFall>();
		GameObject bird = new GameObject("Bird");
		bird.AddComponent<Bird>();
		GameObject ball = new GameObject("Ball");
		ball.transform.position = new Vector3(3, 1, 7);
		GameObject shadow = new GameObject("Shadow");
		// As with the trebuchet, targetTransform is set while the object is inactive, so it is in
		// place when HeroShadow wakes.
		shadow.SetActive(false);
		shadow.AddComponent<HeroShadow>().targetTransform = ball.transform;
		shadow.SetActive(true);
		GameObject debris = new GameObject("Debris");
		debris.layer = 5;
		debris.AddComponent<DelayCollisions>();
		GameObject fancy = new GameObject("Fancy");
		fancy.AddComponent<QualityDependent>();
		GameObject snow = new GameObject("Snow");
		snow.transform.parent = new GameObject("Camera").transform;
		snow.AddComponent<ParticleSystem>();
		snow.AddComponent<Snow>();
		GameObject nested = new GameObject("Nested");
		nested.transform.position = new Vector3(5, 0, 5);
		nested.AddComponent<NestedPrefab>().originalPrefab = ((GameObject)Resources.Load("Scenes/Props/HutDead")).transform;
		// By 0.5 s the shadow sits 5 above the ball, at (3, 6, 7) from (3, 1, 7), the debris has
		// moved from layer 5 to 13, and a HutDead clone stands at the nested object's (5, 0, 5).
		Scene.Run(0.5f);
		Assert.Equal(0.01f, cloth.transform.localScale.z, 3);
		Assert.Equal(new Vector3(3, 6, 7), shadow.transform.position);
		Assert.Equal(13, debris.layer);
		Assert.True(fancy && !fancy.GetComponent<QualityDependent>());
		Assert.False(snow);
		Assert.False(nested);
		Assert.Equal(new Vector3(5, 0, 5), GameObject.Find("HutDead(Clone)").transform.position);
		// The bird's roll is sampled here and must differ after 0.6 s more, by which time, 1.1 s
		// in, the debris is back on layer 5.
		float roll = bird.transform.eulerAngles.z;
		Scene.Run(0.6f);
		Assert.Equal(5, debris.layer);
		Assert.NotEqual(roll, bird.transform.eulerAngles.z, 1);
	}

	[Fact]
	public void SteamSparklesAndTheValhallaBlastsComeFromTheEffectPools() {
		EmptyStoryLevel();
		GameObject vent = new GameObject("Vent");
		vent.AddComponent<MeshRenderer>();
		vent.AddComponent<SteamSource>();
		GameObject pad = new GameObject("BoostPad");
		new GameObject("FX_Origin").transform.parent = pad.transform;
		GameObject sparkles = new GameObject("Sparkles");
		sparkles.transform.parent = pad.transform;
		sparkles.AddComponent<MeshRenderer>();
		sparkles.AddComponent<BoostSparkles>();
		GameObject valhalla = new GameObject("Valhalla");
		valhalla.SetActive(false);
		valhalla.AddComponent<ValhalaExplode>().explosionPoints = new[] { vent.transform };
		valhalla.SetActive(true);
		Scene.Run(1.05f);
		foreach (string pool in new[] { "SteamPool", "SparklesPool", "ExplosionPool" })
			Assert.Contains(GameObject.Find(pool).transform.Cast<Transform>(), t => t.gameObject.activeSelf);
	}

	[Fact]
	public void BillboardsFaceTheCameraAndRenderTweaksApply() {
		Scene.Boot();
		Scene.Load("Story_00_00");
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.transform.position = new Vector3(0, 10, -20);
		GameObject tree = new GameObject("Tree");
		tree.transform.position = new Vector3(10, 0, 0);
		tree.AddComponent<MeshRenderer>();
		tree.AddComponent<SpriteXZ>();
		Material glassMaterial = new Material();
		GameObject glass = new GameObject("Glass");
		glass.SetActive(false);
		glass.AddComponent<MeshRenderer>().sharedMaterial = glassMaterial;
		glass.AddComponent<SetRenderQueue>();
		glass.SetActive(true);
		GameObject sign = new GameObject("Sign");
		sign.SetActive(false);
		Mesh quad = sign.AddComponent<MeshFilter>().mesh;
		quad.vertices = new Vector3[2];
		quad.uv = new[] { new Vector2(0, 0), new Vector2(1, 1) };
		sign.AddComponent<UVoffset>().xOffset = 0.5f;
		sign.SetActive(true);
		GameObject walls = new GameObject("Walls");
		walls.SetActive(false);
		foreach (string name in new[] { "WallA", "WallB" }) {
			GameObject wall = new GameObject(name);
			wall.transform.parent = walls.transform;
			wall.AddComponent<MeshFilter>().mesh.vertices = new Vector3[3];
			wall.AddComponent<MeshRenderer>();
		}
		walls.AddComponent<MeshMergerStatic>();
		walls.SetActive(true);
		// After 0.1 s the sign's UV (1, 1) moved by xOffset 0.5 is (1.5, 1), and the two 3-vertex
		// walls are merged into one 6-vertex mesh on Walls, leaving WallA with no renderer.
		Scene.Run(0.1f);
		Vector3 toCamera = new Vector3(-10, 0, -20).normalized;
		Assert.True(Vector3.Dot(tree.transform.forward, toCamera) > 0.99f);
		Assert.Equal(3000, glassMaterial.renderQueue);
		Assert.Equal(new Vector2(1.5f, 1), sign.GetComponent<MeshFilter>().mesh.uv[1]);
		Assert.Equal(6, walls.GetComponent<MeshFilter>().mesh.vertices.Length);
		Assert.False(walls.transform.Find("WallA").renderer);
	}

	[Fact]
	public void TheDevScreenshotToolPausesAndSavesScreenshotsInADevelopmentBuild() {
		Scene.Boot();
		Scene.Load("Story_00_00");
		RollModel.isDevelopmentBuild = true;
		try {
			new GameObject("DevTools").AddComponent<DevScreenshot>();
			Scene.Run(0.1f);
			Scene.Key(KeyCode.Tab);
			Assert.Equal(0, Time.timeScale);
			Input.keysDown.Add(KeyCode.BackQuote);
			Scene.Run(0.1f);
			Assert.Contains(System.IO.Directory.GetFiles(Application.persistentDataPath), f => System.IO.Path.GetFileName(f).StartsWith("screenshot_"));
		} finally {
			RollModel.isDevelopmentBuild = false;
			Object.DestroyImmediate(Object.FindObjectOfType<DevScreenshot>());
		}
	}
}
