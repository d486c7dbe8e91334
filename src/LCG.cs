/// <summary>
/// Seeded linear congruential generator (48-bit state, the constants of java.util.Random), so a
/// world's seed always gives the same numbers. Shared by the terrain threads, hence the lock.
/// </summary>
public static class LCG
{
	private const long MULTIPLIER = 0x5DEECE66DL;

	private const long MASK = (1L << 48) - 1;

	private static long state;

	private static readonly object sync = new object();

	public static void SetSeed(int seed)
	{
		lock (sync)
		{
			state = (seed ^ MULTIPLIER) & MASK;
		}
	}

	/// <summary>
	/// The next number from 0 to int.MaxValue.
	/// </summary>
	public static int Next()
	{
		lock (sync)
		{
			state = (state * MULTIPLIER + 0xBL) & MASK;
			return (int)(state >> 17);
		}
	}

	/// <summary>
	/// From min (included) to max (excluded).
	/// </summary>
	public static int Range(int min, int max)
	{
		return max <= min ? min : min + Next() % (max - min);
	}

	/// <summary>
	/// From 0 (included) to 1 (excluded).
	/// </summary>
	public static float NextFloat()
	{
		return (Next() >> 7) / (float)(1 << 24);
	}
}
