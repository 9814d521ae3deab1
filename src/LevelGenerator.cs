using UnityEngine;
using System.Collections;

/// <summary>
/// Class that allows for contious spawning of objects
/// in front of the player for the arcade stage.
/// </summary>
public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Objects to spawn throughout the arcade stage.
    /// </summary>
    public GameObject toSpawn;
    /// <summary>
    /// Timer so that objects wont be spawned too close to each other.
    /// </summary>
    private float lastSpawn = -80f;

    void Start()
    {
        StartCoroutine(SpawnObject());
    }
    /// <summary>
    /// Spawns the object at a timed interval.
    /// </summary>
    /// <returns></returns>
    IEnumerator SpawnObject()
    {
        yield return new WaitForSeconds(1);
        float randomspawn = UnityEngine.Random.Range(-10f, 10f);
        // Each spawn height is the previous one plus a step of up to 10 either way, kept within
        // -80..0 so obstacles follow a wandering path instead of jumping.
        if (randomspawn + lastSpawn < -80f)
        {
            lastSpawn = -80f - randomspawn;
        }
        if (randomspawn + lastSpawn > 0f)
        {
            lastSpawn = 0f - randomspawn;
        }
        // Spawned far ahead at x 200; each object is destroyed 15 seconds later to keep the scene
        // from filling up.
        GameObject go = Instantiate(toSpawn, new Vector3(200, randomspawn + lastSpawn, 0), Quaternion.identity);
        lastSpawn = randomspawn + lastSpawn;
        Destroy(go, 15f);
        // Starts a new coroutine after each spawn, giving one spawn per second for as long as this
        // object lives.
        StartCoroutine(SpawnObject());

    }

    // Update is called once per frame
    void Update()
    {
    }
}
