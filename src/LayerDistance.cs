/*
 * At start, hides CoverBoxes-layer objects beyond CoverObjects units from this camera; a zero
 * entry leaves a layer at the far plane.
 */
using UnityEngine;

public class LayerDistance : MonoBehaviour
{
    public float CoverObjects = 30;

	void Start ()
    {
        Camera camera = GetComponent<Camera>();
        float[] distances = new float[32];
        distances[LayerMask.NameToLayer("CoverBoxes")] = CoverObjects;
        camera.layerCullDistances = distances;
    }
}
