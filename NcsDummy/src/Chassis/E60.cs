/*
 * Gives the E60 chassis its fixed parameter-name and parameter-value file names.
 */
namespace NcsDummy.Chassis
{
    internal class E60 : ChassisBase
    {
        public override string ParameterNames_FileName { get { return "SWTFSW05.DAT"; } }
        public override string ParameterValues_FileName { get { return "SWTPSW05.DAT"; } }        
    }
}
