using TMPro;
using UnityEngine;

/// <summary>
/// Class representing the target
/// </summary>
public class Target : MonoBehaviour
{
    /**
    * Indicates if the target is golden or not
    */
    public bool IsGold;
    /**
    * Animation above the target that indicate if the target has been targeted precisly
    */
    private ParticleSystem _animPerfect;


    /// <summary>
    /// Called at the start, creates the perfect animation if it does not exist yet
    /// and keeps the target above a minimum height
    /// </summary>
    void Start()
    {
        if (_animPerfect == null)
        {
            _animPerfect = Instantiate(GameManager.instance.PerfectAnimPrefab);
            _animPerfect.transform.SetParent(transform);
            _animPerfect.transform.localPosition = new Vector3(0, 20, -10);
            _animPerfect.transform.localScale = new Vector3(10, 10, 10);
        }

        // Keeps the target at a height of at least 0.85.
        transform.position = new Vector3(transform.position.x, Mathf.Max(0.85f, transform.position.y),
            transform.position.z);
    }

    /// <summary>
    /// Show the animation shown above the target if the arrow was planted perfectly
    /// </summary>
    public void ShowAnim()
    {
        _animPerfect.gameObject.SetActive(true);
        _animPerfect.Play();
    }

    /// <summary>
    /// Check if the hitpoint is within the center of the target
    /// </summary>
    /// <returns>if the position is in target center</returns>
    /// <param name="position">the hit point of the collision</param>
    public bool IsInCenter(Vector3 position)
    {
        var collid = GetComponent<CircleCollider2D>();
        var collPosition = new Vector3(collid.transform.position.x + collid.offset.x * transform.localScale.x,
            collid.transform.position.y + collid.offset.y * transform.localScale.y,
            collid.transform.position.z);
        // The 2D distance ignores z, so only the x/y offset from the scaled centre counts; the
        // radius is scaled by x only.
        if (Vector2.Distance(position, collPosition) < collid.radius * transform.localScale.x)
        {
            return true;
        }

        return false;
    }
}
