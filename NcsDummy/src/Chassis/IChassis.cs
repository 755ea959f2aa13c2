/*
 * Describes, per chassis, which parameter name and value files to read, along with their code
 * length and start and end marker arrays, the code starts for module parameters, and the module,
 * which is the only settable member.
 */
using NcsDummy;
using NcsDummy.HelperClasses;

namespace NcsDummy.Chassis
{
    interface IChassis
    {
        string ParameterNames_FileName { get; }
        int    ParameterNames_CodeLength { get; }
        string[] ParameterNames_Start { get; }
        string[] ParameterNames_End { get; }

        string ParameterValues_FileName { get; }
        int    ParameterValues_CodeLength { get; }
        string[] ParameterValues_Start { get; }
        string[] ParameterValues_End { get; }

        string[] ModuleParameters_NameCodeStart { get; }
        string[] ModuleParameters_ValueCodeStart { get; }

        string Module { get; set; }
    }
}
