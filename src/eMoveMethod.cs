/*
 * Movement patterns: left-right, up-down, or circling either way in the XY, XZ or YZ plane.
 */
using UnityEngine;

public enum eMoveMethod {
	LeftRight,
	UpDown,
	CircularXY_Clockwise,
	CircularXY_CounterClockwise,
	CircularXZ_Clockwise,
	CircularXZ_CounterClockwise,
	CircularYZ_Clockwise,
	CircularYZ_CounterClockwise
}
