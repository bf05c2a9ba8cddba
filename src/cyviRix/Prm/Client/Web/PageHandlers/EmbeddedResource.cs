/*
 * Serves small images to the embedded browser from one of three sources, tried in order: a file
 * named by FileName, an entry of the application's menu toolbar image list chosen by ToolbarIndex,
 * or a resource embedded in a named assembly. The first query value present wins, and the later
 * ones are ignored. The content type comes from the file extension for files, is fixed to PNG for
 * toolbar images, and for embedded resources is looked up from the resource name's extension, with
 * BMP as the fallback.
 */
using System;
using System.IO;
using System.Drawing;
using cyviRix.Prm.WebBrowser;
using cyviRix.Prm.WebBrowser.Protocol;
using cyviRix.Framework.Util;
using cyviRix.Prm.Client.Data;

namespace cyviRix.Prm.Client.Web.PageHandlers
{
    public class EmbeddedResource : ICyviRixPage
    {
        public EmbeddedResource()
        {
        }

        public void Request(ICyviRixRequest Request, ICyviRixResponse Response)
        {
            string filename = Request.QueryString["FileName"];
            if (!string.IsNullOrEmpty(filename))
            {
                // The extension is used verbatim as the image subtype. For example, "logo.png"
                // gives image/png and "x.jpg" gives image/jpg.
                string fileExtension = Path.GetExtension(filename).TrimStart('.');
                Response.ContentType = string.Format("image/{0}", fileExtension);
                string resourcePath;
                Response.BinaryWrite(WebFileReader.GetFileAsByteArray(filename, out resourcePath));

                return;
            }

            string toolbarIndexValue = Request.QueryString["ToolbarIndex"];
            if (!string.IsNullOrEmpty(toolbarIndexValue))
            {
                // A value that fails to convert to an integer ends the request with no output.
                int toolbarIndex = -1;
                try
                {
                    toolbarIndex = Convert.ToInt32(toolbarIndexValue);
                }
                catch
                {
                    return;
                }

                // The toolbar image is re-encoded as PNG whatever its original format.
                using (Image image = PrmApplication.ApplicationContext.MenuToolbarImageList.Images[toolbarIndex])
                {
                    using (MemoryStream imgStream = new MemoryStream())
                    {
                        image.Save(imgStream, System.Drawing.Imaging.ImageFormat.Png);
                        Response.ContentType = "image/png";
                        Response.BinaryWrite(imgStream.ToArray());
                        imgStream.Close();
                    }
                }

                return;
            }

            // Both values are passed straight to the resource loader. The name's extension later
            // selects the content type.
            string name = Request.QueryString["ResourceName"];
            string assemblyName = Request.QueryString["AssemblyName"];
            
            using (Stream resource = ResourceLoader.GetEmbeddedResource(name, assemblyName))
            {
                // A writable stream is sent whole under image/bmp without looking at the name's
                // extension.
                if (resource.CanWrite)
                {
                    byte[] buffer = new byte[resource.Length];
                    resource.Read(buffer, 0, buffer.Length);

                    Response.ContentType = "image/bmp";
                    Response.BinaryWrite(buffer);
                    return;
                }

                string contentType = "image/bmp";
                // The extension is taken from the last dot of the name and compared ignoring case.
                // For example, "Icons.Save.PNG" gives ".png" and image/png. Unknown extensions
                // fall back to image/bmp. A name with no dot makes LastIndexOf return -1, and
                // Substring then throws.
                switch (name.Substring(name.LastIndexOf(".")).ToLower())
                {
                    case ".bmp":
                        contentType = "image/bmp";
                        break;

                    case ".gif":
                        contentType = "image/gif";
                        break;

                    case ".ico":
                        contentType = "image/x-icon";
                        break;

                    case ".icon":
                        contentType = "image/x-icon";
                        break;

                    case ".jfif":
                        contentType = "image/jpeg";
                        break;

                    case ".jpe":
                        contentType = "image/jpeg";
                        break;

                    case ".jpg":
                        contentType = "image/jpeg";
                        break;

                    case ".jpeg":
                        contentType = "image/jpeg";
                        break;

                    case ".png":
                        contentType = "image/png";
                        break;

                    default:
                        contentType = "image/bmp";
                        break;
                }

                // The whole resource is read into a buffer sized from the stream length and
                // written in one piece.
                byte[] bitmapBuffer = new byte[resource.Length];
                int readSize = resource.Read(bitmapBuffer, 0, bitmapBuffer.Length);

                Response.ContentType = contentType;
                Response.BinaryWrite(bitmapBuffer);
                resource.Close();
            }
        }
    }
}
