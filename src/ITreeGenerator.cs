/*
 * Contract to generate a tree at block coordinates, returning a bool.
 */
using UnityEngine;

public interface ITreeGenerator {

	bool Generate(int x, int y, int z);
}
