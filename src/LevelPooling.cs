/*
 * Hands out track patterns by index, where each index picks one pool and returns the Pattern
 * component of its next object.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelPooling : MonoBehaviour {
    public static LevelPooling instance;
    public List<ObjectPool> Pools = new List<ObjectPool>();

    void Awake() {
        instance = this;
    }

   

    public Pattern GetWorld(int id) {
        return Pools[id].GetNext().GetComponent<Pattern>();
    }
}
