// Replacement for LibNbt's NbtList: a named list of unnamed tags, all of one type.
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags
{
    public class NbtList : NbtTag
    {
        public List<NbtTag> Tags = new List<NbtTag>();

        /// <summary>The type of every element; TAG_End only while the list is empty.</summary>
        public NbtTagType ListType;

        public NbtList(string name, NbtTagType listType)
        {
            Name = name;
            ListType = listType;
        }

        public NbtList(string name, NbtCompound[] tags, NbtTagType listType)
        {
            Name = name;
            ListType = listType;
            Tags.AddRange(tags);
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_List; } }

        public T Get<T>(int index) where T : NbtTag
        {
            return Tags[index] as T;
        }

        public override void WritePayload(Stream stream)
        {
            foreach (NbtTag tag in Tags)
            {
                if (tag.TagType != ListType)
                {
                    throw new InvalidDataException("NBT list " + Name + " holds a " + tag.TagType);
                }
            }
            stream.WriteByte((byte)ListType);
            WriteNumber(stream, Tags.Count, 4);
            foreach (NbtTag tag in Tags)
            {
                tag.WritePayload(stream);
            }
        }

        public override void ReadPayload(Stream stream)
        {
            ListType = (NbtTagType)ReadBytes(stream, 1)[0];
            int count = ReadLength(stream);
            Tags.Clear();
            for (int i = 0; i < count; i++)
            {
                NbtTag tag = Create(ListType, null);
                tag.ReadPayload(stream);
                Tags.Add(tag);
            }
        }
    }
}
