using System.Collections.Generic;
using LibNbt.Tags;

/// <summary>
/// The converters (ovens) placed in the world, by world block position, saved with the tile
/// entities. An oven burns its fuel one unit a world tick while it makes the first unfinished
/// product of its queue; the finished ones wait at the front until the player takes them.
/// </summary>
public class ItemConverterController
{
	/// <summary>
	/// World ticks (seconds) of burning that one product takes.
	/// </summary>
	public const int CONVERT_TICKS = 10;

	public class Converter
	{
		/// <summary>
		/// Ticks of burning left, from the burn times of the fuels put in.
		/// </summary>
		public int fuel;

		/// <summary>
		/// Recipe ids, oldest first; the first finished ones are done.
		/// </summary>
		public List<int> queue = new List<int>();

		public int finished;

		/// <summary>
		/// Ticks burnt for the product being made.
		/// </summary>
		public int progress;
	}

	public Dictionary<Vector3i, Converter> converters = new Dictionary<Vector3i, Converter>();

	/// <summary>
	/// The oven at the world position, made empty the first time it is asked for.
	/// </summary>
	public Converter GetConverter(Vector3i pos)
	{
		Converter converter;
		if (!this.converters.TryGetValue(pos, out converter))
		{
			converter = new Converter();
			this.converters[pos] = converter;
		}
		return converter;
	}

	/// <summary>
	/// One world tick of the oven block at pos.
	/// </summary>
	public void UpdateTick(Vector3i pos)
	{
		Converter converter;
		if (!this.converters.TryGetValue(pos, out converter) || converter.fuel <= 0 || converter.finished >= converter.queue.Count)
		{
			return;
		}
		converter.fuel--;
		if (++converter.progress >= CONVERT_TICKS)
		{
			converter.progress = 0;
			converter.finished++;
			if (MonoInstance<World>.instance.isTutorial)
			{
				MonoInstance<TutorialManager>.instance.IsConverterFinished = true;
			}
		}
	}

	public NbtCompound GetNbtData()
	{
		NbtCompound compound = new NbtCompound("converters");
		NbtList list = new NbtList("list", NbtTagType.TAG_Compound);
		foreach (KeyValuePair<Vector3i, Converter> pair in this.converters)
		{
			NbtCompound item = new NbtCompound();
			item.Tags.Add(new NbtInt("x", pair.Key.x));
			item.Tags.Add(new NbtInt("y", pair.Key.y));
			item.Tags.Add(new NbtInt("z", pair.Key.z));
			item.Tags.Add(new NbtInt("fuel", pair.Value.fuel));
			item.Tags.Add(new NbtInt("finished", pair.Value.finished));
			item.Tags.Add(new NbtInt("progress", pair.Value.progress));
			item.Tags.Add(new NbtIntArray("queue", pair.Value.queue.ToArray()));
			list.Tags.Add(item);
		}
		compound.Tags.Add(list);
		return compound;
	}

	public void SetNbtData(NbtCompound compound)
	{
		this.converters.Clear();
		// Saves written before the ovens were kept have no list.
		NbtList list = compound.Get<NbtList>("list");
		if (list == null)
		{
			return;
		}
		foreach (NbtTag tag in list.Tags)
		{
			NbtCompound item = (NbtCompound)tag;
			Converter converter = this.GetConverter(new Vector3i(item.Get<NbtInt>("x").Value, item.Get<NbtInt>("y").Value, item.Get<NbtInt>("z").Value));
			converter.fuel = item.Get<NbtInt>("fuel").Value;
			converter.finished = item.Get<NbtInt>("finished").Value;
			converter.progress = item.Get<NbtInt>("progress").Value;
			converter.queue.AddRange(item.Get<NbtIntArray>("queue").Value);
		}
	}
}
