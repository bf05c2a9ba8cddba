/*
 * Turns an HTML string into a scrolling top-down panel: first one label with the text stripped of
 * all markup, then one clickable link label for each anchor. Each call to LoadHtml rebuilds the
 * panel from scratch.
 */
using System;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace cyviRix.Prm.WebBrowser
{
    /// <summary>
    /// Shows a small HTML message: its text, and each link as a clickable link that raises
    /// <see cref="HyperlinkClick"/>.
    /// </summary>
    public class PrmHtmlView : UserControl
    {
        /// <summary>
        /// Group 1 is the quoted href and group 2 the anchor's inner text. Singleline lets that
        /// text span lines, and the lazy match ends it at the first closing tag.
        /// </summary>
        private static readonly Regex linkPattern = new Regex("<a\\s[^>]*href\\s*=\\s*['\"]([^'\"]*)['\"][^>]*>(.*?)</a>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private readonly FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown, AutoScroll = true, WrapContents = false };

        public event EventHandler<HyperlinkClickEventArgs> HyperlinkClick;

        public PrmHtmlView()
        {
            Controls.Add(panel);
        }

        /// <summary>The text the page shows, without its markup.</summary>
        public string DocumentText { get; private set; }

        public void LoadHtml(string html, bool clearHistory)
        {
            panel.Controls.Clear();
            // Anchors are removed before the tags are stripped, so link text is not repeated in
            // the label; for example, "Hi <a href='x'>go</a>" leaves "Hi".
            string withoutLinks = linkPattern.Replace(html, "");
            DocumentText = Regex.Replace(Regex.Replace(withoutLinks, "<br\\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]+>", "").Trim();
            // With a width limit of 560 and a height of 0, the text wraps at 560 pixels and can
            // grow to any height.
            panel.Controls.Add(new Label { Text = DocumentText, AutoSize = true, MaximumSize = new Size(560, 0) });
            foreach (Match match in linkPattern.Matches(html))
            {
                string href = match.Groups[1].Value;
                var link = new LinkLabel { Text = match.Groups[2].Value, AutoSize = true };
                // Each handler keeps the href of its own match, so a click reports the link that
                // was clicked.
                link.LinkClicked += (sender, e) => HyperlinkClick?.Invoke(this, new HyperlinkClickEventArgs(href));
                panel.Controls.Add(link);
            }
        }
    }
}
