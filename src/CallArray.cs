/*
 * Serializable holder for two float arrays of enemy and addcall positions.
 */
using UnityEngine;
using System;

[System.Serializable]
public class CallArray {

	public float[] enemy_position;
	public float[] addcall_position;
}
