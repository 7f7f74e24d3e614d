using UnityEngine;

public class WorldStarRating : MonoBehaviour
{
	public GameObject[] starRatings;	//holds all 3 stars
	public UIButton3D infoButton;		//shows the cost of each star level
	private int worldID;				//each star has this IDs set
	private int levelID;				//each star has this ID set
	private UVcord cords = new UVcord(1024, new Vector2(6,21),new Vector2(110,125));

	public void Init(int rating, int worldID, int levelID, Material newMaterial)
	{		
		this.worldID = worldID;
		this.levelID = levelID;

		// The delegate is added each time Init runs.
		infoButton.AddInputDelegate(ShowStarInfo);
		
		//get the stars and set mats
		for(int x=0; x<starRatings.Length; x++)
		{	
			foreach(Transform t in starRatings[x].gameObject.transform)
			{
				if(t.GetComponent<MeshRenderer>())
				{
					t.GetComponent<MeshRenderer>().sharedMaterial = newMaterial;
				}
			}
		}
		ResetStars(rating);
	}
	
	
	/// <summary>
	/// Stars below the rating use UV state 0 and the rest use state 1. A rating of 2 fills stars 0
	/// and 1. A rating of 0 or less leaves all stars at state 1.
	/// </summary>
	public void ResetStars(int rating)
	{
		//set the star states
		for(int x=0; x<starRatings.Length; x++)
		{
			int textureState = 0; //show filled star
			if(x >= rating) //hide missing star
				textureState = 1;
			
			cords.setObjectUVs(starRatings[x], textureState, 0);
		}
	}
	
	private void ShowStarInfo(ref POINTER_INFO p)
	{
		if(p.evt == POINTER_INFO.INPUT_EVENT.TAP)
		{
			LevelManager.ShowStarRequirements(worldID, levelID);
		}
	}
}
