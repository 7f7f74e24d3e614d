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
}
