/*
 * Moves the transform around a target for a set time: RotateDuring raises it three units and sets
 * an end time, then Update faces the target and sidesteps each frame.
 */
using UnityEngine;

public class RotateAround : MonoBehaviour
{

    public Transform target;
    private float _endRotate;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Nothing moves until RotateDuring sets _endRotate.
        if (Time.time < _endRotate)
        {
            transform.LookAt(target);
            transform.Translate(Vector3.right * Time.deltaTime * 10);
        }
    }

    public void RotateDuring(float sec)
    {
        transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
        _endRotate = sec + Time.time;

        Debug.Log(_endRotate);
    }
}
