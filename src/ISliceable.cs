/*
 * Cuts an object by a world-space plane, given as a point and a normal, returning the GameObjects
 * produced.
 */
using UnityEngine;

public interface ISliceable {

	GameObject[] Slice(Vector3 positionInWorldSpace, Vector3 normalInWorldSpace);
}
