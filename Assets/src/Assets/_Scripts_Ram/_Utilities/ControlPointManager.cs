/*
 * Keeps a stack of control groups for cursor-based menu navigation and draws a single shared
 * cursor next to the focused group's current item. Init must run first, because every public
 * method except Disable and Enable returns early until it has. EnterGroup pushes a group and
 * ExitCurrent pops back to the one below; the last entry is always the focus. Next, Previous and
 * Select hand work to the focus group, then move the cursor and play a sound when sound is on.
 */
using UnityEngine;
using System.Collections.Generic;

public static class ControlPointManager
{
	private static GameObject cursor;
	private static GameObject cursorPivot;
	private static AudioSource controlAudio;
	private static AudioClip cursorMoveSound;
	private static AudioClip cursorSelectSound;
	
	/// <summary>
	/// Acts as a stack; its last element is the same group held in focusGroup.
	/// </summary>
	public static List<ControlGroup> controlPath{get; private set;}
	public static ControlGroup focusGroup{get; private set;}
	
	private static bool controlPointInitialized = false;
	
	public static void Init()
	{
		controlPath = new List<ControlGroup>();
		
		ValidateCursor();
		
		cursorMoveSound = Resources.Load("GUI/ControlChange") as AudioClip;
		cursorSelectSound = Resources.Load("GUI/ControlSelect") as AudioClip;
		controlPointInitialized = true;
	}
	
	/// <summary>
	/// Blocks only Next, Previous and Select, so groups can still be entered, exited and reset
	/// while controls are disabled.
	/// </summary>
	private static bool controlsDisabled = false;
	
	//the cursor works only where it was initialised (OUYA), and only on a group that exists
	public static void EnterGroup(ControlGroup newGroup)
	{
		if (!controlPointInitialized || newGroup == null)
		{
			return;
		}
		// Removing first keeps a group from appearing twice, so entering an already stacked group
		// just moves it to the top.
		controlPath.Remove(newGroup);
		controlPath.Add(newGroup);
		focusGroup = newGroup;
		PointToSprite(false);
	}
	
	public static void ExitCurrent()
	{
		if (!controlPointInitialized || controlPath.Count == 0)
		{
			return;
		}
		controlPath.RemoveLast();
		focusGroup = controlPath.Count > 0 ? controlPath.Last() : null;
		if (focusGroup != null)
		{
			PointToSprite(false);
		}
	}
	
	public static void Reset()
	{
		if (!controlPointInitialized)
		{
			return;
		}
		controlPath.Clear();
		focusGroup = null;
	}
	
	public static void Next()
	{
		if (controlPointInitialized && !controlsDisabled && focusGroup != null)
		{
			focusGroup.Next();
			PointToSprite(true);
		}
	}
	
	public static void Previous()
	{
		if (controlPointInitialized && !controlsDisabled && focusGroup != null)
		{
			focusGroup.Previous();
			PointToSprite(true);
		}
	}
	
	public static void Select()
	{
		if (controlPointInitialized && !controlsDisabled && focusGroup != null && focusGroup.Current() != null)
		{
			if (RollAudio.isSoundOn())
			{
				controlAudio.PlayOneShot(cursorSelectSound);
			}
			focusGroup.Current().ActivateImmediately();
		}
	}
	
	public static void Disable()
	{
		controlsDisabled = true;
	}
	
	public static void Enable()
	{
		controlsDisabled = false;
	}
	
	private static void ValidateCursor()
	{
		if (cursor == null)
		{
			// The cursor is built once and then reused; its icon pivot bobs 2 local units down and
			// back in an endless ping-pong loop.
			cursor = CW.NewGO("GUI/ControlPoint");
			cursorPivot = cursor.transform.Find("ControlPointOffset/ControlPointIcon").gameObject;
			iTween.MoveBy(cursorPivot,
					      iTween.Hash(
							"y", -2,
							"time", 1f,
							"easetype", iTween.EaseType.easeInOutSine,
							"islocal", true,
							"looptype", iTween.LoopType.pingPong
						));
			controlAudio = cursor.audio;
		}
	}
	
	private static void PointToSprite(bool useSound)
	{
		ValidateCursor();
		if (focusGroup != null && focusGroup.Current() != null)
		{	//Create the cursor
			cursor.transform.position = new Vector3(focusGroup.Current().transform.position.x,focusGroup.Current().transform.position.y,0.5f);
			cursor.transform.localScale = Vector3.one;
			
			// Used as is when the current item has no bx to measure.
			float offset = 5f;
			
			//Orientation
			switch(focusGroup.Current().cursorDirection)
			{
				case RollEnums.CursorDirection.Above:
					cursor.transform.eulerAngles = CW.NewV3_Z(180);
					if (focusGroup.Current().bx)
					{
						offset = focusGroup.Current().bx.size.y * 0.5f;
					}
					break;
				case RollEnums.CursorDirection.Below:
					cursor.transform.eulerAngles = CW.NewV3_Z(0);
					if (focusGroup.Current().bx)
					{
						offset = focusGroup.Current().bx.size.y * 0.5f;
					}
					break;
				case RollEnums.CursorDirection.Left:
					cursor.transform.eulerAngles = CW.NewV3_Z(-90);
					if (focusGroup.Current().bx)
					{
						offset = focusGroup.Current().bx.size.x * 0.5f;
					}
					break;
				case RollEnums.CursorDirection.Right:
					cursor.transform.eulerAngles = CW.NewV3_Z(90);
					if (focusGroup.Current().bx)
					{
						offset = focusGroup.Current().bx.size.x * 0.5f;
					}
					break;
			}
			
			offset += 2;
			
			// Translate works in local space, so the move along local -y puts the cursor on the
			// side set by the rotation. For Above with a bx height of 10, offset is 5+2=7 and the
			// 180 degree turn sends it 7×lossyScale.x up.
			cursor.transform.Translate(new Vector3(0, -1f * offset *focusGroup.Current().transform.lossyScale.x));
			
			if (useSound && RollAudio.isSoundOn())
			{
				controlAudio.PlayOneShot(cursorMoveSound);
			}
		}
		else
		{
			Debug.LogWarning("Missing Focus Group!");
		}
	}
}
