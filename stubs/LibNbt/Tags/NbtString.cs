// Replacement for LibNbt's NbtString: a named UTF-8 string.
using System.IO;

namespace LibNbt.Tags
{
    public class NbtString : NbtTag
    {
        public string Value;

        public NbtString(string name, string value)
        {
            Name = name;
            Value = value;
        }

        public override NbtTagType TagType { get { return NbtTagType.TAG_String; } }

        public override void WritePayload(Stream stream)
        {
            WriteString(stream, Value);
        }

        public override void ReadPayload(Stream stream)
        {
            Value = ReadString(stream);
        }
    }
}
