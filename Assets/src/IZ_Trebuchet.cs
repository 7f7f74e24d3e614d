using UnityEngine;

public class Trebuchet : MonoBehaviour 
{
	public GameObject launchItem;
	public GameObject referenceCube;
	private GameObject launchInstance;
	private GameObject launchDummy;
	private Vector3 launchVector;
	private Transform thisTransform;
	private Vector3 launchOrigin = new Vector3(0, 40, 0);
	
	void Awake()
	{
		thisTransform = transform;
		
		// The path must match the nested model; Find returns null on a mismatch and .gameObject
		// then throws here.
		launchDummy = transform.Find("Object011/Circle001/Point002/LaunchDummy/Keg").gameObject; //4/12 trebuc fix to make model nested
		
		//editor only ball reference
		if (referenceCube)
		{
			Destroy(referenceCube);
		}
	}
	
	void Start () 
	{
		// One projectile is made up front, 40 units above, hidden, and reused; reset puts it back
		// at this same spot.
		launchInstance = Instantiate(launchItem, thisTransform.position + (launchOrigin), thisTransform.rotation) as GameObject;
		// Equal parts of -forward and up give a 45 degree launch backward at about 99 units per
		// second.
		launchVector = thisTransform.forward * -70 + thisTransform.up * 70;
		launchInstance.SetActive(false);
	}
	
	//delayed launch works with the animation keyframing a bit better, also has better physical feel.
	public void DelayedLaunch()
	{
		Invoke("Launch", 0.5f);
	}
	
	public void Launch()
	{
		// Skips the launch if the trebuchet went inactive during the half-second delay.
		if (gameObject.activeInHierarchy)
		{
			print("Trebuchet Launch");
			launchDummy.SetActive(false);
			
			launchInstance.SetActive(true);
			launchInstance.gameObject.rigidbody.velocity = launchVector;
		}
	}

	//resets from challenge mode require this from the editor, since trebuc is a parent object for the release point.
	public void reset()
	{
		launchDummy.SetActive(true);
		launchInstance.SetActive(false);
		launchInstance.transform.position = thisTransform.position + (launchOrigin);
		launchInstance.transform.rotation = thisTransform.rotation;
	}
}
