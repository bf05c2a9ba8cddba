using System.IO;
using System.Xml;
using System.Xml.Xsl;

namespace XmlRender
{
    /// <summary>Turns XML into HTML through one of the style sheets shipped with the program.</summary>
    public static class RenderXmlToHtml
    {
        public enum XslTransformType
        {
            /// <summary>XmlRender/Original.xsl: the document as an indented outline.</summary>
            Original
        }

        public static string Render(XmlDocument document, XslTransformType transformType)
        {
            var transform = new XslCompiledTransform();
            using (Stream xsl = typeof(RenderXmlToHtml).Assembly.GetManifestResourceStream("XmlRender." + transformType + ".xsl"))
            using (XmlReader reader = XmlReader.Create(xsl))
            {
                transform.Load(reader);
            }
            using (var html = new StringWriter())
            {
                transform.Transform(document, null, html);
                return html.ToString();
            }
        }
    }
}
