/*
 * Builds a description string one character at a time until a control character arrives. Read
 * opens a new buffer whenever the index is -1, so after Reset the old text stays readable through
 * Description until the next Read.
 */
using System;
using System.Linq;
using System.Text;

namespace NcsDummy.HelperClasses
{
 public class DescriptionReader
 {
  public enum States { Invalid, Reading }
  private StringBuilder _description;
  private int _description_index;
  public DescriptionReader()
  {
   _description = new StringBuilder();
   _description_index = -1;
  }
  public string Description
  {
   get
   {
    if (_description != null) return _description.ToString();
    return null;
   }
  }
  public States Read(int hexint)
  {
   if (_description == null)
    throw new Exception("DescriptionReader not properly initialized. Cannot process read character.");
   #region reset
   if (_description_index == -1)
    _description = new StringBuilder();
   #endregion
   _description_index++;
   // Appended before the check, so reading 'A', 'B', 0x00 leaves "AB\0" and returns Invalid.
   _description.Append((char)hexint);
   char c = (char)hexint;
   #region invalid characters
   if (char.IsControl(c))
   {
    Reset();
    return States.Invalid;
   }
   #endregion
   return States.Reading;
  }
  public void Reset()
  {
   _description_index = -1;
  }
  public bool IsReset
  {
   get
   {
    return (_description_index == -1);
   }
  }
 }
}
