// Replacement for LibNbt's NbtIntArray: a named array of 32-bit integers.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtIntArray : NbtTag
    {
        public int[] Value;

        public NbtIntArray(string name, int[] value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_Int_Array; } }

        public override void WritePayload(Stream stream)
        {
            int[] values = Value ?? new int[0];
            WriteNumber(stream, values.Length, 4);
            for (int i = 0; i < values.Length; i++)
            {
                WriteNumber(stream, values[i], 4);
            }
        }

        public override void ReadPayload(Stream stream)
        {
            int count = ReadLength(stream);
            int[] values = new int[count];
            for (int i = 0; i < count; i++)
            {
                values[i] = (int)ReadNumber(stream, 4);
            }
            Value = values;
        }
    }
}
