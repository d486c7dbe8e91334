/*
 * Extension helpers for Unity vectors, rects, colors and cameras. They cover copies with one
 * component replaced, strict all-component comparisons, and conversions between the XZ plane and
 * Vector2. They also cover screen-relative rect conversion, random points in a rect, clip plane
 * size and rotation by degrees. Results are returned as new values or out parameters instead of
 * changes to the caller's value.
 */
using UnityEngine;

public static class MyExtensionMethods
{
	public static Vector3 SetX(this Vector3 vec3, float x)
	{
		return new Vector3(x, vec3.y, vec3.z);
	}

    public static Vector3 SetY(this Vector3 vec3, float y)
    {
        return new Vector3(vec3.x, y, vec3.z);
    }

    public static Vector3 SetZ(this Vector3 vec3, float z)
	{
		return new Vector3(vec3.x, vec3.y, z);
	}

	public static bool LessThan(this Vector3 vec1, Vector3 vec2)
	{
		// All three components must be strictly smaller, so (1,1,1) against (2,2,1) is false
		// because z ties.
		return vec1.x < vec2.x && vec1.y < vec2.y && vec1.z < vec2.z;
	}

    public static bool LessThan(this Vector2 vec1, Vector2 vec2)
    {
        return vec1.x < vec2.x && vec1.y < vec2.y;
    }

    public static bool LessThanIgnoreZ(this Vector3 vec1, Vector3 vec2)
    {
        return vec1.x < vec2.x && vec1.y < vec2.y;
    }

	public static bool BiggerThan(this Vector3 vec1, Vector3 vec2)
	{
		return vec1.x > vec2.x && vec1.y > vec2.y && vec1.z > vec2.z;
	}

    public static bool BiggerThan(this Vector2 vec1, Vector2 vec2)
    {
        return vec1.x > vec2.x && vec1.y > vec2.y;
    }

    public static bool BiggerThanIgnoreZ(this Vector3 vec1, Vector3 vec2)
    {
        return vec1.x > vec2.x && vec1.y > vec2.y;
    }

	public static Vector2 ToVector2(this Vector3 vec3)
	{
		// Takes x and z and drops the height, so (3,7,5) becomes (3,5).
		return new Vector2(vec3.x, vec3.z);
	}
	public static Vector3 ToVector3(this Vector2 vec2)
	{
		// Puts the 2D y into z with height 0. This undoes ToVector2 except for the dropped height.
		return new Vector3(vec2.x, 0, vec2.y);
	}

	public static Vector3[] ToVector3(this Vector2[] vec2s)
	{
		Vector3[] vec3s = new Vector3[vec2s.Length];

		for(int i=0; i<vec2s.Length; i++)
		{
			vec3s[i] = vec2s[i].ToVector3();
		}

		return vec3s;
	}

	public static Rect ConvertRelativeToScreen(this Rect rect)
	{
		// Treats rect values as fractions of the screen. For example, x of 0.5 on an
		// 800-pixel-wide screen gives 400.
		return new Rect( rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height );
	}

	public static Rect ConvertScreenToRelative(this Rect rect)
	{
		return new Rect( rect.x / Screen.width, rect.y / Screen.height, rect.width / Screen.width, rect.height / Screen.height );
	}

	//alpha range in [0, 1]
	public static Color SetAlpha(this Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha);
	}

    public static Vector2 GetRandomPos(this Rect rect)
    {
        return new Vector2(Random.Range(rect.xMin, rect.xMax), Random.Range(rect.yMin, rect.yMax));
    }

	//get clip plane width and height according the the dist and camera
	//unity don't offer the api to do so, so we need to calculate it ourselves
	//clipPlaneHeight = Tan(fov/2*deg2rad) * zPosInCameraSpace * 2
	//clipPlaneWidth = clipPlaneHeight * aspect
	public static void CalculateClipPlaneSize(this Camera camera, float zPosInCameraSpace, 
        out float clipPlaneHeight, out float clipPlaneWidth)
	{
		// 0.017453293 is the degrees-to-radians factor and camera.fov is the vertical field of
		// view. A 60 degree fov at distance 10 gives a height of about 11.55.
		clipPlaneHeight = Mathf.Tan(0.017453293f * camera.fov / 2) * zPosInCameraSpace * 2;
		clipPlaneWidth = clipPlaneHeight * camera.aspect;
	}

    public static Vector2 Rotate(this Vector2 vec2, float angle)
    {
        angle *= Mathf.Deg2Rad;
        // Negating the angle makes positive angles turn clockwise, so (1,0) rotated by 90 gives
        // about (0,-1).
        float cosAngle = Mathf.Cos(-angle);
        float sinAngle = Mathf.Sin(-angle);

        return new Vector2(vec2.x * cosAngle - vec2.y * sinAngle, vec2.x * sinAngle + vec2.y * cosAngle);
    }

    public static Vector3 Rotate(this Vector3 vec3, float angle)
    {
        angle *= Mathf.Deg2Rad;
        float cosAngle = Mathf.Cos(-angle);
        float sinAngle = Mathf.Sin(-angle);

        // Rotates in the XZ plane and sets y to 0, whatever the input height.
        return new Vector3(vec3.x * cosAngle - vec3.z * sinAngle, 0, vec3.x * sinAngle + vec3.z * cosAngle);
    }
}
