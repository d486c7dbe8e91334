// Replacement for LibNbt's NbtFloat: a named 32-bit float.
using System;
using System.IO;

namespace LibNbt.Tags
{
    public class NbtFloat : NbtTag
    {
        public float Value;

        public NbtFloat(string name, float value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Float; } }

        public override void WritePayload(Stream stream)
        {
            WriteNumber(stream, BitConverter.SingleToInt32Bits(Value), 4);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = BitConverter.Int32BitsToSingle((int)ReadNumber(stream, 4));
        }
    }
}
