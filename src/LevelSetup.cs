using UnityEngine;
using System.Collections;

/// <summary>
/// Class that handles setup required to select music tracks and 
/// backgrounds for the arcade game type.
/// </summary>
public class LevelSetup : MonoBehaviour {
    /// <summary>
    /// Music tracks that can be played during the arcade mode.
    /// </summary>
    [SerializeField]
    AudioClip[] musicSelections;
    /// <summary>
    /// Background that changes which appears behind the playing object.
    /// </summary>
    [SerializeField]
    GameObject[] backgroundSelections;
    /// <summary>
    /// Audio source for music.
    /// </summary>
    [SerializeField]
    AudioSource mainCamera;
    private float musicTime;

    void Start()
    {
        // makes the mouse cursor not visible.
        Cursor.visible = false;
        //Chooses a random music track to play depending on the size
        //of the array that was declared.
        int randomMusic = UnityEngine.Random.Range(0, musicSelections.Length);
        //Chooses a random background track to show depending on the size
        //of the array that was declared.
        int randomBackground = UnityEngine.Random.Range(0, backgroundSelections.Length);
        // All backgrounds are switched off first so exactly one is active after the random pick
        // below.
        for(int i = 0; i < backgroundSelections.Length; i++){ // Sets all backgrounds inactive.
            if (backgroundSelections[i].activeSelf)
            {
                backgroundSelections[i].SetActive(false);
            }
        }
        // Throws if either array is empty, since Random.Range(0, 0) returns 0 and index 0 does not
        // exist.
        mainCamera.clip = musicSelections[randomMusic];
        mainCamera.Play();
        backgroundSelections[randomBackground].SetActive(true); //Activates a random background.
        // Handles starting a new music track base on waiting for the track to expire.
        musicTime = mainCamera.clip.length;
        StartCoroutine(ResetLevel());
    }
    /// <summary>
    /// Restarts the level by re-calling start and choosing a new background and music track.
    /// </summary>
    /// <returns></returns>
    IEnumerator ResetLevel()
    {
        // Waits one track length, then runs Start again, which picks a fresh track and background
        // and schedules the next reset.
        yield return new WaitForSeconds(musicTime);
        Start();
    }
}
