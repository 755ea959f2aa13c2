using System.Windows.Forms;
using NcsDummy.HelperClasses;

namespace NcsDummy
{
	public enum LogSeverity
	{
		Info,
		Warning,
		Error
	}

	/// <summary>
	/// Writes the program's messages to the log list of the main window, which hands its ListView
	/// over at start. The icon of a line is the image key named after its severity.
	/// </summary>
	public static class Log
	{
		#region Properties

		public static ListView ListView { get; set; }

		#endregion Properties

		#region Methods

		public static void AppendLine(string message, LogSeverity severity)
		{
			AppendLine(message, severity, null);
		}

		/// <summary>
		/// A line with a path opens that file when double-clicked in the log.
		/// </summary>
		public static void AppendLine(string message, LogSeverity severity, string path)
		{
			var item = new LogListViewItem();
			item.Text = message;
			item.Path = path;
			item.ImageKey = severity.ToString().ToLower();
			ListView.Items.Add(item);
			item.EnsureVisible();
		}

		#endregion Methods
	}
}
