// Replacement for LibNbt's NbtDouble: a named 64-bit float.
using System;
using System.IO;

namespace LibNbt.Tags
{
    public class NbtDouble : NbtTag
    {
        public double Value;

        public NbtDouble(string name, double value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Double; } }

        public override void WritePayload(Stream stream)
        {
            WriteNumber(stream, BitConverter.DoubleToInt64Bits(Value), 8);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = BitConverter.Int64BitsToDouble(ReadNumber(stream, 8));
        }
    }
}
