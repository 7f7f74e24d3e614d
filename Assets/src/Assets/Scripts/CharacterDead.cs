/*
 * The broken remains of a killed character. They pass their ChainBonus on to the characters and
 * buildings they knock into, and they can flatten against whatever they hit on layer 9. When
 * aliveTime is positive, a coroutine turns the object off after that many seconds, and some
 * impacts restart that countdown. Landing in a "death" trigger spawns a splash and turns it off at
 * once.
 */
using UnityEngine;
using System.Collections;

public class CharacterDead : MonoBehaviour {

	public AudioClip audioImpactClip;
    public bool canDestroyHouse;
	public bool canSmush;
    public float weightModifier;
	
    public int aliveTime;

    public ChainBonus chainBonus = new ChainBonus();
    
    public int targetID;

    public int chainBonusLevel { get; set; }

	float soundPitch;
    float ballVel;

    /// <summary>
    /// This starts at 1, so the fourth qualifying layer-9 hit brings it to 5 and gives achievement
    /// 19. Later hits pass 5 and do not give it again.
    /// </summary>
    int kickCount = 1;
    
	//How far to move Dead Object away from center when you smash them on the ground towers
	private float smushDistance = 3.35f;

    GameObject houseRef;

    bool destructionDelayRunning = false;

    Vector3 centerOffset = new Vector3(0, 0, 0);
    Transform thisTransform;

    bool willSmush;
    bool didSmush;
    void Awake()
    {
        thisTransform = transform;
        RollAudio.standardizeAudioSource(audio);

        audio.clip = audioImpactClip;
        audio.pitch = RollAudio.getRandomPitch();



        SphereCollider sc = GetComponent<SphereCollider>();
        BoxCollider bc = GetComponent<BoxCollider>();
        CapsuleCollider cc = GetComponent<CapsuleCollider>();
        // The first collider found in the order sphere, box, capsule supplies the centre that the
        // smush offset makes up for.
        if (sc)
        {
            centerOffset = sc.center;
        }
        else if (bc)
        {
            centerOffset = bc.center;
        }
        else if (cc)
        {
            centerOffset = cc.center;
        }
		// About one in ten of these remains, outside challenge mode and in any level not named by
		// that string, will flatten on their first hard layer-9 hit.
		if (canSmush && Random.value > .9f && LevelManager.currentMode != RollEnums.GameMode.Challenge && LevelManager.challengeLevels[LevelManager.currentWorld][LevelManager.currentLevel].name != "Star Coyote"
			) {
			willSmush = true;
		}
    }

    void Start()
    {
        if (aliveTime > 0)
            StartCoroutine(delayedDestruction());
    }


    void OnCollisionEnter(Collision collision) {
        if (collision.gameObject.layer == 9) {

            // The squared speed must be above 50, which means a relative speed above about 7.07.
            if (collision.relativeVelocity.sqrMagnitude > 50) {
                kickCount += 1;
                if (kickCount == 5)
                    AchievementManager.IncrementAchievement(19);
                
                if (willSmush) {
                    didSmush = true;
                    AchievementManager.IncrementAchievement(21);

					if(collider)
                    collider.enabled = false;
                    // The collider and rigidbody are removed so the remains stay stuck to what
                    // they hit instead of being pushed by physics.
                    Destroy(GetComponent<Rigidbody>());

                    thisTransform.LookAt(collision.gameObject.transform);
                    thisTransform.parent = collision.gameObject.transform;
                    thisTransform.position = thisTransform.parent.position;
                    // The object first looks at the object it hit, so the translation moves along
                    // the line between them, shifted back by its own collider centre.
                    thisTransform.Translate(centerOffset * -1 + new Vector3(0,0,smushDistance));
                    thisTransform.localScale = new Vector3(thisTransform.localScale.x, thisTransform.localScale.y, thisTransform.localScale.z * .2f);

                    // For example, an aliveTime of 10 becomes 6. The restarted countdown then uses
                    // the shorter time.
                    aliveTime = (int)(aliveTime * .6f);
                    resetAliveTime();
                } else {
                    hitDeadVictim();
                }
                resetAliveTime();
            }
        }

        if (collision.gameObject.CompareTag("animal") && canDestroyHouse) {

            Character chara = collision.gameObject.GetComponent<Character>();
            // Characters marked heroOnly can be killed only by the hero, not by flying remains.
            if(chara)
            if (!chara.heroOnly) {
                chara.Kill(chainBonus);
            }

        }

        if(collision.gameObject.CompareTag("deadAnimal") && canDestroyHouse) {
            AchievementManager.IncrementAchievement(9);
            resetAliveTime();
        }

    }

    void OnTriggerEnter(Collider collision) {
        if (collision.gameObject.CompareTag("victim")) {
            if (canDestroyHouse) {
                // The damage value is the squared speed scaled by (1 + weightModifier). With a
                // squared speed of 100 and weightModifier 0.5, that gives 150.
                ballVel = gameObject.rigidbody.velocity.sqrMagnitude + (gameObject.rigidbody.velocity.sqrMagnitude * weightModifier);

                Building building = collision.gameObject.GetComponent<Building>();
                if (building && !building.heroOnly) {
                    building.Kill(chainBonus, ballVel);
                } else {
                    print("can't destroy - trouble finding root object");
                }
            }

        } else if (collision.gameObject.CompareTag("death")) {
            // The splash appears straight below or above the object, at the height of the death
            // trigger.
            Vector3 spot = new Vector3(thisTransform.position.x, collision.gameObject.transform.position.y, thisTransform.position.z);
            RollFX.spawnOceanSplash(spot);

            AchievementManager.IncrementAchievement(20);
            AchievementManager.IncrementAchievement(71);

            gameObject.SetActive(false);
        }
      
    }

    IEnumerator delayedDestruction() {

        destructionDelayRunning = true;
        yield return new WaitForSeconds(aliveTime);

		// A flattened object is attached to what it hit, so it moves back up to that object's
		// parent before being turned off.
		if(willSmush && didSmush)
		thisTransform.parent = thisTransform.parent.parent;
		
		destructionDelayRunning = false;

        StopAllCoroutines();
        gameObject.SetActive(false);
    }

    void resetAliveTime() {
        // The countdown restarts only if it was started by Start. Remains with aliveTime 0 never
        // time out this way.
        if (destructionDelayRunning) {
            StopAllCoroutines();
            StartCoroutine(delayedDestruction());
        }
    }

	public void hitDeadVictim(){
	

        RollFX.spawnImpact(thisTransform.position);

        if(RollAudio.isSoundOn())
        audio.Play();
	}
}
