namespace NcsDummy.HelperClasses
{
    /// <summary>
    /// A block that carries on the data of the parameter before it; its data lies as in a
    /// parameter block of type 10: length at byte 3, data from byte 5.
    /// </summary>
    public class ModuleParameterContinuation
    {
        private EcuData _ecudata;
        public EcuData EcuData { get { return _ecudata; } }

        public ModuleParameterContinuation(byte[] bytes)
        {
            _ecudata = new EcuData(bytes, 5, bytes[3]);
        }
    }
}
