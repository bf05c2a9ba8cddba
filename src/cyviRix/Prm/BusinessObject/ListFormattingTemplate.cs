using System;
using System.Xml;
using Neo.Core;

namespace cyviRix.Prm.BusinessObject
{
    /// <summary>
    /// A template that lays out a printed note: its text holds [Field] placeholders, its
    /// parameters (XML) the header, page numbers and logo.
    /// </summary>
    public class ListFormattingTemplate : EntityObject
    {
        private Guid headerTemplateUid;

        private string pageNumberLocation;

        private string pageNumberStyle;

        private bool suppressLogo;

        private bool qualifiesAsClinicalSummary;

        public Guid FormattingTemplateUid
        {
            get { return GetColumnValue<Guid>("FormattingTemplateUid"); }
        }

        /// <summary>
        /// The model's name.
        /// </summary>
        public string Name
        {
            get { return GetColumnValue<string>("Name"); }
            set { SetColumnValue("Name", value); }
        }

        /// <summary>
        /// The note type the template lays out.
        /// </summary>
        public Guid ClinicalNoteTypeUid
        {
            get { return GetColumnValue<Guid>("ClinicalNoteTypeUid"); }
        }

        /// <summary>
        /// What the template is for ("checkoutplan", ...).
        /// </summary>
        public string Purpose
        {
            get { return GetColumnValue<string>("Purpose"); }
        }

        /// <summary>
        /// The user the template belongs to; Guid.Empty for the practice's template.
        /// </summary>
        public Guid UserUid
        {
            get { return GetColumnValue<Guid>("UserUid"); }
        }

        public string Template
        {
            get { return GetColumnValue<string>("Template"); }
        }

        /// <summary>
        /// &lt;Parameters HeaderTemplateUid="" PageNumberLocation="" PageNumberStyle=""
        /// SuppressLogo="" ClinicalSummary=""/&gt;
        /// </summary>
        public string Parameters
        {
            get { return GetColumnValue<string>("Parameters"); }
        }

        public Guid HeaderTemplateUid
        {
            get { return headerTemplateUid; }
        }

        public string PageNumberLocation
        {
            get { return pageNumberLocation; }
        }

        public string PageNumberStyle
        {
            get { return pageNumberStyle; }
        }

        public bool SuppressLogo
        {
            get { return suppressLogo; }
        }

        /// <summary>
        /// True when a print of the template is the patient's clinical summary.
        /// </summary>
        public bool QualifiesAsClinicalSummary
        {
            get { return qualifiesAsClinicalSummary; }
        }

        /// <summary>
        /// Reads the template's parameters; missing ones take their defaults.
        /// </summary>
        public void ParseTemplateParameters()
        {
            XmlElement parameters = null;
            if (!string.IsNullOrEmpty(Parameters))
            {
                XmlDocument document = new XmlDocument();
                document.LoadXml(Parameters);
                parameters = document.DocumentElement;
            }
            string header = parameters == null ? "" : parameters.GetAttribute("HeaderTemplateUid");
            headerTemplateUid = header.Length == 0 ? Guid.Empty : new Guid(header);
            pageNumberLocation = parameters == null ? "" : parameters.GetAttribute("PageNumberLocation");
            pageNumberStyle = parameters == null ? "" : parameters.GetAttribute("PageNumberStyle");
            suppressLogo = parameters != null && parameters.GetAttribute("SuppressLogo") == "true";
            qualifiesAsClinicalSummary = parameters != null && parameters.GetAttribute("ClinicalSummary") == "true";
        }

        /// <summary>
        /// What the document is generated from (Patient, Visit, VisitProcedure, ObservationOrder).
        /// </summary>
        public string RootObjectType
        {
            get { return GetColumnValue<string>("RootObjectType"); }
            set { SetColumnValue("RootObjectType", value); }
        }

        /// <summary>
        /// The kind of attachment made (Guid.Empty: a generated document).
        /// </summary>
        public Guid AttachmentTypeUid
        {
            get { return GetColumnValue<Guid>("AttachmentTypeUid"); }
            set { SetColumnValue("AttachmentTypeUid", value); }
        }
    }
}
