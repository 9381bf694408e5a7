/*
 * Spawns rocks in the horse race at random intervals between minimumTimeToSpawn and
 * maximumTimeToSpawn. Spawning runs only while the manager is RUNNING and has not spawned the end.
 * Each rock goes to a random slot, shifted along x by the race's totalDistance, and is parented
 * under rockParent.
 */
using UnityEngine;
using System.Collections.Generic;

public class RockSpawner : MonoBehaviour {
    public List<Transform> slots;

    public float minimumTimeToSpawn;
    public float maximumTimeToSpawn;

    public GameObject rockPrefab;
    public Transform rockParent;

    private float currentSpawnTime;
    private float spawnTimer = 0;

	void Start () {
        currentSpawnTime = GetSpawnTime();
	}

    private float GetSpawnTime()
    {
        // Equal bounds give a fixed interval.
        return Random.Range(minimumTimeToSpawn, maximumTimeToSpawn);
    }

	void Update () {
        if (HorseRaceManager.instance.state == MinigameStates.RUNNING && !HorseRaceManager.instance.endSpawned)
        {
            spawnTimer += Time.deltaTime;

            // Resetting the timer to zero discards any overshoot past the interval.
            if (spawnTimer >= currentSpawnTime)
            {
                SpawnRock();
                currentSpawnTime = GetSpawnTime();
                spawnTimer = 0;
            }
            
        }
	}

    private void SpawnRock()
    {
        int rand = Random.Range(0, slots.Count);
        // Example: a slot at x 3 with totalDistance 120 places the rock at x 123, keeping the
        // slot's y, z and rotation.
        GameObject rock = (GameObject)Instantiate(rockPrefab, new Vector3(HorseRaceManager.instance.totalDistance + slots[rand].position.x, slots[rand].position.y, slots[rand].position.z), slots[rand].rotation);
        rock.name = "Rock";
        rock.transform.parent = rockParent;
    }
}
