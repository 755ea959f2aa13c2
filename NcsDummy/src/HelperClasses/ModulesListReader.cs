/*
 * Fills a combo box item collection with the upper-cased names of the files in a chassis directory
 * whose extension starts with C, and logs the result or the error.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace NcsDummy.HelperClasses
{
	public class ModulesListReader
	{
		public void Read(ComboBox.ObjectCollection listitems, string ncsexpertchassispath)
		{
			try
			{
				string[] files = Directory.GetFiles(ncsexpertchassispath, "*.C??");
				for (int i = 0; i < files.Length; i++)
				{
					listitems.Add(Path.GetFileName(files[i]).ToUpper());
				}
				// Count also includes any items the collection held before this call.
				if (listitems.Count > 0)
				{
					Log.AppendLine(string.Format("Successfully loaded {0} modules.", listitems.Count), LogSeverity.Info);
				}
				else
				{
					Log.AppendLine("No modules found.", LogSeverity.Warning);
				}
			}
			catch (Exception ex)
			{
				Log.AppendLine(string.Format("An error occurred while reading the modules: {0}", ex.Message.Replace(Environment.NewLine, " ")), LogSeverity.Error);
			}
		}
	}
}
