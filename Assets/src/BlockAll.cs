using UnityEngine;

//a full-screen cover that takes every touch while a purchase is pending
public static class BlockAll
{
	static GameObject cover;
	
	/// <summary>
	/// Must run before StartBlock or StopBlock. The cover survives scene loads and starts hidden.
	/// </summary>
	public static void Init()
	{
		if (cover == null)
		{
			cover = new GameObject("BlockAll");
			Object.DontDestroyOnLoad(cover);
			cover.SetActive(false);
		}
	}
	
	public static void StartBlock()
	{
		cover.SetActive(true);
	}
	
	public static void StopBlock()
	{
		cover.SetActive(false);
	}
}
