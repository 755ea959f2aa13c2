/*
 * Chassis type that overrides nothing, so ChassisBase supplies all of its behaviour.
 */
namespace NcsDummy.Chassis
{
 class R50 : ChassisBase
 {
 }
}
