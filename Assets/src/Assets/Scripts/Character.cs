/*
 * Each destructible character builds its broken version in advance and swaps it in on a kill.
 * Start counts the character, chooses its death sound, pitch and rare extra sounds, and spawns one
 * or two CharacterDead objects at its own spot, kept inactive until needed. A fast hit from the
 * hero or a trigger on layer 14 calls Kill. Kill runs only once per character: it scores, feeds
 * the ChainBonus and achievements, hides the live object, places and shows the dead ones, and
 * plays sounds through the first dead object's AudioSource. DestroyDead removes the dead objects
 * later.
 */
using UnityEngine;

public class Character : MonoBehaviour {

	
	public GameObject killPrefab;
	public GameObject killPrefab2;
	public AudioClip[] deathSounds;

    public RollModel.points points;

    public AudioClip pootSound;
    
	public int targetID;
	public bool heroOnly;

	public bool parentKillPrefab = true;

	public int[] generalAchievementIDs;
	public int[] levelAchievementIDs;

	public bool isChallengeObjective;
	public bool willLoseChallenge;

	float soundPitch;
	
	bool willPoot;
    int randSound;

    AudioClip wilhelmScream;

    GameObject deadPrefab;
    GameObject deadPrefab2;

    CharacterDead deadPrefabScript;
    CharacterDead deadPrefab2Script;

    Transform thisTransform;

    DependantSwap dependantSwap;
	void Start () {
		LevelManager.characterCount += 1;
		

		dependantSwap = GetComponent<DependantSwap>();

		thisTransform = transform;
        RollAudio.standardizeAudioSource(audio);
		// Random.value lies in [0,1], so outside all-poot mode roughly one character in twenty
		// gets the poot sound.
		if (Random.value > .95f || RollModel.allPootMode) {
            pootSound = Resources.Load("Audio/Poot") as AudioClip;
            willPoot = true;
        }
		
        if(CW.Chance(.001f) || RollModel.wilhelmMode)
        {
            // The integer Random.Range excludes its upper bound, so this loads one of three clips,
            // suffixed 0, 1 or 2.
            wilhelmScream = Resources.Load("Audio/Wilhelm_" + Random.Range(0, 3)) as AudioClip;
        }
		
		
        // The death sound is chosen here once. Kill plays it only when the array is non-empty.
        randSound = Random.Range(0, deathSounds.Length);
        soundPitch = RollAudio.getRandomPitch();

        // The dead object takes this character's start transform and scale now. Kill moves it to
        // where the character is at the moment it dies.
        deadPrefab = Instantiate(killPrefab, thisTransform.position, thisTransform.rotation) as GameObject;
        deadPrefab.transform.localScale = thisTransform.localScale;

        if(parentKillPrefab)
		deadPrefab.transform.parent = thisTransform.parent;

        deadPrefabScript = deadPrefab.GetComponent<CharacterDead>();
        deadPrefabScript.targetID = targetID;

        if(deadPrefab.rigidbody)
        deadPrefab.rigidbody.mass = rigidbody.mass;

        // The dead objects share this pitch because Kill plays every sound through the first one.
        deadPrefab.audio.pitch = soundPitch;

        // The dead version stays hidden until Kill shows it.
        setDeadToActive(false);

		
		RandomizeMaterial rm = GetComponent<RandomizeMaterial>();
		if(rm != null)
		{
			Material rMaterial = rm.randomizeMaterial();
			// Only the direct children get the randomized material, so the dead version matches
			// the live one's colour.
			foreach(Transform child in deadPrefab.transform)
			{
				if(child.renderer)
				{
					child.renderer.material =  rMaterial;
				}
			}
		}
			

        if (killPrefab2)
        {
            deadPrefab2 = Instantiate(killPrefab2, transform.position, transform.rotation) as GameObject;

            deadPrefab2.audio.pitch = soundPitch;

			if(parentKillPrefab)
            deadPrefab2.transform.parent = thisTransform.parent;

            deadPrefab2Script = deadPrefab2.GetComponent<CharacterDead>();
            deadPrefab2Script.targetID = targetID;

            deadPrefab2.SetActive(false);
        }

        //We want to dynamically keep track of destructionPossible for the pie selection

        if(RollDisplay.isDesktop && LevelManager.levelController)
        LevelManager.destructionPossible += RollModel.getPointValue(points);

	}
    	



    void OnCollisionEnter(Collision collision)
    {


   

		if (collision.gameObject.name == "our-hero") 
        {
           // Squared relative speed above 80 means a speed above about 8.94. Slower touches from
           // the hero do nothing.
           if(collision.relativeVelocity.sqrMagnitude > 80f) 
           {
                    Kill(new ChainBonus()); 

            }
       
        }
    }
	void OnTriggerEnter(Collider c){


		if(c.gameObject.layer == 14){
			AchievementManager.IncrementAchievement (18);
			Kill (new ChainBonus(70));//cha-ching, 70 point combo yesh
		}

	}

	public void Kill(ChainBonus chainBonus)
	{
        // This guard keeps repeated collisions from scoring the same character more than once.
        if (!wasHit)
        {
            wasHit = true;
            if(dependantSwap)
                dependantSwap.swapDependant();

    
			if(LevelManager.levelController)
			{
            	LevelManager.levelController.scoreAdd(RollModel.getPointValue(points), chainBonus);
			}
            // The chain history records this character's ID and value even when there is no level
            // controller to score it.
            chainBonus.addToHistory(targetID, RollModel.getPointValue(points));

            deadPrefab.transform.position = thisTransform.position;
            deadPrefab.transform.rotation = thisTransform.rotation;

            if (deadPrefabScript)
            {
                // The dead object carries the same ChainBonus, so anything it knows over later
                // keeps extending this chain.
                deadPrefabScript.chainBonus = chainBonus;
            }
   

            AchievementManager.ComboAchievement(chainBonus);
			if(willLoseChallenge)
			{
				LevelManager.levelController.loseChallenge();
			}

            if (isChallengeObjective)
                LevelManager.IncrementChallenge();

            foreach (int achievementID in generalAchievementIDs)
            {
                AchievementManager.IncrementAchievement(achievementID);
            }

			
			foreach (int achievementID in levelAchievementIDs)
            {
                AchievementManager.IncrementAchievement(achievementID);
            }

            // The live object is turned off before the dead one is shown, so both are never
            // visible together.
            gameObject.SetActive(false);

            setDeadToActive(true);
            

            if (killPrefab2)
            {
                deadPrefab2.transform.position = thisTransform.position;
                deadPrefab2.transform.rotation = thisTransform.rotation;
                deadPrefab2Script.chainBonus = chainBonus;
                deadPrefab2.SetActive(true);

            }


            if (deathSounds.Length > 0)
            {
                if(RollAudio.isSoundOn())
                deadPrefab.audio.PlayOneShot(deathSounds[randSound]);
            }

            if (willPoot && pootSound != null) {
                AchievementManager.IncrementAchievement(8);
				// Outside all-poot mode the poot adds 1 point on top of the character's value.
				if(!RollModel.allPootMode && LevelManager.levelController)
				{
                	LevelManager.levelController.scoreAdd(1);
				}
                
                if(RollAudio.isSoundOn())
                deadPrefab.audio.PlayOneShot(pootSound);
            }

            if (wilhelmScream != null)
            {

                deadPrefab.audio.PlayOneShot(wilhelmScream);
            }

			RollFX.spawnPoints((int)points, thisTransform.position);

            RollFX.spawnImpact(thisTransform.position);
        }
		
	}
    /// <summary>
    /// Destroy on a missing object is skipped, so this also works for characters that have no
    /// second dead prefab.
    /// </summary>
    public void DestroyDead()
    {

        if (deadPrefab)
        {
            Destroy(deadPrefab);
        }


        if (deadPrefab2)
        {
            Destroy(deadPrefab2);
        }
    }



    /// <summary>
    /// This is set once in Kill and never cleared, so a character cannot die twice.
    /// </summary>
    private bool wasHit;

    void setDeadToActive(bool activate)
    {
        deadPrefab.SetActive(activate);
    }



}
