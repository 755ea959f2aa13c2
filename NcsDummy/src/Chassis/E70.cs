/*
 * Gives the E70 chassis its own parameter name and value file names, overriding those of
 * ChassisBase.
 */
using NcsDummy;
using NcsDummy.HelperClasses;

namespace NcsDummy.Chassis
{
    class E70 : ChassisBase
    {
        public override string ParameterNames_FileName  { get { return "SWTFSW11.DAT"; } }
        public override string ParameterValues_FileName { get { return "SWTPSW11.DAT"; } }
    }
}
