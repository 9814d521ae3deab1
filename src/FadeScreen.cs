using UnityEngine;
using UnityEngine.UI;
using System.Collections;

/// <summary>
/// Class with methods relating to fading out at the start of
/// the game.
/// </summary>
public class FadeScreen : MonoBehaviour
{
    /// <summary>
    /// Initial texture the fade begins with.
    /// </summary>
    public Texture2D fadeTexture;
    /// <summary>
    /// Audio source for music.
    /// </summary>
    public AudioSource audiotoPlay;
    /// <summary>
    /// Music clip to play on menu.
    /// </summary>
    public AudioClip menuMusic;
    /// <summary>
    /// Speed at which the effect fades away.
    /// </summary>
    [Range(0.1f, 1f)]
    public float fadespeed;
    /// <summary>
    /// Determines if the fade will start.
    /// </summary>
    bool startFade = false;
    public int drawDepth = -1000;
    private float alpha = 1.0f;
    private float fadeDir = -1; 

    void Start()
    {
        StartCoroutine(BeginFade());
        audiotoPlay = gameObject.GetComponent<AudioSource>();
    }
    /// <summary>
    /// Starts the fade.
    /// </summary>
    /// <returns></returns>
    IEnumerator BeginFade()
    {
        // The menu music only starts once the 5 second hold ends, together with the fade.
        yield return new WaitForSeconds(5f);
        startFade = true; 
        audiotoPlay.clip = menuMusic;
        audiotoPlay.Play();
        audiotoPlay.loop = true;
        audiotoPlay.volume = 0.3f;
    }
    private void OnGUI()
    {
        if (startFade)
        {
            // Alpha starts at 1 and falls by fadespeed per second, so with fadespeed 0.5 the
            // overlay is clear after 2 seconds; the clamp holds it in 0..1. OnGUI runs more than
            // once a frame, so only the repaint event steps the fade.
            if (Event.current.type == EventType.Repaint)
                alpha += fadeDir * fadespeed * Time.deltaTime;
            alpha = Mathf.Clamp01(alpha);
            Color newColor = GUI.color;
            newColor.a = alpha;
            GUI.color = newColor;
            GUI.depth = drawDepth;
        }
        
        // Drawn every OnGUI call, so the texture stays fully opaque for the first 5 seconds and is
        // still drawn at alpha 0 after the fade ends.
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeTexture);
    }
}
