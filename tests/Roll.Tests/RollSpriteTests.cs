/*
 * Checks that a RollSprite button fires its tap delegate once per press punch even with time
 * stopped, and still fires after being disabled and re-enabled.
 */
using UnityEngine;
using Xunit;

public class RollSpriteTests {
	static void Tap(GameObject g) {
		POINTER_INFO p = new POINTER_INFO { evt = POINTER_INFO.INPUT_EVENT.TAP };
		g.GetComponent<UIButton3D>().OnInput(ref p);
	}

	[Fact]
	public void TapRunsTheDelegateOnceUntilThePunchEndsEvenWhilePaused() {
		Scene.Clear();
		GameObject g = new GameObject("Button");
		// createButton is set while the object is inactive, so it is already in place when Unity
		// runs the component's start-up callbacks on activation.
		g.SetActive(false);
		g.AddComponent<RollSprite>().createButton = true;
		g.SetActive(true);
		int taps = 0;
		g.GetComponent<RollSprite>().SetTapDelegate(() => taps++, true, false);
		Time.timeScale = 0;
		Tap(g);
		Tap(g);
		Assert.Equal(1, taps);
		Scene.Run(0.7f);
		Assert.Equal(Vector3.one, g.transform.localScale);
		Tap(g);
		Assert.Equal(2, taps);
		RollSprite sprite = g.GetComponent<RollSprite>();
		g.renderer.sharedMaterial = new Material();
		sprite.SetEnabled(false);
		sprite.SetEnabled(false);
		sprite.SetEnabled(true);
		Scene.Run(0.7f);
		Tap(g);
		Assert.Equal(3, taps);
	}
}
