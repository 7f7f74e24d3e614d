/*
 * When a layer-9 collider first enters this trigger, an ending sequence plays once. A coroutine
 * waits, hides the hero, shadow and level groups, cycles blue impacts over this object's children,
 * and tweens the mothership toward animationTarget while tilting it. iTween then calls sinkShip,
 * which fades the ambient sound and lowers the ship further. Start fills both arrays from the
 * children, replacing any inspector values, so it must run before the trigger fires.
 */
using UnityEngine;
using System.Collections;

public class MothershipDestruct : MonoBehaviour 
{
	public GameObject hero;
	public GameObject mothershipBuildings;
	public GameObject mothershipCharacters;
	public GameObject mothershipScenery;
	public GameObject masterCommand;
	public GameObject CeilingRings;
	public GameObject mothership;
	public GameObject animationTarget;
	public AudioClip replacementSound;
	public AudioSource mothershipAmbient;
	public SteamSource[] steamSources;
	public Transform[] explosionSources;

	private int explosionFocus = 0;
	private float explosionInterval = 0.5f;
	private float waitTime = 5f;
	private float crashTime = 10f;
	private bool started;

	void Start()
	{
		animationTarget.SetActive(false);

		//set up the steam sources
		int numSources = transform.childCount;
		steamSources = new SteamSource[numSources];
		explosionSources = new Transform[numSources];

		//fill arrays
		numSources = 0;

		// numSources is reused as the write index, so each child fills the same slot in both
		// arrays.
		foreach (Transform t in transform)
		{
			explosionSources[numSources] = t;
			steamSources[numSources] = t.gameObject.AddComponent<SteamSource>();
			numSources++;
		}
	}
	
	void OnTriggerEnter(Collider c)
	{
		// The started flag makes any later entry, even by the ball, start nothing.
		if (c.gameObject.layer == 9 && !started)
		{
			started = true;
			Debug.Log("Ending Animation Start"); //7.28 LOG

			if (RollAudio.isSoundOn())
			{
				mothershipAmbient.clip = replacementSound;
				mothershipAmbient.loop = true; //override setting?
				mothershipAmbient.maxDistance = 10000;
				mothershipAmbient.Play();
			}

			StartCoroutine(crashMothership());		
		}
	}

	/// <summary>
	/// Steps through the children in order and wraps, firing one impact every explosionInterval
	/// seconds: with three children the impacts land at 0, 1, 2, 0 and so on.
	/// </summary>
	void blueExplosion()
	{
		RollFX.spawnBlueImpact(explosionSources[explosionFocus].position);
		explosionFocus++;
		
		if (explosionFocus >= explosionSources.Length)
		{
			explosionFocus = 0;
		}
	}
	
	IEnumerator crashMothership()
	{	
		Debug.Log("Pause Start"); //7.28 LOG
		yield return new WaitForSeconds(waitTime);	
		Debug.Log("Pause Complete"); //7.28 LOG
		
		//shut the level off
		hero.SetActive(false);
		LevelManager.levelController.theShadow.SetActive(false);
		CeilingRings.SetActive(false);
		mothershipBuildings.SetActive(false);
		mothershipCharacters.SetActive(false);
		mothershipScenery.SetActive(false);
		masterCommand.SetActive(false);
		Camera.mainCamera.farClipPlane += 1000;
		gameObject.SetActive(true);
		
		//start the explosions going
		InvokeRepeating("blueExplosion", 0, explosionInterval);

		//HQ only, steam and its computations will kill iPad 2 and smallest Droid tablets
		if (RollDisplay.HQcapable)
		{
			foreach (SteamSource s in steamSources)
			{
				s.BeginSteam();
			}
		}

		//move the mothership
		iTween.MoveTo(mothership, iTween.Hash("position", animationTarget.transform, "time", crashTime, "easetype", iTween.EaseType.easeInOutQuad, "oncomplete", "sinkShip", "oncompletetarget", gameObject));
		iTween.RotateTo(mothership, iTween.Hash("time", crashTime, "x", -80));

		// With crashTime at 10, the impact object activates and plays its sound 6 seconds in,
		// before the move finishes.
		yield return new WaitForSeconds(crashTime * 0.6f);

		//7.29 match ambient sound to impact
		animationTarget.SetActive(true);
		animationTarget.audio.Play();
	}
	
	/// <summary>
	/// Called by the first move's oncomplete after crashTime seconds, then sinks the ship 150 units
	/// over 30 seconds.
	/// </summary>
	public void sinkShip()
	{
		Debug.Log("Sink Ship"); //7.28 LOG

		if (RollAudio.isSoundOn())
		{
			fadeAlarmLoop();
		}
		
		iTween.MoveTo(mothership, iTween.Hash("position", mothership.transform.position - new Vector3(0, 150, 0), "time", 30, "easetype", iTween.EaseType.easeInQuad));
	}

	public void fadeAlarmLoop()
	{
		iTween.AudioTo(mothershipAmbient.gameObject, iTween.Hash("volume", 0.0f, "time", 30.0f));
	}
}
