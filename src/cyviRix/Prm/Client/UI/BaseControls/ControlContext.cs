using System.Collections.Generic;

namespace cyviRix.Prm.Client.UI.BaseControls
{
    /// <summary>Named settings handed to a control (for example "ListEditor" = true).</summary>
    public class ControlContext
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        /// <summary>Adds or replaces a setting.</summary>
        public void Add(string name, object value)
        {
            values[name] = value;
        }

        public bool Contains(string name)
        {
            return values.ContainsKey(name);
        }

        public void Clear()
        {
            values.Clear();
        }

        /// <summary>Copies every setting into <paramref name="target"/>; with <paramref name="overwrite"/> false the target's own values stay.</summary>
        public void Copy(ControlContext target, bool overwrite)
        {
            foreach (KeyValuePair<string, object> pair in values)
            {
                if (overwrite || !target.Contains(pair.Key))
                {
                    target.Add(pair.Key, pair.Value);
                }
            }
        }
    }
}
