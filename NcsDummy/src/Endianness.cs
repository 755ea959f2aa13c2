/*
 * Byte order choice, where little endian is 0 and big endian is 1.
 */
using NcsDummy.HelperClasses;
using NcsDummy.Chassis;

namespace NcsDummy
{
    public enum Endianness
    {
        LittleEndian = 0,
        BigEndian = 1
    }
}
