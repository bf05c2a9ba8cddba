using System.Collections.Specialized;

namespace cyviRix.Framework.Util
{
    /// <summary>Named connection values; a missing name reads as null.</summary>
    public class NameObjectCollection : NameObjectCollectionBase
    {
        public void Add(string name, object value)
        {
            BaseAdd(name, value);
        }

        public object this[string name]
        {
            get { return BaseGet(name); }
            set { BaseSet(name, value); }
        }
    }
}
