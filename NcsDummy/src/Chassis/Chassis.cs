/*
 * Supplies, per chassis, the data file names and byte masks used to find parameter names,
 * parameter values and module parameter codes. ChassisBase holds the defaults. Each derived class
 * either inherits all of them or overrides just the two file name properties, so every chassis
 * shares the same code lengths and masks. E65 and RR1 point at the same pair of files.
 */
using NcsDummy.HelperClasses;

namespace NcsDummy.Chassis
{
    /// <summary>
    /// Default chassis object used by OBD2 Param
    /// </summary>
    abstract class ChassisBase : IChassis
    {
        #region Virtual chassis specific variables

        public virtual string ParameterNames_FileName
        {
            get { return "SWTFSW01.DAT"; }
        }

        /// <summary>
        /// Number of bytes in a parameter name hex code. No derived class changes it.
        /// </summary>
        public virtual int ParameterNames_CodeLength
        {
            get { return 2; }
        }

        //2-byte hexcodes start with 01 00
        //If mask is
        //"01 00", without fillin, we need to make sure that not 4-byte hexcodes are imported
        //which start with 05 10 01 00
        public virtual string[] ParameterNames_Start
        {
            // A new array is built on each get, so a caller that edits the returned array does not
            // change the next result.
            get { return new string[] { "01 00" }; }
        }

        public virtual string[] ParameterNames_End
        {
            // End mask of a single 00 byte.
            get { return new string[] { "00" }; }
        }

        public virtual string ParameterValues_FileName
        {
            get { return "SWTPSW01.DAT"; }
        }
        public virtual int ParameterValues_CodeLength
        {
            get { return 2; }
        }

        public virtual string[] ParameterValues_Start
        {
            get { return new string[] { "01 00" }; }
        }

        public virtual string[] ParameterValues_End
        {
            get { return new string[] { "00" }; }
        }

        public virtual string[] ModuleParameters_NameCodeStart
        {
            // Masks use the syntax Hex parses. A '>' prefix needs a byte greater than the given
            // value, ?? accepts any byte, and '!' needs a byte different from the given value. So
            // the first mask matches ten bytes: any byte above 09, then 12 00 00, and so on. The
            // second matches fourteen bytes whose thirteenth byte is not 00.
            get { return new string[] { ">09 12 00 00 ?? ?? 00 00 ?? ??" , ">13 12 00 01 ?? ?? 00 00 ?? 00 00 00 !00 00" }; }
        }

        public virtual string[] ModuleParameters_ValueCodeStart
        {
            // Matches a byte above 04 followed by 10 00.
            get { return new string[] { ">04 10 00" }; }
        } 

        #endregion

        /// <summary>
        /// Plain auto-property with no default, so it stays null until set.
        /// </summary>
        public string Module { get; set; }
    }

    /// <summary>
    /// Overrides only the file names; code lengths and masks come from ChassisBase.
    /// </summary>
    internal class E46 : ChassisBase
    {
        public override string ParameterNames_FileName
        {
            get { return "SWTFSW06.DAT"; }
        }

        public override string ParameterValues_FileName
        {
            get { return "SWTPSW06.DAT"; }
        }
    }

    /// <summary>
    /// Uses every default, including the SWTFSW01.DAT and SWTPSW01.DAT files.
    /// </summary>
    internal class E34 : ChassisBase
    {
    }

    internal class E89 : ChassisBase
    {
        public override string ParameterNames_FileName
        {
            get { return "SWTFSW03.DAT"; }
        }

        public override string ParameterValues_FileName
        {
            get { return "SWTPSW03.DAT"; }
        } 
    }

    internal class E32 : ChassisBase
    {}

    internal class E65 : ChassisBase
    {
        public override string ParameterNames_FileName
        {
            get { return "SWTFSW02.DAT"; }
        }

        public override string ParameterValues_FileName
        {
            get { return "SWTPSW02.DAT"; }
        } 
    }

    /// <summary>
    /// Shares its file pair with E65.
    /// </summary>
    internal class RR1 : ChassisBase
    {
        public override string ParameterNames_FileName
        {
            get { return "SWTFSW02.DAT"; }
        }

        public override string ParameterValues_FileName
        {
            get { return "SWTPSW02.DAT"; }
        } 
    }

    internal class E85 : ChassisBase
    {
        public override string ParameterNames_FileName
        {
            get { return "SWTFSW07.DAT"; }
        }

        public override string ParameterValues_FileName
        {
            get { return "SWTPSW07.DAT"; }
        } 
    }

    internal class E31 : ChassisBase
    {}

    internal class E53 : ChassisBase
    {}

    internal class E52 : ChassisBase
    {}
}
