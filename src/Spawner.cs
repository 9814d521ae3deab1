using UnityEngine;
using System.Collections;

/// <summary>
/// Class that allows for difficulty based spawning for the game.
/// </summary>
public class Spawner : MonoBehaviour {
    /// <summary>
    /// Items that can be spawned at the game at random.
    /// </summary>
    [SerializeField]
    GameObject[] itemsToSpawn;
    /// <summary>
    /// Controls spawning, scaling, positioning of the players that shows different levels
    /// of difficulty throughout the game.
    /// </summary>
    [SerializeField]
    PlayerController pc;
    /// <summary>
    /// Idex value of the item being spawned.
    /// </summary>
    int i;
    /// <summary>
    /// Wait for spawning.
    /// </summary>
    float waitTime;
    /// <summary>
    /// Range of y movement.
    /// </summary>
    float yRange;
    /// <summary>
    /// Floor level of object movement.
    /// </summary>
    float floor;
    /// <summary>
    /// Movement speed of the object.
    /// </summary>
    float moveSpeed;
    /// <summary>
    /// Size of the object.
    /// </summary>
    float sizeRange;
    int hardMode = 1;
    /// <summary>
    /// Multiplier for increasing to difficulty in game.
    /// </summary>
    private float difficultyModifier;
    private int helperCounter;

    void Start()
    {
        StartCoroutine(Spawn());
    }
    /// <summary>
    /// Spawns objects at random intervals that cause the game to get harder.
    /// </summary>
    /// <returns></returns>
    IEnumerator Spawn()
    {
        waitTime = UnityEngine.Random.Range(2f, 6f); //Random wait time between spawns first.
        i = UnityEngine.Random.Range(0, itemsToSpawn.Length); //Random object spawned.
        yRange = UnityEngine.Random.Range(-70f, 70f); //Picks a y-axis to position.
        moveSpeed = UnityEngine.Random.Range(-2f, -0.5f); //Chooses a movement speed.
        sizeRange = UnityEngine.Random.Range(-25f, 25f); //Choose a size.
        // Difficulty is read once per spawn, so later changes only affect the next spawn.
        difficultyModifier = pc.difficulty; //Gets difficulty level.
        // Every tenth spawn that is not item 0 is swapped for item 0, so index 0 is expected to be
        // the bonus.
        if (i != 0) //Counts for a bonus object spawn every 10 objects.
        {
            helperCounter++;
        }
        if (helperCounter >= 10)
        {
            i = 0;
            helperCounter = 0;
        }
        // With difficulty 1 the wait is 1..5 s; once difficulty goes past the minimum draw of 2,
        // the wait can reach zero or below and spawns come with no delay.
        yield return new WaitForSeconds(waitTime-difficultyModifier);
        if (difficultyModifier>=2f) //After so seconds, the object are changed to spawn behind the player.
        {
            // Range(-1, 1) on ints gives only -1 or 0, and 0 becomes 1, so each spawn picks one of
            // the two sides.
            hardMode = UnityEngine.Random.Range(-1, 1);
            if (hardMode == 0)
                hardMode = 1;
            print("hardmode is " + hardMode);
        }
        //Spawn the game object with pre-determined randomization.
        GameObject currentObject = Instantiate(itemsToSpawn[i], new Vector3(150*hardMode, yRange, 0), Quaternion.identity);
        // A negative hardMode both spawns behind the player and flips the movement direction.
        moveSpeed *= hardMode;
        if (moveSpeed < 0f)
        {
            currentObject.transform.rotation = Quaternion.Euler(0f, 180f, 0f);
        }
        if (currentObject.GetComponent<SpriteRenderer>()) //Checks if the game object is a 2D object.
        {
            // Objects whose names contain "prop" are kept at floor height and keep their original
            // size.
            if (currentObject.name.Contains("prop")) // Checks if the 2D object is a background object.
            {
                currentObject.transform.position = new Vector3(150*hardMode, -70, 0);
            }
            else //If not a background, change their size.
            {
                // The random size, which can be negative, is scaled by difficulty, so objects can
                // shrink to nothing or flip at high difficulty.
                currentObject.transform.localScale += new Vector3(sizeRange*difficultyModifier, sizeRange * difficultyModifier, sizeRange * difficultyModifier);
            }
        }
        // Every item needs a Mover, or this line throws and ends the spawn loop.
        currentObject.GetComponent<Mover>().speed = moveSpeed*difficultyModifier;//Gets their movemnet speed.
        Destroy(currentObject, 30f);//Remove the object automatically after 30 seconds.
        StartCoroutine(Spawn());//Restart the method.
    }
}
