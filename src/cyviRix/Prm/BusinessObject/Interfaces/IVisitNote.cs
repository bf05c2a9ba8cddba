using System;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject.Interfaces
{
    /// <summary>
    /// The note of a visit being written.
    /// </summary>
    public interface IVisitNote
    {
        /// <summary>The visit.</summary>
        Visit Visit { get; }

        /// <summary>The visit.</summary>
        Guid VisitUid { get; }

        /// <summary>The patient.</summary>
        Guid PatientUid { get; }

        /// <summary>The date of the visit.</summary>
        DateTime VisitDate { get; }

        /// <summary>The rendering provider.</summary>
        Guid ProviderRenderingUid { get; }

        /// <summary>True when services added are linked to the visit's diagnoses.</summary>
        bool AutoLinkDxCpt { get; }

        /// <summary>The login of the user writing the note.</summary>
        string LoginName { get; }

        /// <summary>True once the note was completed.</summary>
        bool IsCompleted { get; }

        /// <summary>The context the note is written in.</summary>
        ObjectContext ObjectContext { get; }
    }
}
