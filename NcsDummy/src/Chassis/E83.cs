/*
 * Gives the E83 chassis its fixed parameter-name and parameter-value file names.
 */
namespace NcsDummy.Chassis
{
    internal class E83 : ChassisBase
    {
        public override string ParameterNames_FileName { get { return "SWTFSW08.DAT"; } }
        public override string ParameterValues_FileName { get { return "SWTPSW08.DAT"; } }
    }
}
