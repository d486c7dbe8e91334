// Replacement for LibNbt's NbtInt: a named 32-bit integer.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtInt : NbtTag
    {
        public int Value;

        public NbtInt(string name, int value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Int; } }

        public override void WritePayload(Stream stream)
        {
            WriteNumber(stream, Value, 4);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = (int)ReadNumber(stream, 4);
        }
    }
}
