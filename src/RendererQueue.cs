/*
 * At Start, copies queue into the material's render queue, first adding 9999999 when queue is
 * negative.
 */
using System;
using UnityEngine;

[Serializable]
public class RendererQueue : MonoBehaviour {
public int queue;
    void Start()
    {
        if (queue < 0)
            queue += 9999999;
        GetComponent<Renderer>().material.renderQueue = queue;
    }
}
