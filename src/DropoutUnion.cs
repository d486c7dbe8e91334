/// <summary>
/// One item a dungeon boss may drop: its id, how many, and the chance in percent.
/// </summary>
public struct DropoutUnion
{
	public int id;
	public int count;
	public int probability;

	public DropoutUnion(int id, int count, int probability)
	{
		this.id = id;
		this.count = count;
		this.probability = probability;
	}
}
