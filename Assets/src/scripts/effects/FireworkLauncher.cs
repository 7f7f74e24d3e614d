/*
 * Launches pooled fireworks from this object's position at random intervals until StopLaunch
 * cancels the chain. The first launcher that runs loads four prefabs from Resources and creates
 * one pool for each, and every launcher shares them through static fields. Each launch spawns a
 * shell from the normal or big pool, gives it a random velocity and passes a lifetime, color and
 * explosion prefab to Firework.Init.
 */
using UnityEngine;

public class FireworkLauncher : MonoBehaviour 
{
	public Color[] explosionColors;
	public bool bigScale;
	
	private static Transform fireworkPrefab = null;
	private static Transform fireworkBigPrefab;
	private static Transform fireworkExplosionPrefab;
	private static Transform fireworkExplosionBigPrefab;
	/// <summary>
	/// A static guard shared by all launchers, so the pools are created only once even though every
	/// launcher calls InitFireworkSystem in Awake.
	/// </summary>
	public static bool fireworksInitialized = false;

	public float launchRate = 2;
	public float launchForce = 150f;
	public float liveTime = 3f;
	public float maxLaunchAngle = 30;

	void Awake()
	{
		// Destroys the launcher's own renderer so it is not drawn; after this only the launcher's
		// position is used.
		Destroy( renderer );
		InitFireworkSystem();

		// With HQ support the launch interval is cut to 60%, so fireworks launch more often.
		if( RollDisplay.HQcapable )
			launchRate *= 0.6f;
	}
	
	public static void InitFireworkSystem()
	{
		if( !fireworksInitialized )
		{
			fireworksInitialized = true;
			
			fireworkPrefab = loadFX( "Firework" );
			PoolManager.Pools.Create( "Fireworks" );
			setupPool( 10, "Fireworks", fireworkPrefab );
			
			fireworkExplosionPrefab = loadFX( "FireworkExplosion" );
			PoolManager.Pools.Create( "FireworkExplosions" );
			setupPool( 10, "FireworkExplosions", fireworkExplosionPrefab );
			
			fireworkBigPrefab = loadFX( "FireworkBig" );
			PoolManager.Pools.Create( "FireworksBig" );
			setupPool( 10, "FireworksBig", fireworkBigPrefab );
			
			fireworkExplosionBigPrefab = loadFX( "FireworkExplosionBig" );
			PoolManager.Pools.Create( "FireworkExplosionsBig" );
			setupPool( 10, "FireworkExplosionsBig", fireworkExplosionBigPrefab );
		}
	}
	
	private static Transform loadFX( string prefabPath )
	{
		// Prefabs are loaded by name from the RollFX folder under Resources.
		return ( Resources.Load( "RollFX/" + prefabPath ) as GameObject ).transform;
	}
	
	private static void setupPool( int maxInstances, string poolName, Transform prefabTarget )
	{
		PrefabPool prefabPool = new PrefabPool( prefabTarget );
		// Each pool preloads maxInstances copies, which is 10 for every pool created above.
		prefabPool.preloadAmount = maxInstances;
		prefabPool.cullDespawned = false;
		prefabPool.limitInstances = false;
		PoolManager.Pools[poolName].CreatePrefabPool( prefabPool );	
	}

	void Start () 
	{
		StartLaunch();
	}

	public void StartLaunch()
	{
		this.InvokeSafe( Launch, launchRate.VaryBy(.8f) );
	}
	
	public void Launch ()
	{
		Transform fireworkFromPool;

		if( bigScale )
			fireworkFromPool = PoolManager.Pools["FireworksBig"].Spawn( fireworkBigPrefab );
		else
			fireworkFromPool = PoolManager.Pools["Fireworks"].Spawn( fireworkPrefab );

		if( fireworkFromPool )
		{
			fireworkFromPool.position = transform.position;

			// The horizontal components come from GetLaunchAngle, so each shell drifts sideways
			// while it rises at about launchForce.
			fireworkFromPool.rigidbody.velocity = 
				new Vector3( GetLaunchAngle(), 
				            launchForce.VaryBy(.2f), 
				            GetLaunchAngle() );
		            
			if( bigScale )
				fireworkFromPool.GetComponent<Firework>().Init( liveTime.VaryBy(.1f), explosionColors.RandomItem(), fireworkExplosionBigPrefab );
			else
				fireworkFromPool.GetComponent<Firework>().Init( liveTime.VaryBy(.1f), explosionColors.RandomItem(), fireworkExplosionPrefab );
		}

		// Launch reschedules itself with a fresh random delay, which keeps the chain going until
		// CancelInvoke in StopLaunch.
		this.InvokeSafe( Launch, launchRate.VaryBy(.5f) );
	}

	public void StopLaunch()
	{
		CancelInvoke();
	}

	float GetLaunchAngle()
	{
		// Random.value lies in [0,1], so with maxLaunchAngle 30 the result lies between -15 and
		// 15.
		return Random.value * maxLaunchAngle - (maxLaunchAngle / 2); 
	}
}
