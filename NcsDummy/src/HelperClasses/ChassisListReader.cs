using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// Reads the supported chassis from the NCS Expert Daten folder.
    /// </summary>
    public class ChassisListReader
    {
        /// <summary>
        /// Reads the chassis from the specified path to the NCS Expert Daten folder that contains the supported chassis.
        /// </summary>
        /// <param name="listitems">The ObjectCollection to which the chassis should be added.</param>
        /// <param name="ncsexpertdatenpath">The path to the NCS Expert Daten folder that contains the supported chassis.</param>
        public void Read(ComboBox.ObjectCollection listitems, string ncsexpertdatenpath)
        {
            try
            {
                // The file name is upper-cased before matching, so the pattern only needs
                // upper-case letters; the number group takes all the digits, e.g. "SWTFSW194.DAT"
                // gives "194", and the rest of the name is not required to match.
                var regexswt = new Regex(@"SWT(?<type>(F|P))SW(?<number>[0-9]+)\.DAT");
                foreach (var chassispath in Directory.GetDirectories(ncsexpertdatenpath))
                {
                    // Only the first matching file in a chassis folder is used, so each folder
                    // adds at most one item.
                    foreach (var filename in Directory.GetFiles(chassispath))
                    {
                        // look for the SWTFSW194.DAT and SWTPSW50.DAT files
                        var match = regexswt.Match(Path.GetFileName(filename).ToUpper());
                        if (match.Success)
                        {
                            listitems.Add(new ChassisListItem(Path.GetFileName(chassispath).ToUpper(), match.Groups["number"].Value));
                            break;
                        }
                    }
                }
                // Count includes items already in the collection before this call, since it is not
                // cleared here.
                if (listitems.Count > 0)
                    Log.AppendLine($"Successfully loaded {listitems.Count} supported chassis.", LogSeverity.Info);
                else
                    Log.AppendLine($"No supported chassis found. Make sure the NCS Expert DATEN path is correct.", LogSeverity.Warning);
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing folder, is logged on one line and leaves the
                // items added so far in place.
                Log.AppendLine($"An error occurred while reading the chassis: {ex.Message.Replace(Environment.NewLine, " ")}", LogSeverity.Error);
            }
        }
    }
}
