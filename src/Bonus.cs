/*
 * Places a bonus where it touches no target: at start it tests its spot, and while the test fails
 * it moves to a random x between -5 and 5 and tests again. After 20 tries it sets x to 0. A spot
 * fails if a collider tagged Target lies within 2 units, or if a 10-unit ray cast backward from
 * just ahead of the bonus hits anything.
 */
using UnityEngine;

public class Bonus : MonoBehaviour
{
    public bool hasBeenTaken = false;

    private int _repositionCount = 0;

    // Use this for initialization
    void Start()
    {
        Reposition();
    }

    public void Reposition()
    {
        _repositionCount++;

        //Check
        bool positionIsGood = CheckPosition();

        if (positionIsGood == false)
        {
            transform.position = new Vector3(Random.Range(-5f,5f), transform.position.y, transform.position.z);

            // The counter goes up once per nested call, so at most 20 checks run, and the fallback
            // x of 0 is not checked.
            if (_repositionCount < 20)
                Reposition();
            else
                transform.position = new Vector3(0f, transform.position.y, transform.position.z);
        }

        // Each nested call resets the counter as it returns, so a later Reposition call starts
        // again from zero.
        _repositionCount = 0;
    }

    public bool CheckPosition()
    {
        Collider[] result = Physics.OverlapSphere(transform.position, 2f);
        if (result.Length > 0)
        {
            bool touchesTarget = false;
            foreach (Collider g in result)
            {
                if (g.CompareTag("Target") && !g.CompareTag("TargetCenter"))
                {
                    touchesTarget = true; //On est pas bon on y touche 
                    break;
                }
            }

            if (touchesTarget)
                return false;
        }

        //Ray devant l'objet pour toucher la flèche
        if (Physics.Raycast(new Vector3(transform.position.x, transform.position.y + 0.25f, transform.position.z - 1f), transform.forward * -1, 10f, -1))
        {
            return false;
        }

        return true;
    }
}
