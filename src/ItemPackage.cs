using LibNbt.Tags;

/// <summary>
/// A set of item slots: the player's inventory (the first slots are the quick bar) or a chest.
/// A slot holds any number of one item; items with a durability do not stack. An empty slot holds an
/// entry with id -1, so the chest screen can swap an item into it.
/// </summary>
public class ItemPackage
{
	/// <summary>
	/// Three rows of ten, as the package grids lay them out.
	/// </summary>
	public const int DEFAULT_CAPACITY = 30;

	public int currentCapacity;

	public ItemPackageEntry[] itemEntrys;

	public ItemPackage() : this(DEFAULT_CAPACITY)
	{
	}

	public ItemPackage(int capacity)
	{
		this.currentCapacity = capacity;
		this.itemEntrys = new ItemPackageEntry[capacity];
		this.FillEmptySlots();
	}

	private void FillEmptySlots()
	{
		for (int i = 0; i < this.currentCapacity; i++)
		{
			if (this.itemEntrys[i] == null)
			{
				this.itemEntrys[i] = new ItemPackageEntry(-1, 0, -1);
			}
		}
	}

	/// <summary>
	/// The entry in slot (id -1 when the slot is empty), or null out of range.
	/// </summary>
	public ItemPackageEntry GetItemPackageEntry(int slot)
	{
		if (slot < 0 || slot >= this.currentCapacity)
		{
			return null;
		}
		return this.itemEntrys[slot];
	}

	public int GetItemCount(int id)
	{
		int count = 0;
		for (int i = 0; i < this.currentCapacity; i++)
		{
			if (this.itemEntrys[i] != null && this.itemEntrys[i].id == id)
			{
				count += this.itemEntrys[i].count;
			}
		}
		return count;
	}

	/// <summary>
	/// How many of amount would not fit; 0 when all fit.
	/// </summary>
	public int CheckPackageCapacityForAddItem(int id, int amount)
	{
		for (int i = 0; i < this.currentCapacity && amount > 0; i++)
		{
			ItemPackageEntry entry = this.itemEntrys[i];
			if (entry.id < 0 || (entry.id == id && entry.durability < 0))
			{
				return 0;
			}
		}
		return amount;
	}

	/// <summary>
	/// Adds amount of id, durability -1 for items without wear. Returns how many did not fit.
	/// </summary>
	public int AddItem(int id, int amount, int durability)
	{
		if (durability < 0)
		{
			for (int i = 0; i < this.currentCapacity; i++)
			{
				if (this.itemEntrys[i] != null && this.itemEntrys[i].id == id && this.itemEntrys[i].durability < 0)
				{
					this.itemEntrys[i].count += amount;
					return 0;
				}
			}
		}
		for (int i = 0; i < this.currentCapacity && amount > 0; i++)
		{
			if (this.itemEntrys[i].id < 0)
			{
				int count = durability < 0 ? amount : 1;
				this.itemEntrys[i] = new ItemPackageEntry(id, count, durability);
				amount -= count;
			}
		}
		return amount;
	}

	/// <summary>
	/// Takes count of id out of the slots, first slot first.
	/// </summary>
	public void RemoveItem(int id, int count)
	{
		for (int i = 0; i < this.currentCapacity && count > 0; i++)
		{
			ItemPackageEntry entry = this.itemEntrys[i];
			if (entry != null && entry.id == id)
			{
				int taken = entry.count < count ? entry.count : count;
				count -= taken;
				this.RemoveItem(entry, taken);
			}
		}
	}

	/// <summary>
	/// Takes count out of entry's slot and empties the slot when none are left.
	/// </summary>
	public void RemoveItem(ItemPackageEntry entry, int count)
	{
		entry.count -= count;
		if (entry.count > 0)
		{
			return;
		}
		for (int i = 0; i < this.currentCapacity; i++)
		{
			if (this.itemEntrys[i] == entry)
			{
				this.itemEntrys[i] = new ItemPackageEntry(-1, 0, -1);
			}
		}
	}

	public NbtCompound GetNbtData(string name)
	{
		NbtCompound compound = new NbtCompound(name);
		compound.Tags.Add(new NbtInt("capacity", this.currentCapacity));
		NbtList items = new NbtList("items", NbtTagType.TAG_Compound);
		for (int i = 0; i < this.currentCapacity; i++)
		{
			ItemPackageEntry entry = this.itemEntrys[i];
			if (entry.id >= 0)
			{
				NbtCompound item = new NbtCompound();
				item.Tags.Add(new NbtInt("slot", i));
				item.Tags.Add(new NbtInt("id", entry.id));
				item.Tags.Add(new NbtInt("count", entry.count));
				item.Tags.Add(new NbtInt("durability", entry.durability));
				item.Tags.Add(new NbtInt("maxDurability", entry.maxDurability));
				items.Tags.Add(item);
			}
		}
		compound.Tags.Add(items);
		return compound;
	}

	public void SetNbtData(NbtCompound compound)
	{
		this.currentCapacity = compound.Get<NbtInt>("capacity").Value;
		this.itemEntrys = new ItemPackageEntry[this.currentCapacity];
		foreach (NbtTag tag in compound.Get<NbtList>("items").Tags)
		{
			NbtCompound item = (NbtCompound)tag;
			ItemPackageEntry entry = new ItemPackageEntry(item.Get<NbtInt>("id").Value, item.Get<NbtInt>("count").Value, item.Get<NbtInt>("durability").Value);
			entry.maxDurability = item.Get<NbtInt>("maxDurability").Value;
			this.itemEntrys[item.Get<NbtInt>("slot").Value] = entry;
		}
		this.FillEmptySlots();
	}

	/// <summary>
	/// The chest screen's bookkeeping when it swaps slots; GetItemCount sums the slots, so there is
	/// no total to keep.
	/// </summary>
	public void AddItemCount(int id, int count)
	{
	}

	public void RemoveItemCount(int id, int count)
	{
	}
}
