// Replacement for LibNbt's NbtByte: a named byte.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtByte : NbtTag
    {
        public byte Value;

        public NbtByte(string name, byte value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Byte; } }

        public override void WritePayload(Stream stream)
        {
            stream.WriteByte(Value);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = ReadBytes(stream, 1)[0];
        }
    }
}
