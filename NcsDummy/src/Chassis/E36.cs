using NcsDummy;
using NcsDummy.HelperClasses;

namespace NcsDummy.Chassis
{
    /// <summary>
    /// Takes every file name and setting from ChassisBase unchanged.
    /// </summary>
    class E36 : ChassisBase
    {
        // any specific settings may be set here
    }
}
