/*
 * Pairs a view ID with a hit time as a serializable value.
 */
using UnityEngine;
[System.Serializable]
public struct CollisionData {
	public int viewID;
	public double time;

	public CollisionData(int ID, double hitTime) {
		viewID = ID;
		time = hitTime;
	}
}
