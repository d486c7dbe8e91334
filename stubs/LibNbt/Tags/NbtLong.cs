// Replacement for LibNbt's NbtLong: a named 64-bit integer.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtLong : NbtTag
    {
        public long Value;

        public NbtLong(string name, long value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Long; } }

        public override void WritePayload(Stream stream)
        {
            WriteNumber(stream, Value, 8);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = ReadNumber(stream, 8);
        }
    }
}
