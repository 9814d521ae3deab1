using UnityEngine;

/// <summary>
/// Class that allows for continuous movement of objects in space
/// for the arcade mode.
/// </summary>
public class Mover : MonoBehaviour
{
    /// <summary>
    /// Speed at which the objects will move per frame.
    /// </summary>
	public float speed;

    //Update is called once per frame
    void Update ()
	{
        // Moves by speed per frame and not per second, so the actual speed depends on the frame
        // rate.
        transform.position = transform.position + new Vector3(speed,0,0);
	}
}
