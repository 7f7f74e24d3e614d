/*
 * Adds a PanelButtons child wired to this panel; on Start it scales by device and animates in.
 */
using UnityEngine;

public class TimeLose : InGamePanel 
{
	private PanelButtons panelButtons;

	void Awake()
	{
		panelButtons = (PanelButtons)CW.NewGO("GUI/PanelButtons", transform).GetComponent("PanelButtons");
		panelButtons.SetParent(this);
	}
	
	void Start()
	{
		RollDisplay.setScaleByDevice(transform,1.15f);

		AnimateIn();

	}
	
}
