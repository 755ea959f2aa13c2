/*
 * Gives the R56 chassis its own parameter name and value file names, overriding those of
 * ChassisBase.
 */
using NcsDummy;
using NcsDummy.HelperClasses;

namespace NcsDummy.Chassis
{
    class R56 : ChassisBase
    {
        public override string ParameterNames_FileName  { get { return "SWTFSW10.DAT"; } }
        public override string ParameterValues_FileName { get { return "SWTPSW10.DAT"; } }
    }
}
