/*
 * Counts down from a par time in whole seconds and sends the formatted remaining time to a HUD
 * once per second. initialize must be called before startTimer, because it stores the HUD that
 * Tick and getTimeString use. In the last fifth of the par time it alternates tick and tock sounds
 * with rising volume, and it reports a timeout to the HUD only once.
 */
using UnityEngine;

public class GameTimer : MonoBehaviour 
{
	public int parTime;
	private float tickStart;

	private HUD HUDcontroller;
	private float startTime;
	private bool timeHasRunOut;
	private bool isTock = true;
		
	public float timeCritical
	{ 
		get; 
		private set; 
	}
	
	public int playTime
	{ 
		get; 
		private set; 
	}
	
	public int countDown
	{ 
		get; 
		private set; 
	}
	
	public string timeString
	{ 
		get; 
		private set; 
	}

	public void initialize( int parTime, HUD HUDcontroller )
	{
		this.parTime = parTime;
		this.HUDcontroller = HUDcontroller;
		this.HUDcontroller.updateTime( getTimeString( this.parTime ) );
		// With parTime 60, tickStart is 12, so ticking starts at 11 seconds left with volume
		// (12-11)/12 = 1/12 and reaches volume 1 at zero.
		tickStart = this.parTime * 0.2f;
	}
	
	public void startTimer()
	{
		startTime = Time.time;
		this.InvokeRepeatingSafe(Tick, 0, 1);
	}
	
	public void stopTimer()
	{
		CancelInvoke();
	}
	
	public void pauseTimer()
	{
		CancelInvoke();
	}
	
	public void unpauseTimer()
	{
		this.InvokeRepeatingSafe(Tick, 0, 1);
	}
	
	void Tick()
	{
		timeCritical = Time.time - startTime;
		playTime = Mathf.FloorToInt( timeCritical );
		
		countDown = parTime - playTime;
		timeString = getTimeString( countDown );
		
		HUDcontroller.updateTime( timeString );
	}
	
	string getTimeString( int totalSeconds )
	{
		if( totalSeconds < tickStart && !timeHasRunOut )
		{
			if( isTock )
			{
				isTock = false;
				HUDcontroller.PlayTock( getTickingVolume(totalSeconds) );
			}
			else
			{
				isTock = true;
				HUDcontroller.PlayTick( getTickingVolume(totalSeconds) );
			}
		}
			
		// At zero or below, the shown time is clamped to 0, and the timeHasRunOut flag also stops
		// further ticking.
		if( totalSeconds <= 0 )
		{
			totalSeconds = 0;
			
			if( !timeHasRunOut )
			{
				timeHasRunOut = true;
				HUDcontroller.TimeOut();
			}
		}
		
		return RollModel.TimeFormat(totalSeconds);
	}
	
	float getTickingVolume( float secondsLeft )
	{
		return (tickStart - secondsLeft) / tickStart;
	}
}
