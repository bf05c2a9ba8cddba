/*
 * Collects a mouse-drawn signature into a 400 by 120 bitmap shown in a picture box. Mouse down
 * stores the start point, each move while the button is held draws a 2-pixel black line from the
 * stored point and advances it, and mouse up ends the stroke. Save then encodes the bitmap as a
 * GIF into a new ProviderSignature in the caller's context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;
using Neo.Core;

namespace cyviRix.Prm.Client.UI.PrmGeneralForms
{
    /// <summary>Lets the provider draw today's signature with the mouse and saves it.</summary>
    public class CaptureSignature : PrmForm
    {
        /// <summary>
        /// The picture box shows the image unscaled at its top-left corner, so mouse coordinates
        /// map one to one to bitmap pixels; strokes beyond 400 by 120 are clipped.
        /// </summary>
        private readonly Bitmap signature = new Bitmap(400, 120);
        private readonly PictureBox pad = new PictureBox { Dock = DockStyle.Fill, BackColor = Color.White };
        private readonly CheckBox checkPermanent = new CheckBox { Text = "Keep as my permanent signature", Dock = DockStyle.Bottom };
        /// <summary>
        /// Null between strokes, which stops mouse movement without a pressed button from drawing.
        /// </summary>
        private Point? last;

        public CaptureSignature(bool allowPermanent)
        {
            Text = "Signature";
            ClientSize = new Size(400, 200);
            StartPosition = FormStartPosition.CenterScreen;
            using (Graphics g = Graphics.FromImage(signature))
            {
                // A new Bitmap starts fully transparent; clearing it to white gives the saved GIF
                // a white background.
                g.Clear(Color.White);
            }
            pad.Image = signature;
            pad.MouseDown += (s, e) => last = e.Location;
            pad.MouseUp += (s, e) => last = null;
            pad.MouseMove += Pad_MouseMove;
            checkPermanent.Visible = allowPermanent;
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(pad);
            Controls.Add(checkPermanent);
            Controls.Add(ok);
            Controls.Add(cancel);
            CancelButton = cancel;
        }

        /// <summary>When set, the dialog says that a signature is required.</summary>
        public bool SignatureRequired
        {
            get { return Text.EndsWith("(required)"); }
            set { Text = value ? "Signature (required)" : "Signature"; }
        }

        /// <summary>Saves the drawn signature as a GIF for the provider and returns its uid.</summary>
        public Guid Save(ObjectContext objectContext, Guid providerUid)
        {
            // No SaveChanges is called here; the new object stays in objectContext for the caller
            // to save.
            ProviderSignature providerSignature = new ProviderSignatureFactory(objectContext).CreateObject();
            providerSignature.ProviderUid = providerUid;
            providerSignature.IsPermanentSignature = checkPermanent.Checked;
            using (var stream = new MemoryStream())
            {
                signature.Save(stream, ImageFormat.Gif);
                providerSignature.Signature = stream.ToArray();
            }
            providerSignature.IsImage = true;
            return providerSignature.ProviderSignatureUid;
        }

        private void Pad_MouseMove(object sender, MouseEventArgs e)
        {
            if (last == null)
            {
                return;
            }
            using (Graphics g = Graphics.FromImage(signature))
            using (var pen = new Pen(Color.Black, 2))
            {
                g.DrawLine(pen, last.Value, e.Location);
            }
            last = e.Location;
            // Drawing into the bitmap does not repaint the picture box, so it is invalidated after
            // each segment.
            pad.Invalidate();
        }
    }
}
