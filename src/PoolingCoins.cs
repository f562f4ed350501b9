using UnityEngine;


public class PoolingCoins : MonoBehaviour
{
    public static PoolingCoins instance;

    public ObjectPool CoinPool;

    void Awake()
    {
        instance = this;
    }

    ///<summary>
    ///Called when needing to spawn a coin
    ///Get the next available coin and reinit it
    ///</summary>
    public GameObject GetCoin()
    {
        // Every coin taken from the pool is reset before use, so it never carries state from its
        // last use.
        var instantiatedCoin = CoinPool.GetNext().GetComponent<Coin>();
        instantiatedCoin.Reinit();
        return instantiatedCoin.gameObject;
    }
}
