using UnityEngine;

/// <summary>
/// Class that assists with scrolling the background in the arcade mode.
/// </summary>
public class Done_BGScroller : MonoBehaviour {
    /// <summary>
    /// Speed at which it moves.
    /// </summary>
    public float scrollSpeed;
    /// <summary>
    /// Width of the tileset.
    /// </summary>
    public float tileWidth;
    private Vector3 startPosition;
    void Start()
    {
        startPosition = transform.position;
    }

    void Update()
    {
        // Repeat wraps the offset into 0..tileWidth, so the tile jumps back by one width;
        // tileWidth has to match the art for the loop to look seamless.
        float newPosition = Mathf.Repeat(Time.time * scrollSpeed, tileWidth); // Constantly moves the tiles infinitely.
        transform.position = startPosition + Vector3.left * newPosition;
    }
}
