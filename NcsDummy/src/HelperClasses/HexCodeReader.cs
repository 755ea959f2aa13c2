/*
 * Collects a fixed number of integer values into a Hex code and judges the code when the last
 * value arrives. Read returns NotRead until the buffer is full, then resets the index so the next
 * call starts a new code.
 */
using System;

namespace NcsDummy.HelperClasses
{
 public class HexCodeReader
 {
  public enum States { NotRead, Invalid, Read }
  private Hex _hexcode;
  private int _hexcode_index;
  public HexCodeReader(int hexcode_length)
  {
   _hexcode = new Hex(new int[hexcode_length]);
   _hexcode_index = -1;
  }
  public Hex HexCode
  {
   get
   {
    return (Hex)_hexcode.Clone();
   }
  }
  public States Read(int hexint)
  {
   if (_hexcode.Length == 0)
    throw new Exception("HexCodeReader not properly initialized. Cannot process read character.");
   #region reset
   if (_hexcode_index == -1)
    _hexcode.Reset();
   #endregion
   _hexcode_index++;
   _hexcode.HexIntArray[_hexcode_index] = hexint;
   if (_hexcode_index == _hexcode.Length - 1)
   {
    Reset();
    #region check for empty hex code ("00 00")
    bool empty = true;
    foreach (int i in _hexcode.HexIntArray)
     if (i != 0) empty = false;
    #endregion
    char c = (char)hexint;
    #region valid characters
    // With length 2, reading 0x05 then 0x01 gives Read, while 0x00, 0x00 (empty) and 0x05, 0x41
    // (last value not a control character) both give Invalid.
    if (empty == false && char.IsControl(c)) return States.Read;
    #endregion
    return States.Invalid;
   }
   return States.NotRead;
  }
  public void Reset()
  {
   _hexcode_index = -1;
  }
  public bool IsReset
  {
   get
   {
    return (_hexcode_index == -1);
   }
  }
 }
}
