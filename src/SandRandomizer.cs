using UnityEngine;

/// <summary>
/// Class that assists with randomizing sprites.
/// </summary>
public class SandRandomizer : MonoBehaviour
{
    private SpriteRenderer sr;
    void Start()
    {
        sr= gameObject.GetComponent<SpriteRenderer>(); //Gets sprite component.
        // The int overload of Random.Range excludes its maximum, so width is 5..19 and height
        // 1..4. The sprite's draw mode must be sliced or tiled for size to apply.
        int width = UnityEngine.Random.Range(5, 20); //Random sizes.
        int height = UnityEngine.Random.Range(1, 5); //Random sizes.
        sr.size = new Vector2(width, height); //Resizes the sprite.
    }
}
