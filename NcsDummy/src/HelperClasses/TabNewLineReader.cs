/*
 * Classifies one byte as a line break (0x0A or 0x0D), a tab (0x09) or anything else, keeping no
 * state between calls.
 */
namespace NcsDummy.HelperClasses
{
    public class TabNewLineReader
    {        
        public enum States { None, NewLine, Tab };
        public States Read(int hexint)
        {
            if (hexint == 0xa || hexint == 0xd) // New line
                return States.NewLine;
            else if (hexint == 0x9) // Tab
                return States.Tab;

            return States.None;
        }
    }
}
