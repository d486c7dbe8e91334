// Replacement for LibNbt's NbtByteArray: a named byte array.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtByteArray : NbtTag
    {
        public byte[] Value;

        public NbtByteArray(string name, byte[] value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Byte_Array; } }

        public override void WritePayload(Stream stream)
        {
            byte[] bytes = Value ?? new byte[0];
            WriteNumber(stream, bytes.Length, 4);
            stream.Write(bytes, 0, bytes.Length);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = ReadBytes(stream, ReadLength(stream));
        }
    }
}
