using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NcsDummy;
using Xunit;

// The program logs to one static list, so its tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Builds a small NCS Expert DATEN folder and trace files in a temp folder. Every record is
    // [L][type lo][type hi][L bytes][checksum], as NCS Expert's data files hold them.
    public class NcsData : IDisposable
    {
        public readonly string Root = Path.Combine(Path.GetTempPath(), "ncs-" + Guid.NewGuid().ToString("N"));
        public string Daten => Path.Combine(Root, "DATEN");
        public string Chassis => Path.Combine(Daten, "E46");

        public NcsData()
        {
            Log.ListView = new ListView();
            Directory.CreateDirectory(Chassis);
            File.WriteAllBytes(Path.Combine(Chassis, "SWTFSW06.DAT"), Concat(Schema, Keyword(0x0010, "TAGFAHRLICHT"), Keyword(0x0011, "ABBIEGELICHT"), Keyword(0x0012, "SPIEGEL_ANKLAPPEN")));
            File.WriteAllBytes(Path.Combine(Chassis, "SWTPSW06.DAT"), Concat(Schema, Keyword(0x0101, "NICHT_AKTIV"), Keyword(0x0100, "AKTIV"), Keyword(0x0102, "WERT_01")));
            // TAGFAHRLICHT is a multiword function (0x1000 and 0x1003); 0x0099 and 0x0199 are unknown hex codes.
            File.WriteAllBytes(Path.Combine(Chassis, "FRM.C0A"), Concat(Schema,
                Group(0x06, 0x1000, 4, "LICHT"),
                Function(0x12, 0x1000, 1, 0x0010, 0x01), Parameter(0x0100, 0x01), Parameter(0x0101, 0x00),
                Function(0x12, 0x1001, 1, 0x0011, 0x0C), Parameter(0x0100, 0x03), Parameter(0x0101, 0x00),
                Unoccupied(0x1002, 1, 0xF0), Value(0x00),
                Function(0x12, 0x1003, 1, 0x0010, 0x02), Parameter(0x0100, 0x01), Parameter(0x0101, 0x00),
                Group(0x07, 0x2000, 20, "SPIEGEL"),
                Function(0x11, 0x2000, 20, 0x0012, 0xFF), Parameter(0x0102, Enumerable.Range(0, 16).Select(i => (byte)i).ToArray()), Continuation(16, 17, 18, 19),
                Function(0x12, 0x3000, 1, 0x0099, 0x80), Parameter(0x0199, 0x01)));
            File.WriteAllText(Path.Combine(Daten, "README.TXT"), "no chassis");
        }

        // A keyword trace (function keywords, their parameter keywords indented) with CR LF line ends and a blank line.
        public const string KeywordTrace = "TAGFAHRLICHT\r\n\tAKTIV\r\n\r\nABBIEGELICHT\r\n\tNICHT_AKTIV\r\nUNBEKANNT\r\n\tWERT_09\r\n";

        // A nettodata trace (address, count, data bytes); 0x1001 holds a value that no parameter has.
        public const string NettodataTrace = "0x00001000,0004,01,04,00,02\n0x00002000,0014,00,01,02,03,04,05,06,07,08,09,0A,0B,0C,0D,0E,0F,10,11,12,13\n0x00003000,0001,80\n";

        public void Dispose()
        {
            Directory.Delete(Root, true);
        }

        public string Write(string name, string text)
        {
            var path = Path.Combine(Root, name);
            File.WriteAllText(path, text);
            return path;
        }

        public static string[] LogLines => Log.ListView.Items.Cast<ListViewItem>().Select(item => item.ImageKey + ": " + item.Text).ToArray();

        public static byte[] Concat(params byte[][] records) => records.SelectMany(record => record).ToArray();

        public static byte[] Record(int type, params byte[] payload) => Concat(new[] { (byte)payload.Length, (byte)type, (byte)(type >> 8) }, payload, new byte[] { 0 });

        public static byte[] Schema => Record(0x0000, Encoding.ASCII.GetBytes("SCHEMA\0"));

        public static byte[] Keyword(int hexcode, string name) => Record(0x0001, Concat(Word(hexcode), Encoding.ASCII.GetBytes(name + "\0")));

        public static byte[] Group(int type, uint address, int length, string name) => Record(type, Concat(new byte[] { 0 }, BitConverter.GetBytes(address), Word(length), Encoding.ASCII.GetBytes(name + "\0")));

        public static byte[] Function(int type, uint address, int length, int hexcode, params byte[] mask) => Record(type, Concat(new byte[] { 0 }, BitConverter.GetBytes(address), Word(length), Word(hexcode), new byte[] { 0 }, Word(mask.Length), mask));

        public static byte[] Unoccupied(uint address, int length, params byte[] mask) => Record(0x09, Concat(new byte[] { 0 }, BitConverter.GetBytes(address), Word(length), new byte[] { 0 }, Word(mask.Length), mask));

        public static byte[] Parameter(int hexcode, params byte[] data) => Record(0x10, Concat(Word(hexcode), Word(data.Length), data));

        public static byte[] Value(params byte[] data) => Record(0x0A, Concat(Word(data.Length), data));

        public static byte[] Continuation(params byte[] data) => Record(0x0F, Concat(Word(data.Length), data));

        private static byte[] Word(int value) => new[] { (byte)value, (byte)(value >> 8) };
    }
}
