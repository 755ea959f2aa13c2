/*
 * Extends the WinForms list view item with a settable Path string held in a private field.
 */
using System.Windows.Forms;

namespace NcsDummy.HelperClasses
{
    public class LogListViewItem : ListViewItem
    {
        private string _path;
        public string Path { get { return _path; } set { _path = value; } }
    }
}
