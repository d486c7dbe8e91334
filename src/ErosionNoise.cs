/*
 * Builds a two-valued mask for chunks on the border ring of a square chunk area, writing -1 or 1
 * into each cell of noiseArray depending on which side of a jagged line it falls. Chunk
 * coordinates pick one of eight directions (odd for edges, even for corners) and a neighbour. A
 * 17-entry profile is then built by seeded midpoint subdivision and swept across the chunk in that
 * direction's orientation.
 */
using System.Collections.Generic;
using UnityEngine;

public class ErosionNoise
{
	public void Erosion(int chunkX, int chunkZ, float[] noiseArray)
	{
		int[] profile = new int[17];
		Stack<int> stack = new Stack<int>();
		int neighbourX = chunkX;
		int neighbourZ = chunkZ;
		int dir = 0;
		// Edge checks run first and the corner block below overrides them, so a corner chunk ends
		// with its corner dir. A chunk on no border keeps dir 0 with itself as neighbour.
		if (chunkX == -3)
		{
			dir = 7;
			neighbourZ = chunkZ - 1;
		}
		else if (chunkX == 2)
		{
			dir = 3;
			neighbourZ = chunkZ + 1;
		}
		if (chunkZ == -3)
		{
			dir = 5;
			neighbourX = chunkX + 1;
		}
		else if (chunkZ == 2)
		{
			dir = 1;
			neighbourX = chunkX - 1;
		}
		// Corner branches reset one coordinate so the neighbour is one step along a single axis:
		// (-3,-3) ends with (-2,-3), and (-3,2) ends with (-3,1).
		if (chunkX == -3 && chunkZ == -3)
		{
			dir = 6;
			neighbourZ = -3;
		}
		else if (chunkX == -3 && chunkZ == 2)
		{
			dir = 0;
			neighbourX = -3;
		}
		else if (chunkX == 2 && chunkZ == -3)
		{
			dir = 4;
			neighbourX = 2;
		}
		else if (chunkX == 2 && chunkZ == 2)
		{
			dir = 2;
			neighbourZ = 2;
		}
		// central is seeded from the neighbour's coordinates, so its first draw equals that
		// neighbour's own profile[16]. This makes adjacent profiles meet at the same height.
		System.Random central = new System.Random(neighbourX ^ neighbourZ ^ MonoInstance<World>.instance.bossStageSeed);
		System.Random self = new System.Random(chunkX ^ chunkZ ^ MonoInstance<World>.instance.bossStageSeed);
		profile[0] = central.Next(16);
		// Draws on self come in a fixed order, with profile[16] first and then the midpoints in
		// loop order, so a chunk's profile repeats for the same seed.
		profile[16] = self.Next(16);
		int left = 0;
		int right = 16;
		// On corners, the first profile[0] entries (or 15 - profile[0]) are pinned to 0 or 15 so the
		// profile bends round the corner. Subdivision then starts at left.
		if (dir == 0)
		{
			left = profile[0];
			for (int i = 0; i <= left; i++)
			{
				profile[i] = 0;
			}
		}
		else if (dir == 2)
		{
			left = 15 - profile[0];
			for (int j = 0; j <= left; j++)
			{
				profile[j] = 0;
			}
		}
		else if (dir == 4)
		{
			left = 15 - profile[0];
			for (int k = 0; k <= left; k++)
			{
				profile[k] = 15;
			}
		}
		else if (dir == 6)
		{
			left = profile[0];
			for (int l = 0; l <= left; l++)
			{
				profile[l] = 15;
			}
		}
		// Midpoint subdivision from left to 16, with a stack holding pending right ends. Each
		// midpoint is drawn between its endpoints' values inclusive, so every value stays within
		// 0..15. For example, endpoints 4 and 10 give a value in 4..10.
		while (left != right || stack.Count > 1)
		{
			// A finished span makes its right end the new left and pops the next pending right
			// end, walking segments left to right. The loop stops with only 16 left on the stack,
			// hence Count > 1; for example, a corner start of left=15 pushes 16, finds mid 15
			// equal to left, and exits.
			if (left == right)
			{
				left = stack.Pop();
				right = stack.Pop();
			}
			stack.Push(right);
			int mid = (left + right) / 2;
			// mid equals left only for adjacent indices, which already hold values.
			if (mid != left)
			{
				int min = Mathf.Min(profile[left], profile[right]);
				int max = Mathf.Max(profile[left], profile[right]);
				profile[mid] = self.Next(min, max + 1);
			}
			right = mid;
		}
		// Cells are written at x + z*SIZE_X. The -1 side faces away from the middle of the ring:
		// high z for dirs 0-1, high x for 2-3, low z for 4-5 and low x for 6-7.
		for (int x = 0; x < Chunk.SIZE_X; x++)
		{
			for (int z = 0; z < Chunk.SIZE_Z; z++)
			{
				int index = x + z * Chunk.SIZE_X;
				if (dir / 2 == 0)
				{
					// With a corner's pinned zeros, for example profile[0]=5 on dir 0, columns
					// x=0..5 are -1 for every z.
					if (z >= profile[x])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
				else if (dir / 2 == 1)
				{
					// Indexing at 15 - z puts profile[0] at z = 15, the side facing neighbourZ =
					// chunkZ + 1.
					if (x >= profile[15 - z])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
				else if (dir / 2 == 2)
				{
					if (z <= profile[15 - x])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
				else if (dir / 2 == 3)
				{
					if (x <= profile[z])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
			}
		}
	}

	/// <summary>
	/// Same steps as Erosion, with the ring at 2 and 5 instead of -3 and 2. The two copies share no
	/// code, so a change to one does not reach the other.
	/// </summary>
	public void ErosionForTutorial(int chunkX, int chunkZ, float[] noiseArray)
	{
		int[] profile = new int[17];
		Stack<int> stack = new Stack<int>();
		int neighbourX = chunkX;
		int neighbourZ = chunkZ;
		int dir = 0;
		if (chunkX == 2)
		{
			dir = 7;
			neighbourZ = chunkZ - 1;
		}
		else if (chunkX == 5)
		{
			dir = 3;
			neighbourZ = chunkZ + 1;
		}
		if (chunkZ == 2)
		{
			dir = 5;
			neighbourX = chunkX + 1;
		}
		else if (chunkZ == 5)
		{
			dir = 1;
			neighbourX = chunkX - 1;
		}
		if (chunkX == 2 && chunkZ == 2)
		{
			dir = 6;
			neighbourZ = 2;
		}
		else if (chunkX == 2 && chunkZ == 5)
		{
			dir = 0;
			neighbourX = 2;
		}
		else if (chunkX == 5 && chunkZ == 2)
		{
			dir = 4;
			neighbourX = 5;
		}
		else if (chunkX == 5 && chunkZ == 5)
		{
			dir = 2;
			neighbourZ = 5;
		}
		System.Random central = new System.Random(neighbourX ^ neighbourZ ^ MonoInstance<World>.instance.bossStageSeed);
		System.Random self = new System.Random(chunkX ^ chunkZ ^ MonoInstance<World>.instance.bossStageSeed);
		profile[0] = central.Next(16);
		profile[16] = self.Next(16);
		int left = 0;
		int right = 16;
		if (dir == 0)
		{
			left = profile[0];
			for (int i = 0; i <= left; i++)
			{
				profile[i] = 0;
			}
		}
		else if (dir == 2)
		{
			left = 15 - profile[0];
			for (int j = 0; j <= left; j++)
			{
				profile[j] = 0;
			}
		}
		else if (dir == 4)
		{
			left = 15 - profile[0];
			for (int k = 0; k <= left; k++)
			{
				profile[k] = 15;
			}
		}
		else if (dir == 6)
		{
			left = profile[0];
			for (int l = 0; l <= left; l++)
			{
				profile[l] = 15;
			}
		}
		while (left != right || stack.Count > 1)
		{
			if (left == right)
			{
				left = stack.Pop();
				right = stack.Pop();
			}
			stack.Push(right);
			int mid = (left + right) / 2;
			if (mid != left)
			{
				int min = Mathf.Min(profile[left], profile[right]);
				int max = Mathf.Max(profile[left], profile[right]);
				profile[mid] = self.Next(min, max + 1);
			}
			right = mid;
		}
		for (int x = 0; x < Chunk.SIZE_X; x++)
		{
			for (int z = 0; z < Chunk.SIZE_Z; z++)
			{
				int index = x + z * Chunk.SIZE_X;
				if (dir / 2 == 0)
				{
					if (z >= profile[x])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
				else if (dir / 2 == 1)
				{
					if (x >= profile[15 - z])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
				else if (dir / 2 == 2)
				{
					if (z <= profile[15 - x])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
				else if (dir / 2 == 3)
				{
					if (x <= profile[z])
					{
						noiseArray[index] = -1f;
					}
					else
					{
						noiseArray[index] = 1f;
					}
				}
			}
		}
	}
}
