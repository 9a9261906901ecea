// Stand-in for OSC simpl (OSC library): OscMessage and OscArgType, OSC 1.0 encoding and decoding (tags i f s b d T F N, bundles when receiving).
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine;

public enum OscArgType { Null, Bool, Int, Float, Double, String, Blob, Unsupported }

public class OscMessage
{
    readonly List<char> tags = new List<char>();
    readonly List<object> args = new List<object>();

    public string address { get; set; }

    public OscMessage() : this("/") { }
    public OscMessage(string address) { this.address = address; }

    public void Clear() { tags.Clear(); args.Clear(); }
    public int Count() => args.Count;

    public void Add(int value) => Append('i', value);
    public void Add(float value) => Append('f', value);
    public void Add(double value) => Append('d', value);
    public void Add(string value) => Append('s', value ?? "");
    public void Add(bool value) => Append(value ? 'T' : 'F', value);
    void Append(char tag, object value) { tags.Add(tag); args.Add(value); }

    public bool TryGet(int index, out int value) { var ok = Check(index, OscArgType.Int); value = ok ? (int)args[index] : 0; return ok; }
    public bool TryGet(int index, out float value) { var ok = Check(index, OscArgType.Float); value = ok ? (float)args[index] : 0; return ok; }
    public bool TryGet(int index, out bool value) { var ok = Check(index, OscArgType.Bool); value = ok && (bool)args[index]; return ok; }
    public bool TryGet(int index, ref string value) { if (!Check(index, OscArgType.String)) return false; value = (string)args[index]; return true; }

    public bool TryGetArgType(int index, out OscArgType type)
    {
        var ok = index >= 0 && index < tags.Count;
        type = ok ? ArgType(tags[index]) : OscArgType.Unsupported;
        return ok;
    }

    static OscArgType ArgType(char tag) => tag switch
    {
        'i' => OscArgType.Int, 'f' => OscArgType.Float, 'd' => OscArgType.Double, 's' => OscArgType.String,
        'b' => OscArgType.Blob, 'T' or 'F' => OscArgType.Bool, 'N' => OscArgType.Null, _ => OscArgType.Unsupported
    };

    bool Check(int index, OscArgType wanted)
    {
        if (index < 0 || index >= tags.Count)
            Debug.LogWarning($"OscMessage {address}: no argument at index {index} (count {tags.Count}).");
        else if (ArgType(tags[index]) != wanted)
            Debug.LogWarning($"OscMessage {address}: argument {index} is {ArgType(tags[index])}, not {wanted}.");
        else
            return true;
        return false;
    }

    public override string ToString()
    {
        var sb = new StringBuilder(address);
        for (int i = 0; i < args.Count; i++)
        {
            sb.Append(' ').Append(args[i] switch
            {
                null => "null",
                string s => "\"" + s + "\"",
                byte[] b => tags[i] == 'b' ? $"blob[{b.Length}]" : $"'{tags[i]}'",
                bool b => b ? "true" : "false",
                IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
                var o => o.ToString()
            });
        }
        return sb.ToString();
    }

    internal byte[] ToBytes()
    {
        var s = new MemoryStream();
        WriteString(s, address);
        WriteString(s, "," + new string(tags.ToArray()));
        for (int i = 0; i < args.Count; i++)
        {
            var b = new byte[8];
            switch (tags[i])
            {
                case 'i': BinaryPrimitives.WriteInt32BigEndian(b, (int)args[i]); s.Write(b, 0, 4); break;
                case 'f': BinaryPrimitives.WriteSingleBigEndian(b, (float)args[i]); s.Write(b, 0, 4); break;
                case 'd': BinaryPrimitives.WriteDoubleBigEndian(b, (double)args[i]); s.Write(b, 0, 8); break;
                case 's': WriteString(s, (string)args[i]); break;
                case 'b':
                    var blob = (byte[])args[i];
                    BinaryPrimitives.WriteInt32BigEndian(b, blob.Length); s.Write(b, 0, 4);
                    s.Write(blob); s.Write(new byte[(4 - blob.Length % 4) % 4]);
                    break;
                case 'T': case 'F': case 'N': break;
                default: s.Write((byte[])args[i]); break; // unsupported tag kept as its raw bytes
            }
        }
        return s.ToArray();
    }

    static void WriteString(Stream s, string value)
    {
        var bytes = Encoding.UTF8.GetBytes(value);
        s.Write(bytes);
        s.Write(new byte[4 - bytes.Length % 4]);
    }

    internal static void Parse(byte[] data, int offset, int length, List<OscMessage> into)
    {
        int pos = offset, end = offset + length;
        void Need(int n) { if (n < 0 || pos + n > end) throw new FormatException("OSC packet is truncated."); }
        string ReadString()
        {
            int zero = Array.IndexOf(data, (byte)0, pos, end - pos);
            if (zero < 0) throw new FormatException("OSC string is not terminated.");
            var text = Encoding.UTF8.GetString(data, pos, zero - pos);
            pos = Math.Min(end, pos + ((zero - pos + 4) & ~3));
            return text;
        }
        byte[] Take(int n) { Need(n); var r = new byte[n]; Array.Copy(data, pos, r, 0, n); pos += n; return r; }

        if (length >= 16 && Encoding.ASCII.GetString(data, offset, 8) == "#bundle\0")
        {
            pos += 16;
            while (pos < end)
            {
                Need(4);
                int size = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(pos)); pos += 4;
                Need(size);
                Parse(data, pos, size, into);
                pos += size;
            }
            return;
        }

        var m = new OscMessage(ReadString());
        if (pos < end)
        {
            var tagString = ReadString();
            if (!tagString.StartsWith(",")) throw new FormatException("OSC type tag string does not start with ','.");
            foreach (char t in tagString.Substring(1))
            {
                switch (t)
                {
                    case 'i': m.Append(t, BinaryPrimitives.ReadInt32BigEndian(Take(4))); break;
                    case 'f': m.Append(t, BinaryPrimitives.ReadSingleBigEndian(Take(4))); break;
                    case 'd': m.Append(t, BinaryPrimitives.ReadDoubleBigEndian(Take(8))); break;
                    case 's': m.Append(t, ReadString()); break;
                    case 'b':
                        int n = BinaryPrimitives.ReadInt32BigEndian(Take(4));
                        m.Append(t, Take(n)); Take((4 - n % 4) % 4);
                        break;
                    case 'T': m.Append(t, true); break;
                    case 'F': m.Append(t, false); break;
                    case 'N': m.Append(t, null); break;
                    case 'h': case 't': m.Append(t, Take(8)); break;
                    case 'c': case 'r': case 'm': m.Append(t, Take(4)); break;
                    case 'I': m.Append(t, Array.Empty<byte>()); break;
                    default: throw new FormatException($"OSC type tag '{t}' is not supported.");
                }
            }
        }
        into.Add(m);
    }
}
