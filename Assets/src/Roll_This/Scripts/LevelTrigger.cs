using UnityEngine;

//a story level's start or finish line: the ball rolling through it starts the game or finishes the level
public class LevelTrigger : MonoBehaviour {
	public bool finishLine;

	void OnTriggerEnter(Collider c) {
		// only the ball counts, and nothing happens while no level controller is set.
		if (c.CompareTag("theBall") && LevelManager.levelController) {
			if (finishLine) {
				LevelManager.levelController.finishStory();
			} else {
				LevelManager.levelController.startGame();
			}
		}
	}
}
