// Replacement for LibNbt's NbtShort: a named 16-bit integer.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtShort : NbtTag
    {
        public short Value;

        public NbtShort(string name, short value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Short; } }

        public override void WritePayload(Stream stream)
        {
            WriteNumber(stream, Value, 2);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = (short)ReadNumber(stream, 2);
        }
    }
}
