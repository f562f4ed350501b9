/*
 * Each time Reinit runs, the coin's velocity is zeroed, its sprite turns opaque white and its
 * collider is turned off; the collider turns back on after 1 second, and at 2 seconds the sprite
 * fades over 1 second before the object deactivates.
 */
using UnityEngine;
using DG.Tweening;

public class Coin : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Reinit();
    }

    public void Reinit()
    {
        GetComponent<Rigidbody>().velocity = Vector3.zero;
        GetComponent<BoxCollider>().enabled = false;
        GetComponent<SpriteRenderer>().color = Color.white;
        Invoke("ActiveCollider", 1f);

        Invoke("ActivateFade", 2f);
    }

    private void ActiveCollider()
    {
        GetComponent<BoxCollider>().enabled = true;
    }

    private void ActivateFade()
    {
        GetComponent<SpriteRenderer>().DOFade(0, 1f).OnComplete(delegate { gameObject.SetActive(false); });
    }
}
