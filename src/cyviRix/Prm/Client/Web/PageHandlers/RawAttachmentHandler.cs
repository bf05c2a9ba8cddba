/*
 * Writes the stored bytes of one raw attachment, found by the AttachmentUid query value, under an
 * image/jpeg header whatever the content actually is. An empty uid or an unknown record produces
 * no output.
 */
using System;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.Prm.Client.UtilityLibrary;


namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class RawAttachmentHandler : ICyviRixPage
    {
        public RawAttachmentHandler()
        {
        }

        public void Request(ICyviRixRequest Request, ICyviRixResponse Response)
        {
            string attachmentUid = Request.QueryString["AttachmentUid"];
            if (!Uty.IsStringEmpty(attachmentUid))
            {
                RawAttachmentFactory attachmentFactory = new RawAttachmentFactory(Request.ObjectContext);
                // A malformed uid string makes the Guid constructor throw before any lookup.
                RawAttachment att = attachmentFactory.FindObject(new Guid(attachmentUid));
                if (att != null)
                {
                    Response.ContentType = "image/jpeg";
                    Response.BinaryWrite(att.AttachmentContent);
                }
            }
        }
    }
}
