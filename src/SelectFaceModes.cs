/*
 * Plain data holder, not a component: it keeps hair and skin color choices, paired opposite
 * face-shape amounts that all start at zero, and a string-to-string dictionary of design dresses.
 */
using UnityEngine;
using PitchTracker;

using System.Collections.Generic;


public class SelectFaceModes {

	public SelectFaceModeColor hairColor;
	public SelectFaceModeColor skinColor;

	public float faceLitte = 0;
	public float faceBig = 0;

	public float eyeUp = 0;
	public float eyeDown = 0;
	public float eyeWidth = 0;
	public float eyeNarrow = 0;

	public float noseUp = 0;
	public float noseDown = 0;
	public float noseWidth = 0;
	public float noseNarrow = 0;

	public float noseHigh = 0;
	public float noseLow = 0;

	public float mouthThick = 0;
	public float mouthThin = 0;
	public float mouthWidth = 0;
	public float mouthNarrow = 0;

	public float chinLong = 0;
	public float chinShort = 0;

	/// <summary>
	/// Starts as null because no initializer creates it, so it must be assigned before any entries
	/// are added or read.
	/// </summary>
	public Dictionary<string, string> designDresses;


}
