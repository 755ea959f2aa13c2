/*
 * Pairs a chassis string with a number string in a mutable struct whose ToString yields only the
 * chassis, so list displays omit the number.
 */
namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// struct representing a chassis list item
    /// </summary>
    public struct ChassisListItem
    {
        string _chassis;
        string _number;

        public ChassisListItem(string chassis, string number)
        {
            _chassis = chassis;
            _number = number;
        }
        public string Chassis { get { return _chassis; } set { _chassis = value; } }
        public string Number { get { return _number; } set { _number = value; } }
        public override string ToString()
        {
            return _chassis;
        }
    }
}
