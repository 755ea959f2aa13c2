using System;
using System.Globalization;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// One data byte of a nettodata trace at its ECU address.
    /// </summary>
    internal class Nettodata : ICloneable
    {
        public EcuAddress EcuAddress { get; }

        public byte EcuData { get; set; }

        /// <param name="ecudata">The byte as two hex digits, e.g. "AA".</param>
        public Nettodata(EcuAddress ecuaddress, string ecudata)
        {
            EcuAddress = ecuaddress;
            EcuData = byte.Parse(ecudata, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The value is shifted up to the mask's lowest set bit, e.g. mask 0x0C with value 0x03
        /// gives 0x0C.
        /// </summary>
        public Nettodata(EcuAddress ecuaddress, byte ecumask, byte ecudata)
        {
            EcuAddress = ecuaddress;
            for (var mask = ecumask; mask != 0 && mask % 2 == 0; mask >>= 1) ecudata <<= 1;
            EcuData = ecudata;
        }

        /// <summary>
        /// The masked bits shifted down to bit 0, e.g. data 0x0C with mask 0x0C gives 0x03; mask 0
        /// gives 0.
        /// </summary>
        public byte GetEcuDataUnMasked(byte ecumask)
        {
            var ecudata = EcuData & ecumask;
            for (var mask = ecumask; mask != 0 && mask % 2 == 0; mask >>= 1) ecudata >>= 1;
            return (byte)ecudata;
        }

        public object Clone()
        {
            return MemberwiseClone();
        }
    }
}
