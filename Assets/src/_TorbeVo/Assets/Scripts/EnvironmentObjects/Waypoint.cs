using UnityEngine;

//a node of a WalkingObstacle's looped path
public class Waypoint {
	public Vector3 position;
	public Waypoint prevWP;
	public Waypoint nextWP;
	public int index;
	public float nextDist;
	public float prevDist;

	//walk the loop the other way
	public void reverse() {
		Waypoint wp = nextWP;
		nextWP = prevWP;
		prevWP = wp;
		// The distances swap with the links, so nextDist is always the length of the step towards
		// nextWP.
		float dist = nextDist;
		nextDist = prevDist;
		prevDist = dist;
	}
}

//one character walking a WalkingObstacle's path, between its neighbours in the parade
public class WalkingCharacter {
	public GameObject character;
	public Transform transform;
	public Character controller;
	public Waypoint prevWP;
	public Waypoint targetWP;
	public WalkingCharacter prevC;
	public WalkingCharacter nextC;
	public bool alive = true;

	//walk back towards the waypoint it came from
	public void reverse() {
		WalkingCharacter c = nextC;
		nextC = prevC;
		prevC = c;
		// The waypoint it left becomes its target, so it turns round on the segment it is on
		// rather than at the next waypoint.
		Waypoint wp = targetWP;
		targetWP = prevWP;
		prevWP = wp;
	}
}
