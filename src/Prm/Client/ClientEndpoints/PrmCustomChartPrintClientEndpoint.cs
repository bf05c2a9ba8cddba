/*
 * Forwards chart-printing, disclosure and attachment operations to a remote task-manager client as
 * blocking calls. Each call is named by a string literal matching the method name, and the result
 * comes back typed through StartSyncTaskWithMethod. Arguments are forwarded in parameter order.
 * DeleteCompleteChartAttachment differs from the rest: it absorbs any exception from the call.
 */
using System;
using cyviRix.FrameworkBO.Interfaces.ClientEndpoints;
using cyviRix.Prm.BusinessObject.ListCustomNotePrint;
using cyviRix.Prm.Client.Interfaces;
using TXTextControl;
using System.Collections.Specialized;
using cyviRix.FrameworkBO.Util.ServerCustomChartPrintDtos;
using cyviRix.FrameworkBO.Util.DisclosureReason;
using cyviRix.Framework.Security;

namespace Prm.Client.ClientEndpoints
{
    public class PrmCustomChartPrintClientEndpoint : ICustomChartPrintClientEndpoint
    {
        /// <summary>
        /// The single injected dependency, used by every method; the class holds no other state.
        /// </summary>
        private readonly IPrmSyncTaskManagerClient<ICustomChartPrintClientEndpoint> prmSyncTaskManagerClient;

        public PrmCustomChartPrintClientEndpoint(IPrmSyncTaskManagerClient<ICustomChartPrintClientEndpoint> prmSyncTaskManagerClient)
        {
            this.prmSyncTaskManagerClient = prmSyncTaskManagerClient;
        }

        public byte[] PrintPatientChartFromPortal(CustomNoteParameters parms, Guid patientUid, Guid visitUid, string disclosure)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<byte[]>("PrintPatientChartFromPortal", parms, patientUid, visitUid, disclosure);
        }

        /// <summary>
        /// When disclosure is omitted, null is forwarded as is. Default values bind at the call
        /// site from the static type, so callers going through the interface get the interface's
        /// defaults, not this one.
        /// </summary>
        public byte[] PrintOneChart(CustomNoteParameters parms, Guid patientUid, Guid visitUid, string disclosure = null)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<byte[]>("PrintOneChart", parms, patientUid, visitUid, disclosure);
        }

        public ReturnData PrintChart(Guid patientUid, Guid visitUid, CustomNoteParameters parms, DiscloseAuditData dad, AuditData auditData, BinaryStreamType binaryStreamType = BinaryStreamType.AdobePDF)
        {
            // binaryStreamType defaults to AdobePDF, and the patient uid, visit uid and parameters
            // are forwarded in that order, which differs from the order used by the two byte-array
            // print methods above.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<ReturnData>("PrintChart", patientUid, visitUid, parms, dad, auditData, binaryStreamType);
        }

        public ReturnData PrintChartWithRecordDisclosure(Guid patientUid, Guid visitUid, CustomNoteParameters parms, RecordDisclosureAuditCreationData rdacd, AuditData auditData, BinaryStreamType binaryStreamType = BinaryStreamType.AdobePDF)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<ReturnData>("PrintChartWithRecordDisclosure", patientUid, visitUid, parms, rdacd, auditData, binaryStreamType);
        }

        public Guid PrintChartWithRecordDisclosureAsync(Guid patientUid, Guid visitUid, CustomNoteParameters parms, RecordDisclosureAuditCreationData rdacd, AuditData auditData, string zipFilePassword, NameValueCollection disclosureHeaderFooterParameters)
        {
            // This call blocks like the others until the remote operation returns. The Guid is
            // whatever that operation yields, and the zip password and header/footer collection
            // are passed through untouched.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<Guid>("PrintChartWithRecordDisclosureAsync", 
                patientUid, visitUid, parms, rdacd, auditData, zipFilePassword, disclosureHeaderFooterParameters);
        }

        public bool DeleteCompleteChartAttachment(Guid attachmentUid)
        {
            // Any exception from the remote call is discarded and execution falls through to
            // return true, so false is returned only when the remote call itself returns false.
            try
            {
                return prmSyncTaskManagerClient.StartSyncTaskWithMethod<bool>("DeleteCompleteChartAttachment", attachmentUid);
            }
            catch
            {
            }
            return true;
        }

        public DocumentData AddDisclosureHeaderAndFooter(DocumentData documentData, NameValueCollection disclosureParameters, BinaryType returnType)
        {
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<DocumentData>("AddDisclosureHeaderAndFooter", documentData, disclosureParameters, returnType);
        }

        public byte[] GetAttachmentChunk(Guid attachmentUid, int startIndex, int chunkSize)
        {
            // The start index and chunk size are forwarded without range checks, so any bounds
            // handling is left to the remote side.
            return prmSyncTaskManagerClient.StartSyncTaskWithMethod<byte[]>("GetAttachmentChunk", attachmentUid, startIndex, chunkSize);
        }
    }
}
