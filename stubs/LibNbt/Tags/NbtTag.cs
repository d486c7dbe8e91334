// Replacement for LibNbt's NbtTag: the base of all tags, with the big-endian binary read and write.
using System;
using System.IO;
using System.Text;

namespace LibNbt.Tags
{
    public abstract class NbtTag
    {
        /// <summary>Null for the elements of a list; written as "" when the tag is named.</summary>
        public string Name;

        public abstract NbtTagType TagType { get; }

        public abstract void WritePayload(Stream stream);

        public abstract void ReadPayload(Stream stream);

        public void WriteTag(Stream stream)
        {
            stream.WriteByte((byte)TagType);
            WriteString(stream, Name);
            WritePayload(stream);
        }

        /// <summary>Reads a named tag; returns null at TAG_End.</summary>
        public static NbtTag ReadTag(Stream stream)
        {
            NbtTagType type = (NbtTagType)ReadBytes(stream, 1)[0];
            if (type == NbtTagType.TAG_End)
            {
                return null;
            }
            NbtTag tag = Create(type, ReadString(stream));
            tag.ReadPayload(stream);
            return tag;
        }

        /// <summary>An empty tag of the type, to read a payload into; TAG_End and unknown types throw.</summary>
        public static NbtTag Create(NbtTagType type, string name)
        {
            switch (type)
            {
                case NbtTagType.TAG_Byte: return new NbtByte(name, 0);
                case NbtTagType.TAG_Short: return new NbtShort(name, 0);
                case NbtTagType.TAG_Int: return new NbtInt(name, 0);
                case NbtTagType.TAG_Long: return new NbtLong(name, 0);
                case NbtTagType.TAG_Float: return new NbtFloat(name, 0);
                case NbtTagType.TAG_Double: return new NbtDouble(name, 0);
                case NbtTagType.TAG_Byte_Array: return new NbtByteArray(name, new byte[0]);
                case NbtTagType.TAG_String: return new NbtString(name, "");
                case NbtTagType.TAG_List: return new NbtList(name, NbtTagType.TAG_End);
                case NbtTagType.TAG_Compound: return new NbtCompound(name);
                case NbtTagType.TAG_Int_Array: return new NbtIntArray(name, new int[0]);
            }
            throw new InvalidDataException("Unknown NBT tag type " + (int)type);
        }

        protected static byte[] ReadBytes(Stream stream, int count)
        {
            byte[] bytes = new byte[count];
            stream.ReadExactly(bytes, 0, count);
            return bytes;
        }

        protected static int ReadLength(Stream stream)
        {
            int length = (int)ReadNumber(stream, 4);
            if (length < 0)
            {
                throw new InvalidDataException("Negative NBT length " + length);
            }
            return length;
        }

        protected static void WriteNumber(Stream stream, long value, int size)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                stream.WriteByte((byte)(value >> (8 * i)));
            }
        }

        /// <summary>Reads size bytes, most significant first.</summary>
        protected static long ReadNumber(Stream stream, int size)
        {
            long value = 0;
            foreach (byte b in ReadBytes(stream, size))
            {
                value = (value << 8) | b;
            }
            return value;
        }

        /// <summary>UInt16 byte length, then UTF-8; null is written as "".</summary>
        protected static void WriteString(Stream stream, string value)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(value ?? "");
            if (bytes.Length > ushort.MaxValue)
            {
                throw new InvalidOperationException("NBT string too long");
            }
            WriteNumber(stream, bytes.Length, 2);
            stream.Write(bytes, 0, bytes.Length);
        }

        protected static string ReadString(Stream stream)
        {
            return Encoding.UTF8.GetString(ReadBytes(stream, (int)ReadNumber(stream, 2)));
        }
    }
}
