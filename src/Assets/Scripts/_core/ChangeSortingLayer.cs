/*
 * Draws objects with larger z behind others: z 1.234 gives sorting order -123, recomputed every
 * frame.
 */
using UnityEngine;

public class ChangeSortingLayer : MonoBehaviour
{
    private Renderer _render;
    void Awake()
    {
        _render = GetComponentInChildren<Renderer>();
    }

    // Update is called once per frame
    void Update()
    {
        _render.sortingOrder = Mathf.RoundToInt(transform.position.z * 100) * -1;
    }
}
