/*
 * Saves and loads dictionaries as binary files with BinaryWriter and BinaryReader. Every file
 * holds an Int32 entry count followed by that many key/value pairs. The file carries no type tag,
 * so a file must be read with the Read method that matches the Write method that made it; the
 * wrong one misreads the bytes. Each Write replaces the whole file, and each Read builds a new
 * dictionary.
 */
using System.Collections.Generic;
using System.IO;

public class DictionaryBinaryHelper
{
    /// <summary>
    /// Each entry takes 8 bytes: two little-endian UInt32 values after the 4-byte count.
    /// </summary>
    public static void WriteUint(Dictionary<uint, uint> dictionary, string file)
    {
        using (FileStream stream = File.Create(file))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            // The count comes first so the reader knows how many pairs to read without reaching
            // for the end of the stream.
            writer.Write(dictionary.Count);
            foreach (var kvp in dictionary)
            {
                writer.Write(kvp.Key);
                writer.Write(kvp.Value);
            }
        }
    }

    /// <summary>
    /// A missing file makes File.OpenRead throw, and a short file makes the reads throw
    /// EndOfStreamException. A count of zero or below returns an empty dictionary.
    /// </summary>
    public static Dictionary<uint, uint> ReadUint(string file)
    {
        Dictionary<uint, uint> dictionary = new Dictionary<uint, uint>();
        using (FileStream stream = File.OpenRead(file))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int items = reader.ReadInt32();
            for (int i = 0; i < items; i++)
            {
                uint key = reader.ReadUInt32();
                uint value = reader.ReadUInt32();
                // The indexer is used instead of Add, so a repeated key keeps its last value
                // rather than throwing.
                dictionary[key] = value;
            }
        }
        return dictionary;
    }

    /// <summary>
    /// Each entry takes 5 bytes: a UInt32 key and a one-byte bool.
    /// </summary>
    public static void WriteBool(Dictionary<uint, bool> dictionary, string file)
    {
        using (FileStream stream = File.Create(file))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(dictionary.Count);
            foreach (var kvp in dictionary)
            {
                writer.Write(kvp.Key);
                writer.Write(kvp.Value);
            }
        }
    }

    public static Dictionary<uint, bool> ReadBool(string file)
    {
        Dictionary<uint, bool> dictionary = new Dictionary<uint, bool>();
        using (FileStream stream = File.OpenRead(file))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int items = reader.ReadInt32();
            for (int i = 0; i < items; i++)
            {
                uint key = reader.ReadUInt32();
                // Reads the single byte that BinaryWriter wrote for the bool; any nonzero byte
                // reads as true.
                bool value = reader.ReadBoolean();
                dictionary[key] = value;
            }
        }
        return dictionary;
    }
    
    /// <summary>
    /// BinaryWriter stores each string key with a length prefix, so keys of any length, including
    /// empty ones, read back intact.
    /// </summary>
    public static void WriteStringBool(Dictionary<string, bool> dictionary, string file)
    {
        using (FileStream stream = File.Create(file))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(dictionary.Count);
            foreach (var kvp in dictionary)
            {
                writer.Write(kvp.Key);
                writer.Write(kvp.Value);
            }
        }
    }

    public static Dictionary<string, bool> ReadStringBool(string file)
    {
        Dictionary<string, bool> dictionary = new Dictionary<string, bool>();
        using (FileStream stream = File.OpenRead(file))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int items = reader.ReadInt32();
            for (int i = 0; i < items; i++)
            {
                // ReadString uses that length prefix to know where the key ends and the bool byte
                // begins.
                string key = reader.ReadString();
                bool value = reader.ReadBoolean();
                dictionary[key] = value;
            }
        }
        return dictionary;
    }

    /// <summary>
    /// The enum key is stored through its int value, so the file stays valid only while BlockType
    /// keeps the same numbers.
    /// </summary>
    public static void WriteBlockTypeUint(Dictionary<BlockType, uint> dictionary, string file)
    {
        using (FileStream stream = File.Create(file))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(dictionary.Count);
            foreach (var kvp in dictionary)
            {
                writer.Write((int)kvp.Key);
                writer.Write(kvp.Value);
            }
        }
    }
    
    public static Dictionary<BlockType, uint> ReadBlockTypeUint(string file)
    {
        Dictionary<BlockType, uint> dictionary = new Dictionary<BlockType, uint>();
        using (FileStream stream = File.OpenRead(file))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int items = reader.ReadInt32();
            for (int i = 0; i < items; i++)
            {
                // Casting back does not check the value, so a number with no matching BlockType
                // member still becomes a key.
                BlockType key = (BlockType)reader.ReadInt32();
                uint value = reader.ReadUInt32();
                dictionary[key] = value;
            }
        }
        return dictionary;
    }
    
    /// <summary>
    /// Each entry is a length-prefixed string key followed by a 4-byte signed int.
    /// </summary>
    public static void WriteStringInt(Dictionary<string, int> dictionary, string file)
    {
        using (FileStream stream = File.Create(file))
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            writer.Write(dictionary.Count);
            foreach (var kvp in dictionary)
            {
                writer.Write(kvp.Key);
                writer.Write(kvp.Value);
            }
        }
    }

    public static Dictionary<string, int> ReadStringInt(string file)
    {
        Dictionary<string, int> dictionary = new Dictionary<string, int>();
        using (FileStream stream = File.OpenRead(file))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int items = reader.ReadInt32();
            for (int i = 0; i < items; i++)
            {
                string key = reader.ReadString();
                int value = reader.ReadInt32();
                dictionary[key] = value;
            }
        }
        return dictionary;
    }
}
