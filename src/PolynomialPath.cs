/*
 * Lagrange-interpolated curve through points placed at evenly spaced parameters from 0 to 1,
 * walked over a fixed time from a start time. CurveFlyToTarget builds a three-point curve bent
 * sideways at its midpoint. AnimateAlongPath turns elapsed time into an eased parameter for Eval.
 */
using UnityEngine;
using System.Collections;
public class PolynomialPath  {
	
	ArrayList points;
	float startTime;
	float moveTime;
	public PolynomialPath (Vector3[] pointsIn, float moveTimeIn, float startTimeIn) {
		points = new ArrayList ();
		for (int i = 0; i < pointsIn.Length; i++) {
			Vector3 point = pointsIn[i];
			// Three points get the parameters 0, 0.5 and 1.
			Vector4 pointWithParam = new Vector4(point.x, point.y, point.z, ((float)i)/(pointsIn.Length-1f));
			
			points.Add(pointWithParam);
		}
		moveTime = moveTimeIn;
		startTime = startTimeIn;
	}
	public Vector3 GetEndPos () {
		return new Vector3 (((Vector4)points[points.Count - 1]).x, ((Vector4)points[points.Count - 1]).y, ((Vector4)points[points.Count - 1]).z);
	}
	/// <summary>
	/// Sums each point times its Lagrange weight: at 0.25 with parameters 0, 0.5 and 1, the weights
	/// are 0.375, 0.75 and -0.125, which total 1.
	/// </summary>
	public Vector3 Eval(float time) {
		Vector3 retVal = Vector3.zero;
		for (int i = 0; i < points.Count; i++) {
			float numerator = 1;
			float denom = 1;
			for (int j = 0; j < points.Count; j++) {
				if (i != j) {
					numerator *= (time - ((Vector4)points[j]).w);
					denom *= (((Vector4)points[i]).w - ((Vector4)points[j]).w);
				}
			}
			retVal = retVal + new Vector3 (((Vector4)points[i]).x, ((Vector4)points[i]).y, ((Vector4)points[i]).z) * (numerator / denom);
		}
		return retVal;
	}
	public static PolynomialPath CurveFlyToTarget (Vector3 targetIn, Vector3 startPosIn, float MoveSpeedIn, float startTimeIn, bool onlyDeflectDown = false) {
		Vector3 toTarget = targetIn - startPosIn;
		// The bend reaches up to a fifth of the distance to either side.
		float deflectionDistance = Random.Range (-toTarget.magnitude / 5, toTarget.magnitude / 5);
		// The perpendicular below points up for a target to the right and down for one to the left,
		// so the sign follows the target's side to keep the bend downward.
		if (onlyDeflectDown) {
			deflectionDistance = Random.Range (-toTarget.magnitude / 5, -toTarget.magnitude /10) * Mathf.Sign (toTarget.x);
		}
		// Rotating the direction 90 degrees about z gives the sideways offset, and the curve
		// passes exactly through this point at parameter 0.5.
		Vector3 pointOfInterest = startPosIn + toTarget * 1f/2f + Quaternion.Euler(new Vector3(0, 0, 90)) * toTarget.normalized * deflectionDistance;
		
		Vector3[] points = new Vector3 [3];
		points [0] = startPosIn;
		points [1] = pointOfInterest;
		points [2] = targetIn;
		// Move time is distance over speed, so 10 units at speed 20 take 0.5 s.
		return new PolynomialPath(points, toTarget.magnitude / MoveSpeedIn, startTimeIn);
	}
	
	//Returns when it's completed
	public Vector3 AnimateAlongPath(out bool isDoneAnimating) {
		isDoneAnimating = false;
		float currentTime = Time.time - startTime;
		// Before the start time it returns Vector3.zero and does not report done.
		if (currentTime >= 0f) {
			if (currentTime < moveTime) {
				float percentAlong = currentTime / moveTime;
				// Squaring eases in: halfway through the time the parameter is only 0.25.
				percentAlong = Mathf.Pow(percentAlong, 2);
				return Eval(percentAlong);
			} else {
				isDoneAnimating = true;
				return Eval(1f);
			}
		}
		return Vector3.zero;
	}
}
