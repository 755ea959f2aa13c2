/*
 * Checks a chosen folder path, logs the outcome, and returns the path with a trailing backslash,
 * or null when it is empty or does not exist.
 */
using System;
using System.IO;

namespace NcsDummy.HelperClasses
{
	public class NcsExpertPathReader
	{
		#region Public Methods

		public string Read(string ncsexpertpath)
		{
			if (!string.IsNullOrEmpty(ncsexpertpath) && Directory.Exists(ncsexpertpath))
			{
				// E.g. "C:\DATEN" becomes "C:\DATEN\", while a path already ending in a backslash
				// is left as is.
				ncsexpertpath += ncsexpertpath.EndsWith("\\") ? string.Empty : "\\";
				Log.AppendLine(string.Format("Selected path to NCS Expert DATEN folder \"{0}\".", ncsexpertpath), LogSeverity.Info);
				return ncsexpertpath;
			}
			else
			{
				Log.AppendLine("Please select a valid path to the NCS Expert DATEN folder.", LogSeverity.Error);
				return null;
			}
		}

		#endregion Public Methods
	}
}
