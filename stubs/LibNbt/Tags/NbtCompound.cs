// Replacement for LibNbt's NbtCompound: a named set of tags.
using System.Collections.Generic;
using System.IO;

namespace LibNbt.Tags
{
    public class NbtCompound : NbtTag
    {
        public List<NbtTag> Tags = new List<NbtTag>();

        public NbtCompound()
        {
        }

        public NbtCompound(string name)
        {
            Name = name;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Compound; } }

        /// <summary>The first tag with this name, or null when it is missing or of another type.</summary>
        public T Get<T>(string name) where T : NbtTag
        {
            foreach (NbtTag tag in Tags)
            {
                if (tag.Name == name)
                {
                    return tag as T;
                }
            }
            return null;
        }

        public override void WritePayload(Stream stream)
        {
            foreach (NbtTag tag in Tags)
            {
                tag.WriteTag(stream);
            }
            stream.WriteByte((byte)NbtTagType.TAG_End);
        }

        public override void ReadPayload(Stream stream)
        {
            Tags.Clear();
            NbtTag tag;
            while ((tag = ReadTag(stream)) != null)
            {
                Tags.Add(tag);
            }
        }
    }
}
