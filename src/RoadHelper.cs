/*
 * Holds three animation curves set in the Unity inspector.
 */
using UnityEngine;

public class RoadHelper : MonoBehaviour {

	public AnimationCurve roadCurveStraight;
	public AnimationCurve roadStraightCurve;
	public AnimationCurve roadStraightCurveStraight;

}
