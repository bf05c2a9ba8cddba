using System.IO;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Xsl;
using cyviRix.Prm.BusinessObject;

namespace cyviRix.FrameworkBO
{
    /// <summary>
    /// A patient education form kept as XML (McKesson content). Its stylesheet, named by the XML's
    /// xml-stylesheet instruction, is the attachment of that file name in the same attachment group.
    /// </summary>
    public class McKessonEduForm
    {
        private readonly Attachment stylesheet;

        public McKessonEduForm(ListEduForm eduForm)
        {
            Attachment attachment = eduForm.Attachment;
            XmlDoc = new XmlDocument { XmlResolver = null };
            XmlDoc.Load(new MemoryStream(attachment.RawAttachment.AttachmentContent));
            XmlProcessingInstruction instruction = XmlDoc.SelectSingleNode("processing-instruction('xml-stylesheet')") as XmlProcessingInstruction;
            Match href = instruction == null ? Match.Empty : Regex.Match(instruction.Data, "href\\s*=\\s*[\"']([^\"']+)[\"']");
            if (href.Success)
            {
                stylesheet = new AttachmentFactory(eduForm.Context).FindFirst("AttachmentGroupUid = {0} AND FileName = {1}", attachment.AttachmentGroupUid, href.Groups[1].Value);
            }
        }

        /// <summary>The form's XML.</summary>
        public XmlDocument XmlDoc { get; private set; }

        /// <summary>True when the form's stylesheet is there.</summary>
        public bool HasXsl
        {
            get { return stylesheet != null; }
        }

        /// <summary>The form as HTML: its XML transformed by its stylesheet.</summary>
        public string GetHTML()
        {
            XslCompiledTransform transform = new XslCompiledTransform();
            using (XmlReader reader = XmlReader.Create(new MemoryStream(stylesheet.RawAttachment.AttachmentContent)))
            {
                transform.Load(reader);
            }
            using (StringWriter html = new StringWriter())
            {
                transform.Transform(XmlDoc, null, html);
                return html.ToString();
            }
        }
    }
}
