using UnityEngine;

/// <summary>
/// Class that help the camera to follow the player with a bit of lag
/// </summary>
public class SmoothFollow2 : MonoBehaviour
{

    /**
    * Object that the camera is following
    */
    public Transform target;

    /**
    * The distance that the camera is from the player
    */
    public float distance = 3.0f;

    /**
    * The hight that the camera is from the player
    */
    public float height = 3.0f;

    /**
    * How smooth is the camera movement
    */
    public float damping = 5.0f;

    ///<summary>
    ///Called every fixe update, and have the responsibility of going towards the next position
    ///</summary>
    private void FixedUpdate()
    {
        if (target == null)
            return;

        // The camera aims for height units above and distance units behind the target on z.
        Vector3 pos = new Vector3(target.position.x, target.position.y + height, target.position.z - distance);

        // Moving a fraction of the gap each step gives lag that depends on the frame time; damping
        // times deltaTime above 1 would overshoot.
        transform.position = Vector3.Lerp(transform.position, pos, Time.deltaTime * damping);
    }
}
