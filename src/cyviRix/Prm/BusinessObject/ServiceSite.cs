using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A place where care is given, with its phones.
    /// </summary>
    public class ServiceSite : EntityObject
    {
        public Phone Phone1
        {
            get { return GetRelatedObject<Phone>("Phone1Uid"); }
        }

        public Phone Phone2
        {
            get { return GetRelatedObject<Phone>("Phone2Uid"); }
        }

        public Guid Phone1Uid
        {
            get { return GetColumnValue<Guid>("Phone1Uid"); }
        }

        public Guid Phone2Uid
        {
            get { return GetColumnValue<Guid>("Phone2Uid"); }
        }
    }
}
