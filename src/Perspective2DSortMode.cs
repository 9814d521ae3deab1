using UnityEngine;

/// <summary>
/// Class that assists with handling 2.5D.
/// </summary>
[RequireComponent (typeof(Camera))]
[ExecuteInEditMode]
public class Perspective2DSortMode : MonoBehaviour
{
    //Sets the camera's transparency sorting mode.
    void Awake()
    {
        // Runs in edit mode too, so sprites sort by depth only in both editor and play, not by
        // distance from a perspective camera.
        GetComponent<Camera>().transparencySortMode = TransparencySortMode.Orthographic;
    }
}
