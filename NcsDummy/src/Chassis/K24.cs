/*
 * Chassis type that points parameter name and value loading at its own two data files.
 */
namespace NcsDummy.Chassis
{
 class K24 : ChassisBase
 {
  public override string ParameterNames_FileName
  {
   get
   {
    return @"SWTFSW04.DAT";
   }
  }
  public override string ParameterValues_FileName
  {
   get
   {
    return @"SWTPSW04.DAT";
   }
  }
 }
}
