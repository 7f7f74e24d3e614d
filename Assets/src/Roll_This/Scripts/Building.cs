/*
 * A destructible scene object that scores when hit hard enough. Start counts it, spawns its hidden
 * debris prefabs and an impact audio helper as siblings under the same parent, and on desktop adds
 * its value to the level's possible total. A trigger hit from the object named "our-hero" or from
 * layer 14 calls Kill, which compares the hit value with houseHealth. A strong enough hit fires
 * achievements, challenge updates, debris, FX, sound and score, then takes the meshes out of the
 * merged parent and deactivates the object. A weak hit turns the collider solid until something
 * leaves contact.
 */
using UnityEngine;

public class Building : MonoBehaviour {

	//Prefabs
	public GameObject killPrefab;
	public GameObject killPrefab2;

	//percent chance out of 1
	public float prefab2likelyhood = 1;

	//FX Controls
	public bool useSlimeImpact;
	public bool useExplosionImpact;
	public bool useCloudImpact;
	public bool doesDelete = true;

	//Audio
	public AudioClip audioDeathClip;
	public AudioClip audioImpactClip;

	//GameManager
	public RollModel.points points;
	/// <summary>
	/// Compared with the squared ball speed from wasHitByBall, so 100 needs a speed above 10.
	/// </summary>
	public int houseHealth;
	public bool heroOnly;
	public bool setPositionAtDeath;
	
	//Achievement Shiz
	public int targetID;
	public int[] generalAchievementIDs;
	public int[] levelAchievementIDs;
	public bool isChallengeObjective;
	public bool willLoseChallenge;

	//Model Handling Fields
	private MeshMergerStatic mergeParent;
	private MeshFilter[] myFilters;
	private float soundPitch;
	private float ballVel;
	private GameObject tempKillPrefab;
	private GameObject tempKillPrefab2;
	private DependantSwap dependantSwap;
	private GameObject impactAudio;
	private Transform thisTransform;
	private bool wasHit;

	void Awake()
	{
		thisTransform = transform;
	}

	void Start () {
		LevelManager.buildingCount++;
		dependantSwap = GetComponent<DependantSwap> ();
		
		if(killPrefab)
		{
			// The debris is created up front and hidden, so Kill only has to activate it.
			tempKillPrefab = Instantiate(killPrefab, thisTransform.position, thisTransform.rotation) as GameObject;
			tempKillPrefab.transform.parent = thisTransform.parent;
			tempKillPrefab.SetActive(false);

			if(doesDelete)
			{
				// BuildingDead hides the debris five seconds after it becomes active, in Story
				// mode only.
				tempKillPrefab.AddComponent("BuildingDead");
			}

			RollAudio.standardizeAudioSource (tempKillPrefab.audio);
			tempKillPrefab.audio.clip = audioDeathClip;
			tempKillPrefab.audio.pitch = RollAudio.getRandomPitch();
		}

		if(killPrefab2 && Random.Range(0f, 1f) < prefab2likelyhood)
		{
			tempKillPrefab2 = Instantiate(killPrefab2, thisTransform.position, thisTransform.rotation) as GameObject;
			tempKillPrefab2.transform.parent = thisTransform.parent;
			tempKillPrefab2.SetActive(false);
		}
		
		if(audioImpactClip)
		{
			impactAudio = Instantiate(Resources.Load("Audio/ImpactAudioSource")) as GameObject;
			impactAudio.name = gameObject.name + "_impactAudioHelper";
			impactAudio.transform.parent = thisTransform.parent;

			RollAudio.standardizeAudioSource (impactAudio.audio);
			impactAudio.transform.position = thisTransform.position;
			impactAudio.audio.clip = audioImpactClip;
			impactAudio.audio.pitch = RollAudio.getRandomPitch();
		}

		//Add the points
		if (RollDisplay.isDesktop && LevelManager.levelController) {
			// The possible total only grows on desktop when a level controller exists.
			LevelManager.destructionPossible += RollModel.getPointValue (points);
		}
	}
	
	/// <summary>
	/// Caches the child MeshFilters so that Kill can remove them from the merged mesh; until this
	/// is called, Kill skips the removal.
	/// </summary>
	public void SetMergeParent(MeshMergerStatic theParent)
	{
		mergeParent = theParent;
		myFilters = GetComponentsInChildren<MeshFilter>();
	}
	
	void OnTriggerEnter(Collider c)
	{
		if(c.gameObject.name == "our-hero")
		{
			wasHitByBall(c);
		}
		
		if(c.gameObject.layer == 14) {
			// Hits from layer 14 always pass a value of 1000 and ChainBonus(70).
			Kill (new ChainBonus(70), 1000f);
		}
	}
	
	public void wasHitByBall(Collider c)
	{
		// The squared speed, not the speed, is what Kill compares with houseHealth.
		ballVel = c.gameObject.rigidbody.velocity.sqrMagnitude;
		Kill (new ChainBonus(), ballVel);
	}

	public void Kill(ChainBonus chainBonus, float objVelocity)
	{
		if (objVelocity > houseHealth) {
			if (dependantSwap) {
				dependantSwap.swapDependant ();
			}
		
			AchievementManager.IncrementAchievement (12);
			foreach (int id in generalAchievementIDs) {
				AchievementManager.IncrementAchievement (id);
			}
			foreach (int id in levelAchievementIDs) {
				AchievementManager.IncrementAchievement (id);
			}
		
			// wasHit stops a repeated Kill from counting the objective twice.
			if (isChallengeObjective && !wasHit) {
				LevelManager.IncrementChallenge ();
			}
			
			if (willLoseChallenge) {
				LevelManager.levelController.loseChallenge ();
			}
		
			// The second debris prefab is only shown when killPrefab is also set.
			if (killPrefab) {
				
				tempKillPrefab.SetActive (true);
				if (tempKillPrefab2) {
					tempKillPrefab2.SetActive (true);
				
					if (setPositionAtDeath) {
						tempKillPrefab2.transform.position = thisTransform.position;
					}
				}

				if (setPositionAtDeath) {
					tempKillPrefab.transform.position = thisTransform.position;
				}

				if (RollAudio.isSoundOn ()) {
					tempKillPrefab.audio.Play ();
				}
			}

			// Only one effect plays, chosen in order: slime, explosion, cloud, then the default
			// impact.
			if (useSlimeImpact) {
				RollFX.spawnAlienSlime (thisTransform.position);
			} else if (useExplosionImpact) {
				RollFX.spawnExplosion (thisTransform.position);
			} else if (useCloudImpact) {
				RollFX.spawnCloudExplosion (thisTransform.position);
			} else {
				RollFX.spawnImpact (thisTransform.position);
			}

			//AUDIO
			if (audioImpactClip && RollAudio.isSoundOn ()) {
				impactAudio.audio.Play ();
			}
			
			RollFX.spawnPoints ((int)points, thisTransform.position);


			//Tally up points if we need to.
			if (LevelManager.levelController) {
				LevelManager.levelController.scoreAdd (RollModel.getPointValue (points), chainBonus);
			}
			
			//kill the building
			if (mergeParent != null && myFilters.Length > 0) {
				mergeParent.Remove (myFilters);
			}
			wasHit = true;
			gameObject.SetActive (false);
		} else if (gameObject.collider) {
			// A hit that is too weak makes the collider solid, so the ball bounces off instead of
			// passing through.
			gameObject.collider.isTrigger = false;
		}
	}

	void OnCollisionExit(Collision c) {
		// When anything not on layer 8 stops touching, the collider goes back to being a trigger
		// and can register the next hit.
		if (c.gameObject.layer != 8) {
			enableTrigger();
		}
	}

	void enableTrigger() {
		gameObject.collider.isTrigger = true;
	}
}
