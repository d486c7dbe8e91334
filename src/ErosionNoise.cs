using System.Collections.Generic;
using UnityEngine;

public class ErosionNoise
{
	/// <summary>
	/// Builds a 16x16 mask for a chunk on the border of the -3..2 chunk square, where 1 keeps
	/// terrain and -1 erodes it. noiseArray needs at least 256 entries, indexed x + z * 16.
	/// </summary>
	public void Erosion(int chunkX, int chunkZ, float[] noiseArray)
	{
		int[] array = new int[17];
		Stack<int> stack = new Stack<int>();
		int num = chunkX;
		int num2 = chunkZ;
		int dir = 0;
		// Edges choose an odd dir and the neighbour along the border. The corner checks below then
		// override these with an even dir.
		if (chunkX == -3)
		{
			dir = 7;
			num2 = chunkZ - 1;
		}
		else if (chunkX == 2)
		{
			dir = 3;
			num2 = chunkZ + 1;
		}
		if (chunkZ == -3)
		{
			dir = 5;
			num = chunkX + 1;
		}
		else if (chunkZ == 2)
		{
			dir = 1;
			num = chunkX - 1;
		}
		if (chunkX == -3 && chunkZ == -3)
		{
			dir = 6;
			num2 = -3;
		}
		else if (chunkX == -3 && chunkZ == 2)
		{
			dir = 0;
			num = -3;
		}
		else if (chunkX == 2 && chunkZ == -3)
		{
			dir = 4;
			num = 2;
		}
		else if (chunkX == 2 && chunkZ == 2)
		{
			dir = 2;
			num2 = 2;
		}
		// central is seeded from the neighbour's coordinates, so its first draw equals that
		// neighbour's own array[16]. This makes adjacent profiles meet at the same height.
		System.Random central = new System.Random(num ^ num2 ^ MonoInstance<World>.instance.bossStageSeed);
		System.Random self = new System.Random(chunkX ^ chunkZ ^ MonoInstance<World>.instance.bossStageSeed);
		array[0] = central.Next(16);
		array[16] = self.Next(16);
		int num3 = 0;
		int num4 = 16;
		// On corners, the first array[0] entries (or 15 - array[0]) are pinned to 0 or 15 so the
		// profile bends round the corner. Subdivision then starts at num3.
		if (dir == 0)
		{
			num3 = array[0];
			for (int i = 0; i <= num3; i++)
			{
				array[i] = 0;
			}
		}
		else if (dir == 2)
		{
			num3 = 15 - array[0];
			for (int j = 0; j <= num3; j++)
			{
				array[j] = 0;
			}
		}
		else if (dir == 4)
		{
			num3 = 15 - array[0];
			for (int k = 0; k <= num3; k++)
			{
				array[k] = 15;
			}
		}
		else if (dir == 6)
		{
			num3 = array[0];
			for (int l = 0; l <= num3; l++)
			{
				array[l] = 15;
			}
		}
		// Midpoint subdivision from num3 to 16, with a stack holding pending right ends. Each
		// midpoint is drawn between its endpoints' values inclusive, so every value stays within
		// 0..15. For example, endpoints 4 and 10 give a value in 4..10.
		while (num3 != num4 || stack.Count > 1)
		{
			if (num3 == num4)
			{
				num3 = stack.Pop();
				num4 = stack.Pop();
			}
			stack.Push(num4);
			int num5 = (num3 + num4) / 2;
			if (num5 != num3)
			{
				int min = Mathf.Min(array[num3], array[num4]);
				int max = Mathf.Max(array[num3], array[num4]);
				array[num5] = self.Next(min, max + 1);
			}
			num4 = num5;
		}
		for (int m = 0; m < 16; m++)
		{
			for (int n = 0; n < 16; n++)
			{
				int num6 = m + n * 16;
				// dir / 2 picks one of four orientations. Edge dir 2k+1 shares its orientation
				// with corner dir 2k.
				if (dir / 2 == 0)
				{
					if (n >= array[m])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
				else if (dir / 2 == 1)
				{
					if (m >= array[15 - n])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
				else if (dir / 2 == 2)
				{
					if (n <= array[15 - m])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
				else if (dir / 2 == 3)
				{
					if (m <= array[n])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same as Erosion for the 2..5 chunk square. It also seeds from bossStageSeed.
	/// </summary>
	public void ErosionForTutorial(int chunkX, int chunkZ, float[] noiseArray)
	{
		int[] array = new int[17];
		Stack<int> stack = new Stack<int>();
		int num = chunkX;
		int num2 = chunkZ;
		int dir = 0;
		if (chunkX == 2)
		{
			dir = 7;
			num2 = chunkZ - 1;
		}
		else if (chunkX == 5)
		{
			dir = 3;
			num2 = chunkZ + 1;
		}
		if (chunkZ == 2)
		{
			dir = 5;
			num = chunkX + 1;
		}
		else if (chunkZ == 5)
		{
			dir = 1;
			num = chunkX - 1;
		}
		if (chunkX == 2 && chunkZ == 2)
		{
			dir = 6;
			num2 = 2;
		}
		else if (chunkX == 2 && chunkZ == 5)
		{
			dir = 0;
			num = 2;
		}
		else if (chunkX == 5 && chunkZ == 2)
		{
			dir = 4;
			num = 5;
		}
		else if (chunkX == 5 && chunkZ == 5)
		{
			dir = 2;
			num2 = 5;
		}
		System.Random central = new System.Random(num ^ num2 ^ MonoInstance<World>.instance.bossStageSeed);
		System.Random self = new System.Random(chunkX ^ chunkZ ^ MonoInstance<World>.instance.bossStageSeed);
		array[0] = central.Next(16);
		array[16] = self.Next(16);
		int num3 = 0;
		int num4 = 16;
		if (dir == 0)
		{
			num3 = array[0];
			for (int i = 0; i <= num3; i++)
			{
				array[i] = 0;
			}
		}
		else if (dir == 2)
		{
			num3 = 15 - array[0];
			for (int j = 0; j <= num3; j++)
			{
				array[j] = 0;
			}
		}
		else if (dir == 4)
		{
			num3 = 15 - array[0];
			for (int k = 0; k <= num3; k++)
			{
				array[k] = 15;
			}
		}
		else if (dir == 6)
		{
			num3 = array[0];
			for (int l = 0; l <= num3; l++)
			{
				array[l] = 15;
			}
		}
		while (num3 != num4 || stack.Count > 1)
		{
			if (num3 == num4)
			{
				num3 = stack.Pop();
				num4 = stack.Pop();
			}
			stack.Push(num4);
			int num5 = (num3 + num4) / 2;
			if (num5 != num3)
			{
				int min = Mathf.Min(array[num3], array[num4]);
				int max = Mathf.Max(array[num3], array[num4]);
				array[num5] = self.Next(min, max + 1);
			}
			num4 = num5;
		}
		for (int m = 0; m < 16; m++)
		{
			for (int n = 0; n < 16; n++)
			{
				int num6 = m + n * 16;
				if (dir / 2 == 0)
				{
					if (n >= array[m])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
				else if (dir / 2 == 1)
				{
					if (m >= array[15 - n])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
				else if (dir / 2 == 2)
				{
					if (n <= array[15 - m])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
				else if (dir / 2 == 3)
				{
					if (m <= array[n])
					{
						noiseArray[num6] = -1f;
					}
					else
					{
						noiseArray[num6] = 1f;
					}
				}
			}
		}
	}
}
