using System.Collections;
using System.Data;

namespace cyviRix.Framework.Service
{
    /// <summary>What the application server reports about itself: its threads and named values.</summary>
    public class AppServerStatistics
    {
        public AppServerStatistics(DataTable threadTable, Hashtable propertyValues)
        {
            ThreadTable = threadTable;
            PropertyValues = propertyValues;
        }

        /// <summary>The server process's threads, a row each.</summary>
        public DataTable ThreadTable { get; private set; }

        /// <summary>Named facts about the server; every value is a string.</summary>
        public Hashtable PropertyValues { get; private set; }
    }
}
