namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>A typed value of a <see cref="ControlContext"/> setting.</summary>
    public class ControlContextValue
    {
        public ControlContextValue(object value)
        {
            Value = value;
        }

        public object Value { get; private set; }
    }
}
