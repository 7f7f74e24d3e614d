/*
 * Shows a reward box as open or closed by swapping the renderer's shared material and starting or
 * stopping its sparkle particles.
 */
using UnityEngine;

public class RewardButton : MonoBehaviour {
	
	public Material openMaterial;
	public Material closedMaterial;
	
	public RollSprite button { get; private set; }
	public ParticleSystem boxSparkles;
	
	void Awake() {
		button = GetComponent<RollSprite>();
	}
	
	public void SetOpen() {
		renderer.sharedMaterial = openMaterial;
		boxSparkles.Play();
	}
	
	public void SetClosed() {
		renderer.sharedMaterial = closedMaterial;
		boxSparkles.Stop();
	}
}
