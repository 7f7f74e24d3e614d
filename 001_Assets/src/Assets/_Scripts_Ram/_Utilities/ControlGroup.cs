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
	
	public RollSprite Current()
	{
		if (index >= 0 && index < controls.Count)
		{
			return controls[index];
		}
		return null;
	}
}
