using System.Collections.Generic;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.Framework.Utility
{
    /// <summary>
    /// Combining services: the procedures of several superbills charged as one.
    /// </summary>
    public class CombinedServicesHelper
    {
        /// <summary>
        /// A superbill whose first procedure is the combined (target) service, with the source
        /// procedures combined into it.
        /// </summary>
        public class CombinedSuperbill
        {
            /// <summary>
            /// The target superbill and its combined procedure.
            /// </summary>
            public CombinedSuperbill(Superbill superbill, List<SuperbillProcedure> sourceSuperbillProcedureList)
            {
                Superbill = superbill;
                SourceSuperbillProcedureList = sourceSuperbillProcedureList;
            }

            /// <summary>
            /// The target superbill.
            /// </summary>
            public Superbill Superbill { get; private set; }

            /// <summary>
            /// The procedures combined into the target.
            /// </summary>
            public List<SuperbillProcedure> SourceSuperbillProcedureList { get; private set; }
        }
    }
}
