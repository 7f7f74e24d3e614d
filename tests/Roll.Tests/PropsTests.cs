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
		foreach (string part in new[] { "Object011", "Circle001", "Point002", "LaunchDummy" }) {
			GameObject g = new GameObject(part);
			g.transform.parent = dummy.transform.parent;
			dummy.transform.parent = g.transform;
		}
		machine.SetActive(false);
		Trebuchet trebuchet = machine.AddComponent<Trebuchet>();
		trebuchet.launchItem = keg;
		machine.SetActive(true);
		Scene.Run(0.1f);
		GameObject thrown = GameObject.Find("Keg(Clone)");
		Assert.Null(thrown);

		trebuchet.DelayedLaunch();
		Scene.Run(0.4f);
		Assert.True(dummy.activeSelf);
		Scene.Run(0.2f);
		Assert.False(dummy.activeSelf);
		thrown = GameObject.Find("Keg(Clone)");
		Assert.Equal(new Vector3(0, 70, -70), thrown.rigidbody.velocity);
		Assert.True(thrown.transform.position.y > 40);
	}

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
		ground.AddComponent<BoxCollider>().size = new Vector3(400, 2, 400);
	}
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
	}

	[Fact]
	public void AParadeWalksItsLoopAndGoesOnWhenOneIsSmashed() {
		EmptyStoryLevel();
		GameObject parade = new GameObject("Parade");
		parade.SetActive(false);
		foreach (Vector3 p in new[] { new Vector3(-10, 0, -10), new Vector3(10, 0, -10), new Vector3(10, 0, 10), new Vector3(-10, 0, 10) }) {
			GameObject waypoint = new GameObject("Waypoint" + (char)('A' + parade.transform.childCount));
			waypoint.transform.position = p;
			waypoint.transform.parent = parade.transform;
		}
		WalkingObstacle walk = parade.AddComponent<WalkingObstacle>();
		walk.character = (GameObject)Resources.Load("Scenes/Props/Walker");
		walk.numberOfCharacters = 3;
		walk.walkSpeed = 5;
		parade.SetActive(true);
		Scene.Run(0.2f);
		Character[] walkers = System.Array.ConvertAll(Object.FindObjectsOfType(typeof(Character)), o => (Character)o);
		Assert.Equal(3, walkers.Length);
		Vector3 start = walkers[1].transform.position;
		walkers[0].Kill(new ChainBonus());
		Scene.Run(2);
		Assert.False(walkers[0].gameObject.activeSelf);
		Assert.True(Vector3.Distance(start, walkers[1].transform.position) > 4);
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
}
