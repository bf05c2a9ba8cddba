/*
 * Declares the chart printing calls a client makes to the application server. Three calls return
 * raw bytes, two return a ReturnData, and the async variant returns a Guid. An attachment is read
 * in slices through GetAttachmentChunk and removed through DeleteCompleteChartAttachment, both
 * keyed by the attachment Guid.
 */
using System;
using System.Collections.Specialized;
using cyviRix.Framework.Security;
using cyviRix.FrameworkBO.Util.DisclosureReason;
using cyviRix.FrameworkBO.Util.ServerCustomChartPrintDtos;
using cyviRix.Prm.BusinessObject.ListCustomNotePrint;
using TXTextControl;

namespace cyviRix.FrameworkBO.Interfaces.ClientEndpoints
{
    /// <summary>Charts printed on the application server, and the disclosures recorded for them.</summary>
    public interface ICustomChartPrintClientEndpoint
    {
        byte[] PrintPatientChartFromPortal(CustomNoteParameters parms, Guid patientUid, Guid visitUid, string disclosure);

        /// <summary>
        /// disclosure defaults to null, so callers may leave it out; PrintPatientChartFromPortal
        /// has no default and must be given it.
        /// </summary>
        byte[] PrintOneChart(CustomNoteParameters parms, Guid patientUid, Guid visitUid, string disclosure = null);

        /// <summary>
        /// binaryStreamType defaults to TXTextControl's AdobePDF; the record-disclosure variant
        /// below has the same default.
        /// </summary>
        ReturnData PrintChart(Guid patientUid, Guid visitUid, CustomNoteParameters parms, DiscloseAuditData dad, AuditData auditData, BinaryStreamType binaryStreamType = BinaryStreamType.AdobePDF);

        ReturnData PrintChartWithRecordDisclosure(Guid patientUid, Guid visitUid, CustomNoteParameters parms, RecordDisclosureAuditCreationData rdacd, AuditData auditData, BinaryStreamType binaryStreamType = BinaryStreamType.AdobePDF);

        /// <summary>
        /// Unlike the two synchronous variants it takes no binaryStreamType, but adds a zip file
        /// password and the disclosure header and footer parameters.
        /// </summary>
        Guid PrintChartWithRecordDisclosureAsync(Guid patientUid, Guid visitUid, CustomNoteParameters parms, RecordDisclosureAuditCreationData rdacd, AuditData auditData, string zipFilePassword, NameValueCollection disclosureHeaderFooterParameters);

        bool DeleteCompleteChartAttachment(Guid attachmentUid);

        DocumentData AddDisclosureHeaderAndFooter(DocumentData documentData, NameValueCollection disclosureParameters, BinaryType returnType);

        /// <summary>
        /// startIndex and chunkSize pick which slice of the attachment's bytes comes back.
        /// </summary>
        byte[] GetAttachmentChunk(Guid attachmentUid, int startIndex, int chunkSize);
    }
}
