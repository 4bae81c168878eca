/*
 * Spawns pooled pickups ahead of the local player as they advance. Counters reset on each
 * local-player-created event, and the listener registered in Awake is removed in OnDestroy.
 */
using UnityEngine;

public class InteractiveManager : MonoBehaviour
{
	public Transform localPlayerTransform;
	private int _numberOfSpawnedObjects;
	private float _nextSpawnPoint = 10;
	private int _spawnPowerupAfterObjects = 3;
	
	void Awake(){
		QuickCall<OnLocalPlayerCreated>.RegisterListener(OnLocalPlayerCreatedListener);
	}
	
	void OnLocalPlayerCreatedListener(OnLocalPlayerCreated o){
		_numberOfSpawnedObjects = 0;
		_nextSpawnPoint = 10;
		_spawnPowerupAfterObjects = 3;
		localPlayerTransform = o.controller.transform;
	}

	// Update is called once per frame
	public void Update () {
		if (localPlayerTransform == null)
			return;
		
		// Spawning stops once a spawn point comes within 25 units of the race distance.
		if (MSingleton<Fasade>.Instance.gameData.raceDistance < _nextSpawnPoint + 25)
			return;
		
		if (localPlayerTransform.position.x > _nextSpawnPoint){
			float x = _nextSpawnPoint + 20;
			float y = MSingleton<TerrainGenerator>.Instance.GetHeight (x);
			
			// Example: objects 0 to 2 are color triggers, object 3 a powerup, then the threshold
			// grows by 3 to 5.
			if (_spawnPowerupAfterObjects == _numberOfSpawnedObjects){
				_spawnPowerupAfterObjects += Random.Range(3, 6);
				MSingleton<PullManager>.Instance.CreatePulledObject(PullType.RandomPowerup, new Vector3 (x, y, 0));
			} 
			else {
				MSingleton<PullManager>.Instance.CreatePulledObject(PullType.ColorTrigger, new Vector3 (x, y, 0));
			}
			
			// The int overload excludes 13, so the gap is 7 to 12 units.
			_nextSpawnPoint += Random.Range(7, 13);
			_numberOfSpawnedObjects++;
		}
	}
	
	void OnDestroy(){
		QuickCall<OnLocalPlayerCreated>.RemoveListner(OnLocalPlayerCreatedListener);
	}
}
