// Replacement for LibNbt's NbtFile: loads and saves one root compound as a plain (uncompressed) NBT file.
using System.IO;
using LibNbt.Tags;

namespace LibNbt
{
    public class NbtFile
    {
        public NbtCompound RootTag;

        public NbtFile()
        {
        }

        public NbtFile(NbtCompound rootTag)
        {
            RootTag = rootTag;
        }

        public void SaveFile(string path)
        {
            using (FileStream stream = File.Create(path))
            {
                RootTag.WriteTag(stream);
            }
        }

        /// <summary>
        /// LibNbt gunzips by default; this stub doesn't, so loading a gzipped file throws.
        /// </summary>
        public void LoadFile(string path)
        {
            using (FileStream stream = File.OpenRead(path))
            {
                RootTag = NbtTag.ReadTag(stream) as NbtCompound;
            }
            if (RootTag == null)
            {
                throw new InvalidDataException("No root compound in " + path);
            }
        }
    }
}
