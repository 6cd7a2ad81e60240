/*
 * Hands the stored mesh to the callback when this component is destroyed, then drops the
 * reference.
 */
using UnityEngine;
using System;

public class TSCallbackOnDestroy : MonoBehaviour {
    public Mesh mesh;

    public Action<Mesh> callWithMeshOnDestroy;

    void OnDestroy() {
        callWithMeshOnDestroy(mesh);
        mesh = null;
    }

}
