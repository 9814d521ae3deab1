using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

/// <summary>
/// Class that allows the player to be controlled in the game.
/// </summary>
public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Thrust of movement when affected by gravity.
    /// </summary>
    private float thrust = 30f;
    /// <summary>
    /// Rigidbody for player.
    /// </summary>
    private Rigidbody2D rb2D;
    /// <summary>
    /// Handles the player's audio settings for accessibility.
    /// </summary>
    private AudioSource audios;
    /// <summary>
    /// Handles the player's sprite renderer setup.
    /// </summary>
    private SpriteRenderer sr;
    /// <summary>
    /// Determines if the player is in [1.5s] if time if hurt.
    /// </summary>
    private bool canBeHurt = true;
    /// <summary>
    /// Amoutn of time played.
    /// </summary>
    private float timePlayed;
    /// <summary>
    /// Timer that handles difficulty increases to the game.
    /// </summary>
    [SerializeField]
    private float difficultyCounter;
    /// <summary>
    /// Affects how large the bubble gets before the maximum limit.
    /// </summary>
    private int bubbleSizeCount;
    /// <summary>
    /// Difficulty profile settings for the game.
    /// </summary>
    [SerializeField]
    public float difficulty = 1f;
    /// <summary>
    /// Maximum size the bubble can be.
    /// </summary>
    private float maxBubbleSize = 25f;
    /// <summary>
    /// Determines if accesibility is enabled.
    /// </summary>
    [SerializeField]
    GameObject accessibilityIcons;
    /// <summary>
    /// Collection of icons that will indicate user input.
    /// </summary>
    [SerializeField]
    GameObject[] icons;
    bool accessiblityEnabled;


    /// <summary>
    /// The "accessible" key is shared with MenuController, so the menu toggle decides whether the
    /// input icons show here.
    /// </summary>
    void Start()
    {
        //Gets components needed for the player.
        rb2D = gameObject.GetComponent<Rigidbody2D>();
        audios = gameObject.GetComponent<AudioSource>();
        sr = gameObject.GetComponent<SpriteRenderer>();
        accessiblityEnabled = (PlayerPrefs.GetInt("accessible") == 0) ? false : true; //Gets accessibility state.
        if(accessiblityEnabled){ //Toggles accessibility if enabled or not.
            accessibilityIcons.SetActive(true);
        }else{
            accessibilityIcons.SetActive(false);
        }
    }

    void Update()
    {
        //Keeps track of playing time.
        timePlayed += Time.deltaTime;
        // difficulty rises by 0.1 every 60 seconds of play with no upper limit; Spawner reads it
        // to shorten waits and scale objects.
        difficultyCounter += Time.deltaTime;
        //60s till the game get harder.
        if(difficultyCounter >= 60f){
            difficulty += 0.1f;
            difficultyCounter = 0f;
        }
    }
    /// <summary>
    /// Updates in seconds to handle movement.
    /// </summary>
    void FixedUpdate()
    {
        //Handles controls for horizontal movement.
        if (Input.GetAxis("Horizontal") > 0) //Applies a force to 'burst' directionally.
        {
            // Horizontal pushes use half the thrust of vertical ones.
            rb2D.AddForce(transform.right * thrust/2);
            // The icons array must hold four entries: up, down, right, left at indices 0 to 3. The
            // values above 1 are clamped to white, so only alpha changes between 1 and 0.5.
            icons[2].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 1f);
        }else{ //Allows for a large amount of transparency and less intensity in accessibility mode.
            icons[2].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0.5f);
        }
        if (Input.GetAxis("Horizontal") < 0)//Applies a force to 'burst' directionally.
        {
            icons[3].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 1f);
            rb2D.AddForce(transform.right *-1* thrust / 2);
        }
        else //Allows for a large amount of transparency and less intensity in accessibility mode.
        {
            icons[3].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0.5f);
        }
        //Handles controls for vertical movement.
        if (Input.GetAxis("Vertical") > 0)//Applies a force to 'burst' directionally.
        {
            icons[0].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 1f);
            rb2D.AddForce(transform.up * thrust);
        }else{ //Allows for a large amount of transparency and less intensity in accessibility mode.
            icons[0].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0.5f);
        }
        if (Input.GetAxis("Vertical") < 0)//Applies a force to 'burst' directionally.
        {
            icons[1].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 1f);
            rb2D.AddForce(transform.up * thrust * -1);
        }
        else //Allows for a large amount of transparency and less intensity in accessibility mode.
        {
            icons[1].GetComponent<SpriteRenderer>().color = new Color(255f, 255f, 255f, 0.5f);
        }
    }
    /// <summary>
    /// Collision with particles that give the player a powerup.
    /// In this case, gaining size of the player.
    /// </summary>
    /// <param name="coll"></param>
    private void OnParticleCollision(GameObject coll)
    {
        audios.Play();
        // Each pickup adds 5 to the scale, and anything past the cap is clamped back down to it.
        if (transform.localScale.x < maxBubbleSize) //Grows a limited size for this over time.
        {
            transform.localScale += new Vector3(5, 5, 5);
        }
        if (transform.localScale.x > maxBubbleSize) //Sets the size locked behind limits.
        {
            transform.localScale = new Vector3(maxBubbleSize, maxBubbleSize, maxBubbleSize);
        }
        bubbleSizeCount++;
        // After more pickups than the current cap (26 at a cap of 25), the cap rises by 5 and the
        // count starts again.
        if (bubbleSizeCount > maxBubbleSize) //Safety count to let the player remain in a bigger size for longer.
        {
            maxBubbleSize += 5;
            bubbleSizeCount = 0;
        }
    }
    /// <summary>
    /// Collision detection with objects in the game.
    /// </summary>
    /// <param name="coll">Object that is the spawned part of the level,</param>
    void OnCollisionStay2D(Collision2D coll)
    {
        // canBeHurt blocks the repeat hits that OnCollisionStay2D would otherwise register on
        // every physics step while contact lasts.
        if (canBeHurt && coll.transform.tag == "Enemy") //Ccollides with the object.
        {
            StartCoroutine(Invincible());
            audios.Play();
            // Each hit removes 5 scale; a hit at scale 5 or below returns the player to the menu.
            if (transform.localScale.x > 5f) //Shrinks the player back down only if not the minimum size.
                    transform.localScale += new Vector3(-5, -5, -5);
            else
                    SceneManager.LoadScene("Menu"); //Takes the player to the menu w/ no further object collisions.
        }
    }
    //Invincible method.
    IEnumerator Invincible()
    {
        // The blinking lasts 25 waits of 0.1 s, about 2.5 seconds, before the player can be hurt
        // again.
        canBeHurt = false;
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = false;
        yield return new WaitForSeconds(0.1f);
        sr.enabled = true;
        yield return new WaitForSeconds(0.1f);
        canBeHurt = true;
    }
}
