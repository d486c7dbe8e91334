/*
 * Static helpers for Unity code that hold no instance state. The only shared data is a read-only
 * table that GetHalfSinValue reads from. Vector2 values are carried onto the XZ plane with y set
 * to zero. The Vector3 direction tests work on x and z, and IsPosInRectangle builds on the side
 * test. The random helpers all draw from UnityEngine.Random. The probability helpers share one
 * format, a float array of per-index weights: they blend lists, check them, normalize them and
 * then pick an index with 1% resolution. GetHitPos computes an intercept point from a quadratic in
 * the distance the target travels.
 */
using UnityEngine;

public class MathHelper {
    [System.Obsolete("Use Vector3.SetX() instead")]
    public static Vector3 SetX(Vector3 vec3, float x) {
        return new Vector3(x, vec3.y, vec3.z);
    }

    [System.Obsolete("Use Vector3.SetY() instead")]
    public static Vector3 SetY(Vector3 vec3, float y) {
        return new Vector3(vec3.x, y, vec3.z);
    }

    [System.Obsolete("Use Vector3.SetZ() instead")]
    public static Vector3 SetZ(Vector3 vec3, float z) {
        return new Vector3(vec3.x, vec3.y, z);
    }

    [System.Obsolete("Use Vector3.ToVector2() instead")]
    public static Vector2 Vector3To2(Vector3 vec3) {
        // The vector's y is dropped and z becomes the 2D y, so (1, 5, 3) gives (1, 3).
        return new Vector2(vec3.x, vec3.z);
    }

    [System.Obsolete("Use Vector2.ToVector3() instead")]
    public static Vector3 Vector2To3(Vector2 vec2) {
        // The reverse mapping puts the 2D y into z and zero into y, so (1, 3) gives (1, 0, 3).
        return new Vector3(vec2.x, 0, vec2.y);
    }

    [System.Obsolete("Use Vector2[].ToVector3() instead")]
    public static Vector3[] Vector2ArrayTo3(Vector2[] vec2s) {
        Vector3[] vec3s = new Vector3[vec2s.Length];
        for (int i = 0; i < vec2s.Length; i++) {
            vec3s[i] = vec2s[i].ToVector3();
        }
        return vec3s;
    }

    public static float GetSqrDistance(Vector3 vec1, Vector3 vec2) {
        Vector3 delta = vec1 - vec2;
        // Returns the squared length of the offset without taking a root, so results can be
        // compared against squared thresholds.
        return delta.sqrMagnitude;
    }

    public static bool Approximately(Vector3 vec1, Vector3 vec2) {
        // Each axis is checked on its own with Mathf.Approximately, and all three must match.
        return Mathf.Approximately(vec1.x, vec2.x) && Mathf.Approximately(vec1.y, vec2.y) && Mathf.Approximately(vec1.z, vec2.z);
    }

    [System.Obsolete("Use Vector2.Rotate() instead")]
    public static Vector2 RotateDirection(Vector2 direction, float angle) {
        // The angle is taken in degrees and negated, so a positive angle turns clockwise: (1, 0)
        // turned by 90 gives (0, -1).
        angle = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(-angle);
        float sin = Mathf.Sin(-angle);
        return new Vector2(direction.x * cos - direction.y * sin,
                           direction.x * sin + direction.y * cos);
    }

    [System.Obsolete("Use Vector3.Rotate() instead")]
    public static Vector3 RotateDirection(Vector3 direction, float angle) {
        angle = angle * Mathf.Deg2Rad;
        float cos = Mathf.Cos(-angle);
        float sin = Mathf.Sin(-angle);
        // Only x and z turn, and y is forced to 0, so (1, 7, 0) turned by 90 gives (0, 0, -1).
        return new Vector3(direction.x * cos - direction.z * sin, 0,
                           direction.x * sin + direction.z * cos);
    }

    public static Vector3 FloorVector3(Vector3 vec) {
        // Each component rounds toward negative infinity, so (-0.5, 1.7, 2) becomes (-1, 1, 2).
        return new Vector3(Mathf.Floor(vec.x), Mathf.Floor(vec.y), Mathf.Floor(vec.z));
    }

    public static bool IsDirectionAtDirecitonRight(Vector2 me, Vector2 other) {
        // (y, -x) is me turned a quarter turn clockwise, so a positive dot means other leans that
        // way: me (0, 1) gives temp (1, 0), and other (1, 1) gives dot 1, so the result is true. A
        // perpendicular other, which gives dot 0, counts as false.
        Vector2 temp = new Vector2(me.y, -me.x);
        float dot = Vector2.Dot(temp, other);
        return dot > 0;
    }

    public static bool IsDirectionAtDirecitonRight(Vector3 me, Vector3 other) {
        // temp is built from me.z and -me.x, so me's y component has no effect.
        Vector2 temp = new Vector2(me.z, -me.x);
        float dot = Vector2.Dot(temp, other.ToVector2());
        return dot > 0;
    }

    [System.Obsolete("Use Rect.ConvertRelativeToScreen() instead")]
    public static Rect ConvertRectRelativeToScreen(Rect rect) {
        return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
    }

    [System.Obsolete("Use Rect.ConvertScreenToRelative() instead")]
    public static Rect ConvertRectScreenToRelative(Rect rect) {
        return new Rect(rect.x / Screen.width, rect.y / Screen.height, rect.width / Screen.width, rect.height / Screen.height);
    }

    [System.Obsolete("Use Rect.Contains() instead")]
    public static bool IsInRect(Rect rect, Vector2 pos) {
        // All four edges are inclusive, so a point lying exactly on xMax or yMax counts as inside.
        if (pos.x >= rect.xMin && pos.x <= rect.xMax && pos.y >= rect.yMin && pos.y <= rect.yMax) {
            return true;
        } else {
            return false;
        }
    }

    public static bool IsTransfromAtTransformFront(Transform me, Transform other) {
        Vector3 temp = other.position - me.position;
        // A positive projection on me.forward means other is in the half-space ahead, and two
        // identical positions give false.
        float dot = Vector3.Dot(temp, me.forward);
        return dot > 0;
    }

    /// <summary>
    /// 随机无重复序列，范围为 0 到 n-1 。
    /// 修改result。
    /// </summary>
    public static void GetRandomNoRepeatNums(int[] result) {
        if (result == null) {
            return;
        }
        int n = result.Length;
        if (n <= 0) {
            return;
        }
        // Fills in 0..n-1 and then shuffles in place by Fisher-Yates. Each step swaps slot i with
        // a random slot in 0..i, so every ordering is equally likely.
        for (int i = 0; i < n; ++i) {
            result[i] = i;
        }
        for (int i = n - 1; i > 0; --i) {
            // The integer Random.Range excludes its upper bound, so i + 1 lets j equal i and
            // leaves that element where it is.
            int j = Random.Range(0, i + 1);
            if (j != i) {
                int temp = result[i];
                result[i] = result[j];
                result[j] = temp;
            }
        }
    }

    /// <summary>
    /// 随机无重复序列，范围为 0 到 n-1 。
    /// 返回空表示参数错误。
    /// </summary>
    public static int[] GetRandomNoRepeatNums(int n) {
        // Same shuffle as the overload above, but it allocates the array itself and uses null to
        // signal a count of zero or less. For n = 1 the loop never runs and the result is {0}.
        if (n <= 0) {
            return null;
        }
        int[] result = new int[n];
        for (int i = 0; i < n; ++i) {
            result[i] = i;
        }
        for (int i = n - 1; i > 0; --i) {
            int j = Random.Range(0, i + 1);
            if (j != i) {
                int temp = result[i];
                result[i] = result[j];
                result[j] = temp;
            }
        }
        return result;
    }

    public static bool IsProbabilityTrue(float p) {
        int rangeCount = 100;
        float rangeWin = p * rangeCount;
        // The integer draw is 0..99, so p = 0.3 gives rangeWin 30 and a 30% chance. With p ≥ 1
        // this is always true, and with p ≤ 0 it is never true.
        return Random.Range(0, rangeCount) < rangeWin;
    }

    public static float[] LerpProbabilityList(float[] p1, float[] p2, float t) {
        // The length comes from p1, so p2 must be at least as long. Mathf.Lerp clamps t to [0, 1],
        // so blending two lists that each sum to 1 gives a list that also sums to 1.
        float[] p = new float[p1.Length];
        for (int i = 0; i < p1.Length; ++i) {
            p[i] = Mathf.Lerp(p1[i], p2[i], t);
        }
        return p;
    }

    public static bool IsProbabilityListAvaliable(float[] p) {
        if (p == null) {
            return false;
        }
        float sum = 0;
        for (int i = 0; i < p.Length; ++i) {
            sum += p[i];
        }
        // A list summing below 0.1 is rejected, so a list that passes gives NormalizeProbability a
        // divisor of at least 0.1.
        if (sum < 0.1f) {
            return false;
        }
        return true;
    }

    public static void NormalizeProbability(float[] p) {
        float sum = 0;
        for (int i = 0; i < p.Length; ++i) {
            sum += p[i];
        }
        for (int i = 0; i < p.Length; ++i) {
            // After this, the entries sum to 1, as GetRandomByProbability expects.
            p[i] /= sum;
        }
    }

    public static int GetRandomByProbability(float[] p) {
        int rangeCount = 100;
        int rangeWin = Random.Range(0, rangeCount);
        int rangeSum = 0;
        // Walks the rounded running totals against a draw of 0..99, so the last entry is never
        // read and takes whatever is left over. For {0.2, 0.5, 0.3} the totals are 20 and 70:
        // draws 0–19 give 0, 20–69 give 1, and 70–99 give 2.
        for (int i = 0; i < p.Length - 1; ++i) {
            rangeSum += Mathf.RoundToInt(p[i] * rangeCount);
            if (rangeWin < rangeSum) {
                return i;
            }
        }
        return p.Length - 1;
    }

    public static int GetRandomIndexByTrue(bool[] l) {
        int trueCount = 0;
        for (int i = 0; i < l.Length; ++i) {
            if (l[i]) {
                ++trueCount;
            }
        }
        // n chooses which true entry to return, counted in order, so each true entry is equally
        // likely. With no true entries, the second loop never returns and the method gives -1.
        int n = Random.Range(0, trueCount);
        int nowCount = 0;
        for (int i = 0; i < l.Length; ++i) {
            if (l[i]) {
                if (nowCount == n) {
                    return i;
                } else {
                    ++nowCount;
                }
            }
        }
        return -1;
    }

    [System.Obsolete("Use Color.SetAlpha() instead")]
    public static Color SetAlpha(Color color, float alpha) {
        return new Color(color.r, color.g, color.b, alpha);
    }

    //用TTD中的方法，判断点是否在矩形中
    public static bool IsPosInRectangle(Vector3 pos, Vector3[] vecs) {
        // Each edge runs from vecs[i] to the next vertex, and the last one wraps back to vecs[0].
        // pos must lie strictly on the right of every edge, so this works for any convex polygon
        // whose winding keeps the interior on the right. A point exactly on an edge gives false,
        // and an empty array gives true.
        for (int i = 0; i < vecs.Length; i++) {
            if (i == vecs.Length - 1) {
                if (!IsDirectionAtDirecitonRight(vecs[0] - vecs[i], pos - vecs[i])) {
                    return false;
                }
            } else if (!IsDirectionAtDirecitonRight(vecs[i + 1] - vecs[i], pos - vecs[i])) {
                return false;
            }
        }
        return true;
    }

    //搬运自flash，得到子弹击中目标位置，目前靠谱
    //mePos:子弹当前位置
    //targetPos:目标当前位置
    //speed_me:子弹速度
    //velocity_target:目标速度   
    public static Vector3 GetHitPos(Vector3 mePos, Vector3 targetPos, float speed_me, Vector3 velocity_target) {
        Vector3 hitPos = targetPos;
        float speed_target = velocity_target.magnitude;
        // A bullet speed below 0.1 or a target speed below 0.01 returns the target's current
        // position.
        if (Mathf.Abs(speed_me) < 0.1f) {
            return hitPos;
        }
        if (Mathf.Abs(speed_target) < 0.01f) {
            return targetPos;
        }
        Vector3 dir_me2target = mePos - targetPos;   //目标指向子弹的方向
        Vector3 dir_target_norm = velocity_target.normalized;   //目标速度方向
        // θ is the angle between the target-to-bullet offset and the target's heading, the angle
        // of the triangle at the target.
        float angle = Vector3.Angle(dir_me2target, dir_target_norm);  //目标与子弹的夹角
        float distance_me2target = dir_me2target.magnitude;
        if (Mathf.Abs(speed_target - speed_me) < 0.01f) {
            // Equal speeds make the quadratic degenerate (a = 0), so the linear form d / (2·cos θ)
            // is used; θ near 90° makes the cosine near zero and the distance huge, and above 90°
            // the target moves away and cannot be caught, so hitPos stays its current position.
            float beishu = distance_me2target / (2 * Mathf.Cos(angle * Mathf.Deg2Rad));
            if (beishu >= 0) {
                hitPos = targetPos + dir_target_norm * beishu;
            }
        } else {
            // If the target moves a distance x, the bullet covers k·x with k = speed_me /
            // speed_target. The law of cosines gives (k·x)² = d² + x² − 2·d·x·cosθ, which
            // rearranges to (1 − k²)x² − 2d·cosθ·x + d² = 0.
            float a = 1 - Mathf.Pow(speed_me / speed_target, 2);
            float b = -(2 * distance_me2target * Mathf.Cos(angle * Mathf.Deg2Rad));
            float c = distance_me2target * distance_me2target;
            float derta = b * b - 4 * a * c;
            if (derta >= 0) {
                float sqrtdelta = Mathf.Sqrt(derta);
                float x1 = (-b + sqrtdelta) / (2 * a);
                float x2 = (-b - sqrtdelta) / (2 * a);
                float beishu = 1;
                // The smallest non-negative root is the earliest meeting. For d = 10, θ = 0 and k
                // = 3: a = −8, b = −20, c = 100, the discriminant is 3600, and the roots are −5
                // and 2.5. Picking 2.5 means the target moves 2.5 while the bullet covers 7.5.
                if (x1 >= 0 && x2 >= 0) {
                    if (x1 <= x2) {
                        beishu = x1;
                    } else {
                        beishu = x2;
                    }
                } else if (x1 >= 0) {
                    beishu = x1;
                } else if (x2 >= 0) {
                    beishu = x2;
                }
                // beishu is a distance, so it scales the unit heading directly.
                hitPos = targetPos + dir_target_norm * beishu;
            } else {
                // With a negative discriminant no meeting exists, and hitPos is returned unchanged
                // as the target's current position.
                Debug.LogError("can't hit");
            }
        }
        return hitPos;
    }

    private const int halfSinDataCount = 61;
    /// <summary>
    /// A lookup table of 61 samples that GetHalfSinValue indexes.
    /// </summary>
    private static float[] halfSinData = new float[]{
    0f,0.03440741f,0.07081482f,0.109f,
    0.1487408f,0.1898148f,0.232f,0.2750741f,
    0.3188148f,0.363f,0.4074074f,0.4518148f,
    0.496f,0.5397407f,0.5828148f,0.625f,
    0.6660741f,0.7058148f,0.744f,0.7804074f,
    0.8148148f,0.847f,0.8767408f,0.9038148f,
    0.928f,0.9490741f,0.9668148f,0.981f,
    0.9914074f,0.9978148f,1f,0.9978148f,
    0.9914074f,0.981f,0.9668148f,0.9490741f,
    0.928f,0.9038148f,0.8767408f,0.8470001f,
    0.8148147f,0.7804074f,0.744f,0.7058149f,
    0.666074f,0.625f,0.5828149f,0.5397407f,
    0.496f,0.4518148f,0.4074075f,0.3629999f,
    0.3188148f,0.2750741f,0.2320001f,0.1898148f,
    0.1487407f,0.109f,0.07081488f,0.03440737f,0f
};
    public static float GetHalfSinValue(float time) {
        // Scaling by 60 maps time onto the table's 0..60 index range, and truncation picks the
        // lower sample. For example, time 0.5 gives index 30.
        time *= 60;
        int i = (int)time;
        // Anything past 59.5 snaps to the final entry, so larger times do not read past the table.
        if (time > 59.5f) {
            i = 60;
        }
        return halfSinData[i];
    }

    public static float GetFixedAngle(float angle) {
        // Only one 360 is subtracted, so 270 becomes -90 while 180 and anything below it stay
        // unchanged.
        if (angle > 180) {
            angle -= 360;
        }
        return angle;
    }

    public static LayerMask nothingLayer {
        // 0 has no layer bits set, and -1 below has all 32 bits set.
        get { return ((LayerMask)0); }
    }

    public static LayerMask everythingLayer {
        get { return ((LayerMask)(-1)); }
    }

    public static LayerMask GetLayerMaskByLayerCount(int layerCount) {
        // The result is a single-bit mask for the given layer index: for example, 8 gives 2⁸ =
        // 256.
        layerCount = Mathf.Clamp(layerCount, 0, 31);
        return (LayerMask)Mathf.RoundToInt(Mathf.Pow(2, layerCount));
    }

    [System.Obsolete("Use Rect.GetRandomPos() instead")]
    public static Vector2 GetRandomPosInRect(Rect rect) {
        float f = Random.Range(0.0f, 1.0f);
        float g = Random.Range(0.0f, 1.0f);
        // f and g pick blend weights between each minimum edge and its maximum edge, so the point
        // can land anywhere in the rect, edges included.
        return new Vector2(rect.x * f + rect.xMax * (1 - f), rect.y * g + rect.yMax * (1 - g));
    }

    [System.Obsolete("Use Camera.CalculateClipPlaneSize() instead")]
    public static void CalculateClipPlaneSize(Camera camera, float zPosInCameraSpace, out float clipPlaneHeight, out float clipPlaneWidth) {
        // The height is 2·tan(fov/2)·z using the vertical field of view. For fov 60 and z 10 this
        // gives about 11.55, and the width scales that by the aspect ratio.
        clipPlaneHeight = Mathf.Tan(camera.fov * Mathf.Deg2Rad / 2) * zPosInCameraSpace * 2;
        clipPlaneWidth = clipPlaneHeight * camera.aspect;
    }

    /// <summary>
    /// 强行从二维数组里取一行
    /// </summary>
    public static T[] Get2DArrayLine<T>(T[,] twoDArray, int lineNum) {
        // A missing array or an out-of-range row gives null. Otherwise the row is copied into a
        // new array.
        if (twoDArray == null || lineNum < 0 || lineNum >= twoDArray.GetLength(0)) {
            return null;
        }
        T[] result = new T[twoDArray.GetLength(1)];
        for (int i = 0; i < result.Length; ++i) {
            result[i] = twoDArray[lineNum, i];
        }
        return result;
    }

    /// <summary>
    /// 将范围和缩放倍数
    /// </summary>
    /// <param name="range">原始范围</param>
    /// <param name="scale">例如数字2，表示扩大2倍</param>
    public static Vector2 ScaleRange(Vector2 range, float scale) {
        float middle = (range.x + range.y) * 0.5f;
        // Abs makes the result come out ascending even for reversed input: (2, 6) or (6, 2) scaled
        // by 2 both give (0, 8).
        float delta = Mathf.Abs(range.y - middle);
        return new Vector2(middle - scale * delta, middle + scale * delta);
    }

    /// <summary>
    /// Used to reduce the impact of floating point errors.
    /// </summary>
    public const float minFloat = 0.000001f;

    public static bool IsFloatZero(float a) {
        // This is an absolute tolerance with a strict comparison, so a value of exactly minFloat
        // is not treated as zero.
        return Mathf.Abs(a) < minFloat;
    }

    public static bool IsFloatEqual(float a, float b) {
        return Mathf.Abs(a - b) < minFloat;
    }

    public static bool IsVector2Equal(Vector2 v1, Vector2 v2) {
        return Mathf.Abs(v1.x - v2.x) < minFloat && Mathf.Abs(v1.y - v2.y) < minFloat;
    }

    public static bool IsVector3Equal(Vector3 v1, Vector3 v2) {
        return Mathf.Abs(v1.x - v2.x) < minFloat && Mathf.Abs(v1.y - v2.y) < minFloat && Mathf.Abs(v1.z - v2.z) < minFloat;
    }

    public static Rect RectRelative2Real(Rect r) {
        // Fractions of the screen become pixels: x 0.5 on a screen 1920 wide gives 960.
        return new Rect(r.x * Screen.width, r.y * Screen.height, r.width * Screen.width, r.height * Screen.height);
    }

    #region FromMC

    public static int FastFloor(float x) {
        // The cast truncates toward zero, so negative non-integers need one subtracted: -1.5 casts
        // to -1, which is above -1.5, so the result is -2.
        int i = (int)x;
        return x >= i ? i : i - 1;
    }

    public static void Swap(ref float a, ref float b) {
        var t = a;
        a = b;
        b = t;
    }

    public static int Floor_double(double x) {
        int i = (int)x;
        // This uses the same truncate-then-correct step on a double: -2.3 gives -3, while 2.3
        // gives 2.
        return x < i ? i - 1 : i;
    }

    public static long Floor_double_long(double x) {
        long j = (long)x;
        // This is the same correction in 64-bit, which keeps values beyond the int range.
        return x < j ? j - 1L : j;
    }
    public static float Sqrt_float(float x) {
        return Mathf.Sqrt(x);
    }

    public static float Sin(float x) {
        // Computes in double precision on radians and then narrows to float.
        return (float)System.Math.Sin(x);
    }

    public static float Cos(float x) {
        return (float)System.Math.Cos(x);
    }

    #endregion
}
