/*
 * Static camera helpers that wrap and clamp angles and compute the main camera's near clip plane
 * corners around a given position.
 */
using UnityEngine;
using EVP;

public static class Helper {
	
	public static float ClamAngle(float angle, float min, float max)
	{
		// Wraps the angle into the range -360 to 360 in steps of 360 before clamping, e.g. 725
		// becomes 365 and then 5.
		do
		{
			if (angle < -360)
			{
				angle += 360;
			}
			if (angle > 360)
			{
				angle -= 360;
			}
		} while (angle < -360 || angle > 360);

	
		return Mathf.Clamp(angle, min, max);
	}

	public struct ClipPlanePoints  
	{
		public Vector3 UpperLeft;
		public Vector3 UpperRight;
		public Vector3 LowerLeft;
		public Vector3 LowerRight;
	}
	
	public static ClipPlanePoints ClipPlaneAtNear(Vector3 pos)
	{
		var clipPlanePoints = new ClipPlanePoints();
		
		// With no main camera, every corner stays at the default zero vector.
		if (Camera.main == null) 
			return clipPlanePoints; 
		
		var transform = Camera.main.transform;
		var halfFOV = (Camera.main.fieldOfView / 2) * Mathf.Deg2Rad;
		var aspect = Camera.main.aspect;
		var distance = Camera.main.nearClipPlane;
		// Half-height of the near plane from the half vertical field of view, e.g. 60 degrees at
		// distance 0.3 gives 0.3 * tan(30°) ≈ 0.173, and width is that times aspect.
		var height = distance * Mathf.Tan(halfFOV);
		var width = height * aspect;
		
		//bottom right
		clipPlanePoints.LowerRight = pos + transform.right * (width);
		clipPlanePoints.LowerRight -= transform.up * height;
		clipPlanePoints.LowerRight += transform.forward * distance;
		
		//bottom left
		clipPlanePoints.LowerLeft = pos - transform.right * (width);
		clipPlanePoints.LowerLeft -= transform.up * height;
		clipPlanePoints.LowerLeft += transform.forward * distance;
		
		//top right
		clipPlanePoints.UpperRight = pos + transform.right * (width);
		clipPlanePoints.UpperRight += transform.up * height;
		clipPlanePoints.UpperRight += transform.forward * distance;
		
		//top left
		clipPlanePoints.UpperLeft = pos - transform.right * (width);
		clipPlanePoints.UpperLeft += transform.up * height;
		clipPlanePoints.UpperLeft += transform.forward * distance;
		
		return clipPlanePoints;
	}
}
