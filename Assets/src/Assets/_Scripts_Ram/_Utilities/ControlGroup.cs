using System.Collections.Generic;

//the buttons of a screen in the order the gamepad cursor visits them, and the one it is on
public class ControlGroup
{
	public List<RollSprite> controls;
	public int index;
	
	public ControlGroup(List<RollSprite> controls)
	{
		this.controls = controls;
	}
	
	//the next button that is there to focus, after the last the first
	public void Next()
	{
		Move(1);
	}
	
	public void Previous()
	{
		Move(-1);
	}
	
	/// <summary>
	/// Tries each slot at most once, so with no active button the index ends where it started.
	/// Adding Count keeps the index non-negative, e.g. (0 - 1 + 4) % 4 = 3.
	/// </summary>
	void Move(int step)
	{
		for (int i = 0; i < controls.Count; i++)
		{
			index = (index + step + controls.Count) % controls.Count;
			if (controls[index] && controls[index].gameObject.activeInHierarchy)
			{
				return;
			}
		}
	}
	
	/// <summary>
	/// Null while the index is out of range, e.g. on an empty list.
	/// </summary>
	public RollSprite Current()
	{
		if (index >= 0 && index < controls.Count)
		{
			return controls[index];
		}
		return null;
	}
}
