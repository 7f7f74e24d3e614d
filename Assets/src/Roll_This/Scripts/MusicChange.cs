/*
 * When an object on layer 9 enters its trigger, it switches the level to alternate music. It also
 * tweens the main camera skybox's _Blend from 0 to 1 over 4 seconds, with iTween calling
 * updateBlend.
 */
using UnityEngine;

public class MusicChange : MonoBehaviour {
	private Level levelController;
	private Material skyMaterial;
	
	private void Start()
	{
		levelController = GameObject.Find ("_LevelController").GetComponent<Level> ();
		skyMaterial = Camera.mainCamera.GetComponent<Skybox> ().material;
		// The blend is reset to 0 at start, so each load begins on the first sky.
		skyMaterial.SetFloat ("_Blend", 0);
	}
	
	private void OnTriggerEnter(Collider c)
	{
		if (c.gameObject.layer == 9) {
			levelController.switchToAlternateMusic();
			iTween.ValueTo(gameObject, iTween.Hash("onupdate", "updateBlend", "from", 0, "to", 1, "time", 4F, "easeType", iTween.EaseType.easeInOutSine));
		}
	}
	
	public void updateBlend(float b)
	{
		skyMaterial.SetFloat ("_Blend", b);
	}
}
