/*
 * Loads the roll effect prefabs from Resources and builds a capped PoolManager pool for each, then
 * hands out short-lived instances at world positions. loadPrefabs must run once before any spawn
 * call, because every spawn method reads the prefab fields it fills and the pools it creates by
 * name. Each spawn goes through spawnFromPool, which takes an instance, places it, can turn it
 * toward mainCamera and schedules its return to the pool after a fixed lifetime. Point callouts
 * and boost sparkles add their own placement on top of that path.
 */
using System;
using UnityEngine;

public static class RollFX
{
   private static UnityEngine.Transform impactPrefab;
   private static UnityEngine.Transform impactBluePrefab;
   private static UnityEngine.Transform splashPrefab;
   private static UnityEngine.Transform groundDebrisPrefab;
   private static UnityEngine.Transform alienSlimePrefab;
   private static UnityEngine.Transform explosionPrefab;
   private static UnityEngine.Transform oceanSplashPrefab;
   private static UnityEngine.Transform cloudExplosionPrefab;
   private static UnityEngine.Transform cloudExplosionBigPrefab;
   private static UnityEngine.Transform steamPrefab;
   private static UnityEngine.Transform[] sparklePrefabs;
   private static UnityEngine.Transform[] pointPrefabs;
   /// <summary>
   /// Scales every pool size in loadPrefabs, so it must be set before that call; at 2, for example,
   /// Impacts holds 8 instances and Steam 12.
   /// </summary>
   public static int countMultiplier = 1;
   private static int sparkleOption;
   private static UnityEngine.Transform newPoint;

   /// <summary>
   /// Camera the effects are turned toward; while it is unset, lookAtCameraOnce does nothing.
   /// </summary>
   public static UnityEngine.Transform mainCamera { get; set; }

   public static void loadPrefabs()
   {
      RollFX.impactPrefab = RollFX.loadFX("Impact");
      RollFX.impactBluePrefab = RollFX.loadFX("ImpactBlue");
      RollFX.splashPrefab = RollFX.loadFX("Splash");
      RollFX.groundDebrisPrefab = RollFX.loadFX("GroundDebris");
      RollFX.alienSlimePrefab = RollFX.loadFX("AlienSlime");
      RollFX.explosionPrefab = RollFX.loadFX("Explosion");
      RollFX.oceanSplashPrefab = RollFX.loadFX("OceanSplash");
      RollFX.cloudExplosionPrefab = RollFX.loadFX("CloudExplosionSmall");
      RollFX.cloudExplosionBigPrefab = RollFX.loadFX("CloudExplosionBig");
      RollFX.steamPrefab = RollFX.loadFX("Steam");
      RollFX.sparklePrefabs = new UnityEngine.Transform[3]{ RollFX.loadFX("PowerUpSparkleO"), RollFX.loadFX("PowerUpSparkleR"), RollFX.loadFX("PowerUpSparkleY")};
      // One prefab per point value except the last entry of pointValues, the zero value; with 20
      // values that gives 19 prefabs, indexed like RollModel.points.
      RollFX.pointPrefabs = new UnityEngine.Transform[RollModel.pointValues.Length - 1];
      // Index 0 loads PointCallouts/pointPrefab5 and index 18 loads PointCallouts/pointPrefab1000.
      for (int index = 0; index < RollFX.pointPrefabs.Length; ++index)
         RollFX.pointPrefabs[index] = RollFX.loadFX("PointCallouts/pointPrefab" + RollModel.pointValues[index]);
      // The spawn methods look pools up by these same name strings, so each name here must match
      // the one its spawn method uses.
      PoolManager.Pools.Create("Impacts");
      RollFX.setupPool(4 * RollFX.countMultiplier, "Impacts", RollFX.impactPrefab);
      PoolManager.Pools.Create("BlueImpacts");
      RollFX.setupPool(3 * RollFX.countMultiplier, "BlueImpacts", RollFX.impactBluePrefab);
      PoolManager.Pools.Create("Splashes");
      RollFX.setupPool(4 * RollFX.countMultiplier, "Splashes", RollFX.splashPrefab);
      PoolManager.Pools.Create("GroundDebris");
      RollFX.setupPool(2 * RollFX.countMultiplier, "GroundDebris", RollFX.groundDebrisPrefab);
      PoolManager.Pools.Create("AlienSlime");
      RollFX.setupPool(3 * RollFX.countMultiplier, "AlienSlime", RollFX.alienSlimePrefab);
      PoolManager.Pools.Create("Explosion");
      RollFX.setupPool(4 * RollFX.countMultiplier, "Explosion", RollFX.explosionPrefab);
      PoolManager.Pools.Create("OceanSplash");
      RollFX.setupPool(4 * RollFX.countMultiplier, "OceanSplash", RollFX.oceanSplashPrefab);
      PoolManager.Pools.Create("CloudExplosion");
      RollFX.setupPool(3 * RollFX.countMultiplier, "CloudExplosion", RollFX.cloudExplosionPrefab);
      PoolManager.Pools.Create("CloudExplosionBig");
      RollFX.setupPool(3 * RollFX.countMultiplier, "CloudExplosionBig", RollFX.cloudExplosionBigPrefab);
      PoolManager.Pools.Create("Steam");
      RollFX.setupPool(6 * RollFX.countMultiplier, "Steam", RollFX.steamPrefab);
      // All point prefabs share one Points pool, and each prefab gets its own limit of 2 times
      // countMultiplier inside it.
      PoolManager.Pools.Create("Points");
      for (int index = 0; index < RollFX.pointPrefabs.Length; ++index)
         RollFX.setupPool(2 * RollFX.countMultiplier, "Points", RollFX.pointPrefabs[index]);
      PoolManager.Pools.Create("Sparkles");
      for (int index = 0; index < RollFX.sparklePrefabs.Length; ++index)
         RollFX.setupPool(2 * RollFX.countMultiplier, "Sparkles", RollFX.sparklePrefabs[index]);
   }

   private static UnityEngine.Transform loadFX(string prefabPath)
   {
      // The named prefab must exist under Resources/RollFX, because the loaded object is
      // dereferenced without a null check.
      return (UnityEngine.Resources.Load("RollFX/" + prefabPath) as UnityEngine.GameObject).transform;
   }

   /// <summary>
   /// Preloads exactly maxInstances copies and caps the pool at that many, so play does not create
   /// new instances; with cullDespawned off, idle copies are kept instead of destroyed.
   /// </summary>
   private static void setupPool(int maxInstances, string poolName, UnityEngine.Transform prefabTarget)
   {
      PrefabPool prefabPool = new PrefabPool(prefabTarget);
      prefabPool.preloadAmount = maxInstances;
      prefabPool.cullDespawned = false;
      prefabPool.limitInstances = true;
      prefabPool.limitAmount = maxInstances;
      PoolManager.Pools[poolName].CreatePrefabPool(prefabPool);
   }

   /// <summary>
   /// Returns the spawned instance so callers can move it further; when the pool yields nothing,
   /// the effect is skipped and that empty reference is returned.
   /// </summary>
   private static UnityEngine.Transform spawnFromPool(
     string poolName,
     UnityEngine.Transform prefab,
     UnityEngine.Vector3 target,
     float liveTime,
     bool pointAtCamera)
   {
      UnityEngine.Transform transform = PoolManager.Pools[poolName].Spawn(prefab);
      // The pool is capped, so this check lets a spawn that yields no instance pass without error.
      if (transform)
      {
         transform.position = target;
         if (pointAtCamera)
            RollFX.lookAtCameraOnce(transform);
         PoolManager.Pools[poolName].Despawn(transform, liveTime);
      }
      return transform;
   }

   /// <summary>
   /// Turns the transform toward the camera's position at this moment only; it does not follow the
   /// camera afterwards.
   /// </summary>
   public static void lookAtCameraOnce(UnityEngine.Transform target)
   {
      if (!RollFX.mainCamera)
         return;
      target.LookAt(RollFX.mainCamera.position);
   }

   public static void spawnImpact(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("Impacts", RollFX.impactPrefab, target, 0.2f, true);
   }

   public static void spawnBlueImpact(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("BlueImpacts", RollFX.impactBluePrefab, target, 0.73f, true);
   }

   public static void spawnWaterSplash(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("Splashes", RollFX.splashPrefab, target, 1f, true);
   }

   public static void spawnGroundDebris(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("GroundDebris", RollFX.groundDebrisPrefab, target, 1f, true);
   }

   public static void spawnAlienSlime(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("AlienSlime", RollFX.alienSlimePrefab, target, 0.5f, true);
   }

   public static void spawnExplosion(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("Explosion", RollFX.explosionPrefab, target, 1f, true);
   }

   /// <summary>
   /// The only one of these effect methods that does not turn its effect toward the camera, so the
   /// prefab keeps its own orientation.
   /// </summary>
   public static void spawnOceanSplash(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("OceanSplash", RollFX.oceanSplashPrefab, target, 1f, false);
   }

   public static void spawnCloudExplosion(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("CloudExplosion", RollFX.cloudExplosionPrefab, target, 0.7f, true);
   }

   public static void spawnCloudExplosionBig(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("CloudExplosionBig", RollFX.cloudExplosionBigPrefab, target, 0.7f, true);
   }

   public static void spawnSteam(UnityEngine.Vector3 target)
   {
      RollFX.spawnFromPool("Steam", RollFX.steamPrefab, target, 3.1f, true);
   }

   /// <summary>
   /// Skips the zero value, clamps any index past the end of pointValues to 18, the last
   /// pointPrefabs entry, and shows callouts only in Story mode. For example, index 25 with 20
   /// point values becomes 18, the 1000 callout.
   /// </summary>
   public static void spawnPoints(int pointIndex, UnityEngine.Vector3 target)
   {
      if (pointIndex == (int) RollModel.points.Zero)
         return;
      if (pointIndex >= RollModel.pointValues.Length)
         pointIndex = RollModel.pointValues.Length - 2;
      if (LevelManager.currentMode != RollEnums.GameMode.Story)
         return;
      RollFX.newPoint = RollFX.spawnFromPool("Points", RollFX.pointPrefabs[pointIndex], target, 0.6f, true);
      if (!RollFX.newPoint)
         return;
      // Translate moves along the callout's own axes after it was turned to the camera, lifting it
      // 3 units and shifting it 10 along its local negative z; the second look re-aims it from the
      // new spot.
      RollFX.newPoint.Translate(new UnityEngine.Vector3(0.0f, 3f, -10f));
      RollFX.lookAtCameraOnce(RollFX.newPoint);
   }

   public static void spawnBoostSparkle(UnityEngine.Vector3 target)
   {
      // The counter is incremented before use, so the first call shows color index 1, then 2, then
      // 0.
      ++RollFX.sparkleOption;
      if (RollFX.sparkleOption >= RollFX.sparklePrefabs.Length)
         RollFX.sparkleOption = 0;
      // The integer overload of Random.Range excludes its upper bound, so each offset is a whole
      // number from -8 to 7.
      float x = target.x + UnityEngine.Random.Range(-8, 8);
      float y = target.y;
      float z = target.z + UnityEngine.Random.Range(-8, 8);
      UnityEngine.Transform transform = PoolManager.Pools["Sparkles"].Spawn(RollFX.sparklePrefabs[RollFX.sparkleOption]);
      if (!transform)
         return;
      transform.position = new UnityEngine.Vector3(x, y, z);
      RollFX.lookAtCameraOnce(transform);
      // Floats the sparkle 10 units up over 0.9 seconds, just before the 1 second despawn below
      // returns it to the pool.
      iTween.MoveTo(transform.gameObject, iTween.Hash("y", transform.position.y + 10f, "time", 0.9, "easetype", iTween.EaseType.linear));
      PoolManager.Pools["Sparkles"].Despawn(transform, 1f);
   }

   /// <summary>
   /// Swaps the material only on renderers exactly three levels below the GroundDebrisPool object;
   /// renderers at other depths are untouched, and nothing happens when that object is absent.
   /// </summary>
   public static void setDirtMaterial(UnityEngine.Material newMat)
   {
      UnityEngine.Transform transform1 = UnityEngine.GameObject.Find("GroundDebrisPool")?.transform;
      if (!transform1)
         return;
      foreach (UnityEngine.Transform transform2 in transform1)
      {
         foreach (UnityEngine.Transform transform3 in transform2)
         {
            foreach (UnityEngine.Transform transform4 in transform3)
            {
               UnityEngine.Renderer renderer = transform4.renderer;
               if (renderer)
                  renderer.sharedMaterial = newMat;
            }
         }
      }
   }
}
