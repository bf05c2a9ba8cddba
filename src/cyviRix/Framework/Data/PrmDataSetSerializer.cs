using System;
using System.Data;
using Neo.Core;

namespace cyviRix.Framework.Data
{
    /// <summary>
    /// The DataSet a server task answered with. Its tables are named after the entities they hold,
    /// so they can be loaded into an object context.
    /// </summary>
    public class PrmDataSetSerializer : IDisposable
    {
        private DataSet dataSet;

        public PrmDataSetSerializer(DataSet dataSet)
        {
            this.dataSet = dataSet;
        }

        /// <summary>A copy of the answer that the caller owns.</summary>
        public DataSet LoadIntoNewDataSet()
        {
            return dataSet.Copy();
        }

        /// <summary>Loads the answer's rows into the context and returns the entities of its first table.</summary>
        public object LoadIntoObjectStore(ObjectContext objectContext, bool replaceExisting, bool acceptChanges)
        {
            return objectContext.FetchEntityList(dataSet, replaceExisting, acceptChanges);
        }

        public void Dispose()
        {
            dataSet?.Dispose();
            dataSet = null;
        }
    }
}
