/*
 * Holds Nettodata entries by EcuAddress, where lookups and masked adds use the first entry with
 * that address; a masked add merges into that entry, and Clone copies each entry through its own
 * Clone.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// collection to hold nettodatas
    /// </summary>
    internal class Nettodatas : Collection<Nettodata>, ICloneable
    {
        /// <summary>
        /// First throws InvalidOperationException when no entry has the address, so check Contains
        /// beforehand.
        /// </summary>
        public Nettodata this[EcuAddress ecuaddress] => this.First(nettodata => nettodata.EcuAddress == ecuaddress);
        public byte this[EcuAddress ecuaddress, byte ecumask] => this.First(nettodata => nettodata.EcuAddress == ecuaddress).GetEcuDataUnMasked(ecumask);

        public void Add(EcuAddress ecuaddress, string ecudata)
        {
            Add(new Nettodata(ecuaddress, ecudata));
        }

        public void Add(EcuAddress ecuaddress, byte ecumask, byte ecudata)
        {
            var nett = this.FirstOrDefault(nettodata => nettodata.EcuAddress == ecuaddress);
            if (nett != null)
            {
                // Shifts the value up to the mask's lowest set bit: mask 0x0C with data 0x01 ends
                // as mask 0x03, data 0x04; bits pushed past bit 7 are dropped.
                while (ecumask % 2 == 0)
                {
                    ecumask >>= 1;
                    ecudata <<= 1;
                }
                // Added rather than OR-ed, so the value lands intact only where those bits are
                // still zero.
                nett.EcuData += ecudata;
            }
            else
            {
                Add(new Nettodata(ecuaddress, ecumask, ecudata));
            }
        }

        public bool Contains(EcuAddress ecuaddress)
        {
            return CountElements(ecuaddress) > 0;
        }

        public int CountElements(EcuAddress ecuaddress)
        {
            return this.Count(nettodata => nettodata.EcuAddress == ecuaddress);
        }

        public object Clone()
        {
            var nettodatas = new Nettodatas();
            foreach (var nettodata in this) nettodatas.Add((Nettodata)nettodata.Clone());
            return nettodatas;
        }
    }
}
