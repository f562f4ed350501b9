using System.Collections.Generic;
using UnityEngine;

public class BowString : MonoBehaviour
{
    private LineRenderer _line;

    public Transform Anchor; // Anchor
    private Vector3 _anchor; // Anchor
    // Use this for initialization
    void Start()
    {
        _line = GetComponent<LineRenderer>();
        // The second point is read once and stays fixed; only the first end follows Anchor.
        _anchor = _line.GetPosition(1);
    }

    // Update is called once per frame
    void Update()
    {
        List<Vector3> positions = new List<Vector3>();
        positions.Add(Anchor.position);
        positions.Add(_anchor);
        _line.SetPositions(positions.ToArray());
    }
}
