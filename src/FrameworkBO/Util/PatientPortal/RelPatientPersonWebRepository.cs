using System;
using cyviRix.Prm.BusinessObject;
using Neo.Core;

namespace FrameworkBO.Util.PatientPortal
{
    /// <summary>The portal access people have to patients' records (rows of RelPatientPersonWeb), in one context.</summary>
    public class RelPatientPersonWebRepository
    {
        private readonly ObjectContext context;

        public RelPatientPersonWebRepository(ObjectContext context)
        {
            this.context = context;
        }

        /// <summary>The person's active access to the patient, made or made active again.</summary>
        public RelPatientPersonWeb CreateActivateRelationship(Guid patientUid, Guid personUid)
        {
            RelPatientPersonWeb relationship = Find(patientUid, personUid) ?? context.CreateObject<RelPatientPersonWeb>();
            relationship.PatientUid = patientUid;
            relationship.PersonUid = personUid;
            relationship.Active = true;
            relationship.Inactive = (int)RelPatientPersonWeb.Inactives.None;
            return relationship;
        }

        /// <summary>Ends the person's access to the patient for the reason given; null when there is none.</summary>
        public RelPatientPersonWeb DisableRelationship(Guid personUid, Guid patientUid, RelPatientPersonWeb.Inactives reason)
        {
            RelPatientPersonWeb relationship = Find(patientUid, personUid);
            if (relationship != null)
            {
                relationship.Active = false;
                relationship.Inactive = (int)reason;
            }
            return relationship;
        }

        private RelPatientPersonWeb Find(Guid patientUid, Guid personUid)
        {
            var fetch = new FetchSpecification<RelPatientPersonWeb>();
            fetch.Qualifier = Qualifier.Format("PatientUid = {0} AND PersonUid = {1}", patientUid, personUid);
            return context.GetObject<RelPatientPersonWeb>(fetch);
        }
    }
}
