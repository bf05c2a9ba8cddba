/*
 * Collects, for each recipient provider related to the patient, the formatting models and CDA
 * sections to send, and renders that collection as an HTML table with find and remove buttons per
 * provider. The shared _recipientProviderList is read from the hosting control and filled on the
 * first GetHTML call. That call first adds documents linked to the patient's provider
 * relationships, then merges in documents chosen in each visit procedure's DPN xml and drops those
 * that send-document order actions mark as sent. Later GetHTML calls only re-read the
 * relationships and render the list. FindButton and RemoveButton receive the ids written into the
 * buttons and edit one provider's documents.
 */
using FrameworkBO.CL;
using FrameworkBO.FNC;
using cyviRix.Framework.RTF;
using cyviRix.Framework.Util;
using cyviRix.Framework.Xml;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.Interfaces;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.Mobile;
using cyviRix.Prm.Client.UI.PrmGeneralControls.FNC;
using log4net;
using Neo.Core;
using Neo.Core.Qualifiers;
using Neo.Core.Util;
using Neo.Framework;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Xml;

namespace cyviRix.Prm.Client.Web.External 
{
	/// <summary>
	/// Builds the patient/provider summary that lists, per recipient provider,
	/// the formatting models and CDA sections to be sent.
	/// </summary>
	public class PatientProviderRelationSummary : ExternalHandler 
    {
		#region Constructors

		/// <summary>
		/// Takes the recipient provider list and the visit from the hosting control.
		/// </summary>
		/// <param name="parentForm"></param>
		/// <param name="parentControl"></param>
		public PatientProviderRelationSummary(PrmDOForm parentForm, UserControl parentControl) : 
            base(parentForm, parentControl) 
        {
            // The factories created in the methods below use this context, except the visit
            // procedure lookups, which open their own.
            objectContext = parentForm.ObjectContext;
            // The form's Tag is the hosting control. The code handles a ControlVisitCheckout here
            // and otherwise treats it as a MobilePatientDashboard. Either host supplies the
            // recipient provider list and the visit whose uid is looked up.
            ControlVisitCheckout hostControlVisitCheckout = parentForm.Tag as ControlVisitCheckout;
            if (hostControlVisitCheckout != null)
            {
                // The list is taken as the host returns it. If it is null,
                // ProcessPatientProviderRelationship creates an empty one on the first GetHTML
                // call.
                _recipientProviderList = hostControlVisitCheckout.SummaryRecipientProviderList;
                VisitFactory visitFactory = new VisitFactory(objectContext);
                _visit = visitFactory.FindObject(hostControlVisitCheckout.VisitNote.VisitUid);
            }
            else
            {
                // Only two host types are handled, so the form's Tag must be one of them. Any
                // other Tag makes this cast null and the next line throws.
                MobilePatientDashboard mobilePatientDashboard = parentForm.Tag as MobilePatientDashboard;
                _recipientProviderList = mobilePatientDashboard.SummaryRecipientProviderList;
                VisitFactory visitFactory = new VisitFactory(objectContext);
                _visit = visitFactory.FindObject(mobilePatientDashboard.VisitUid);
            }
        }

        /// <summary>
        /// </summary>
        /// <param name="parentForm"></param>
        /// <param name="parentControl"></param>
        public PatientProviderRelationSummary(PrmForm parentForm, UserControl parentControl) 
            : base(parentControl) 
        {
        }

		#endregion Constructors 

		#region Protected/Private Methods

		/// <summary>
		/// Writes the opening tag of a summary row and flips the caller's flag, so consecutive
		/// calls alternate the background. Starting from false, the first row is whitesmoke, the
		/// second white, the third whitesmoke again.
		/// </summary>
		protected void GenerateRowHeader(StringBuilder sb, ref bool oddRow)
        {
            sb.AppendFormat(
                "<tr class='small' bgcolor='{0}' onmouseover='hiliteRow(\"small\",\"#cccccc\");' onmouseout='setTrBgColor(this);'>",
                oddRow ? "white" : "whitesmoke");
            // The flag is passed by ref, so the toggle carries over to the caller's next call.
            oddRow = !oddRow;
        }

        #endregion Protected/Private Methods 

        #region Extensions of base Methods

        /// <summary>
        /// Cache for PatientUid. Guid.Empty means "not resolved", so a URL without a parsable uid
        /// is parsed again on each read.
        /// </summary>
        private Guid patientUid = Guid.Empty;

        /// <summary>
        /// Reads the PatientUid query parameter from the hosting web browser's URL and caches the
        /// first successful parse.
        /// </summary>
        private Guid PatientUid
        {
            get
            {
                if (patientUid != Guid.Empty)
                    return patientUid;

                // Only a PrmWebBrowser parent supplies a URL. With any other parent the property
                // returns Guid.Empty.
                WebBrowser.PrmWebBrowser webBrowser = parentControl as WebBrowser.PrmWebBrowser;

                if (webBrowser != null)
                {
                    Uri uri = webBrowser.axWebBrowser.Url;

                    String token = "PatientUid";
                    String query = uri.Query;
                    // LastIndexOf makes the last occurrence of the token win if the query repeats
                    // it.
                    int idx = query.LastIndexOf(token);

                    if (idx != -1)
                    {

                        // The value ends at the next '&' after the token, or at the end of the
                        // query when the parameter comes last.
                        int end = query.IndexOf("&", idx);
                        // The offset skips the token and the '=' after it. For
                        // "?a=1&PatientUid=X&b=2" the value starts 11 characters past the 'P' and
                        // runs up to the following '&', giving "X".
                        int offset = token.Length + 1;

                        // No '&' follows, so the parameter is last and everything after the '=' is
                        // taken.
                        if (end == -1)
                            query = query.Substring(idx + offset);
                        else
                            query = query.Substring(idx + offset, end - (idx + offset));
                    }

                    // When the token is absent, the whole query is kept. Stripping '?' lets a
                    // query that is just "?<guid>" still parse.
                    query = query.Replace("?", "");

                    // TryParse already sets the out value to Guid.Empty on failure, so the cache
                    // stays unresolved and the next read retries.
                    if (!Guid.TryParse(query, out patientUid))
                        patientUid = Guid.Empty;
                }

                return patientUid;
            }

        }

        /// <summary>
        /// Per-recipient summary entries that GetHTML renders and that FindButton, RemoveButton and
        /// the merge methods modify. A recipient is a provider or a medical services provider uid.
        /// </summary>
        List<SummaryRecipientProvider> _recipientProviderList;
        Visit _visit;
        /// <summary>
        /// Makes the loading and merging in GetHTML run once per instance. Later calls render the
        /// list as edited since then.
        /// </summary>
        bool checkedForProviderDocumentList = false;
        string bgcolor = UIStandard.WebBackgroudColorTag;

        /// <summary>
        /// Clears the documents of the recipient provider whose remove button was clicked.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool RemoveButton(string id)
        {
            //strip of "-d" in ID
            id = id.Substring(0, id.Length - 2);

            // A malformed id leaves uid as Guid.Empty. Providers are only added with non-empty
            // uids, so nothing then matches and the method returns false.
            Guid uid = Guid.Empty;
            Guid.TryParse(id, out uid);

            // Only the first provider with the uid is cleared.
            foreach (SummaryRecipientProvider recipientProvider in _recipientProviderList)
            {
                if (recipientProvider.RecipientProviderUid == uid)
                {
                    // Clearing keeps the provider row. GetHTML then shows "&nbsp;" for its
                    // documents.
                    recipientProvider.FormattingCDADocumentList.Clear();

                    // True tells the caller the summary changed.
                    return true;
                }
            }
            // No provider with this uid exists in the summary.
            return false;
        }

        /// <summary>
        /// Lets the user pick the formatting models/CDA sections for the recipient provider
        /// whose find button was clicked.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public bool FindButton(string id)
        {
            // The find button's id is the bare recipient uid, so no suffix is stripped here,
            // unlike RemoveButton.
            Guid uid = Guid.Empty;
            Guid.TryParse(id, out uid);

            using (FindTextControl findProviderDocument = new FindTextControl())
            {
                // Configures a multi-select picker over formatting models and CDA sections. The
                // context entries give the root object types it is opened for.
                findProviderDocument.FindTableName = "FindFormattingModelCDA";
                findProviderDocument.MultiSelect = true;
                findProviderDocument.ControlContext.Add("RootObjectType", "Visit");
                findProviderDocument.ControlContext.Add("RootObjectTypeAlt", "Patient");

                // Preselected items are numbered from 1 in their current list order.
                int order = 0;
                SummaryRecipientProvider recipientProvider = null;
                // Locates the provider whose button was clicked. The first match wins.
                foreach (SummaryRecipientProvider item in _recipientProviderList)
                {
                    if (item.RecipientProviderUid == uid)
                    {
                        recipientProvider = item;
                        break;
                    }
                }
                // Preloads the dialog with the provider's current documents so they appear
                // selected.
                foreach (SummaryFormattingCDADocument d in recipientProvider.FormattingCDADocumentList)
                {
                    order += 1;
                    SelectedItem selectedItem = new SelectedItem();
                    // A CDA entry is keyed by its section uid when it has one. Any other entry is
                    // keyed by its template uid, which matches the key the dialog returns for that
                    // row.
                    if (d.IsCDA == true && d.CDASectionUid != Guid.Empty)
                    {
                        selectedItem.GuidKey = d.CDASectionUid;
                    }
                    else
                    {
                        selectedItem.GuidKey = d.FormattingTemplateUid;
                    }
                    selectedItem.Name = d.Name;
                    selectedItem.Order = order;
                    findProviderDocument.SelectedItems.Add(selectedItem);
                }
                // Only a confirmed dialog changes the summary. Cancelling leaves the provider's
                // documents as they were.
                if (findProviderDocument.ShowDialog("", true))
                {
                    ViewFindFormattingModelCDAFactory viewFactory = new ViewFindFormattingModelCDAFactory(objectContext);
                    // The list is replaced, not merged. Every entry is rebuilt from the dialog's
                    // selection, so items the user deselected disappear. Reselected items lose
                    // container or referral values set by the earlier merge.
                    recipientProvider.FormattingCDADocumentList = new List<SummaryFormattingCDADocument>();
                    foreach (SelectedItem sitem in findProviderDocument.SelectedItems)
                    {
                        // Each selected key is resolved to its view row to learn whether it is a
                        // CDA section or a formatting template, and its name, root type and
                        // attachment type.
                        ViewFindFormattingModelCDA item = viewFactory.FindObject(sitem.GuidKey);

                        Guid ContainingUid1 = Guid.Empty;
                        if (item.IsCDASection == true)
                        {
                            // CDA sections chosen here are placed under the visit.
                            ContainingUid1 = GetContainingUid("Visit", PatientUid, _visit.VisitUid, Guid.Empty);
                        }
                        else
                        {
                            // Templates are placed by their root object type. An unsupported type
                            // makes GetContainingUid throw out of this method.
                            ContainingUid1 = GetContainingUid(item.RootObjectType, PatientUid, _visit.VisitUid, Guid.Empty);
                        }

                        // An ObservationOrder root maps to Guid.Empty, so such picks are left out
                        // of the list rather than added without a container.
                        if (ContainingUid1 != Guid.Empty)
                        {
                            SummaryFormattingCDADocument formattingCDADocument1 = new SummaryFormattingCDADocument();
                            formattingCDADocument1.Name = item.Name;
                            formattingCDADocument1.ContainerUid = ContainingUid1;
                            if (item.IsCDASection == true)
                            {
                                formattingCDADocument1.CDASectionUid = item.PKUid;
                                formattingCDADocument1.IsCDA = true;
                                // A section without its own attachment type falls back to the CCDC
                                // data exchange export type.
                                if (item.AttachmentTypeUid != Guid.Empty)
                                {
                                    formattingCDADocument1.AttachmentTypeUid = item.AttachmentTypeUid;
                                }
                                else
                                {
                                    formattingCDADocument1.AttachmentTypeUid = SystemGuid.AttachmentType_CCDCDataExchangExport;
                                }
                            }
                            else
                            {
                                formattingCDADocument1.FormattingTemplateUid = item.PKUid;
                                formattingCDADocument1.IsCDA = false;
                                formattingCDADocument1.RootObjectType = item.RootObjectType;
                                // A template without its own attachment type falls back to the
                                // generated-document type.
                                if (item.AttachmentTypeUid != Guid.Empty)
                                {
                                    formattingCDADocument1.AttachmentTypeUid = item.AttachmentTypeUid;
                                }
                                else
                                {
                                    formattingCDADocument1.AttachmentTypeUid = SystemGuid.AttachmentTypeGeneratedDocument;
                                }
                            }
                            // Ties the document to the relationship recorded on the provider entry
                            // when it was created.
                            formattingCDADocument1.PatientProviderRelationshipUid = recipientProvider.PatientProviderRelationshipUid;
                            recipientProvider.FormattingCDADocumentList.Add(formattingCDADocument1);
                        }
                    }
                    // True tells the caller the selection was applied. False below means the
                    // dialog was cancelled.
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Builds the summary in two passes. Relationship-linked documents are added first, so the
        /// visit procedure pass can then refresh their containers or remove those already sent.
        /// </summary>
        private void ProcessPatientProviderRelationship(Guid patientUid, IEntityObjectList<PatientProviderRelationship> pprl)
        {
            // Creates the list when the host supplied none, so both passes can add providers.
            if (_recipientProviderList == null)
            {
                _recipientProviderList = new List<SummaryRecipientProvider>();
            }

            GetPatientProviderRelationshipList(patientUid, pprl);
            GetVisitProcedureReferralsProcess(pprl);
        }

        /// <summary>
        /// Returns the first summary entry for the recipient, or null when the recipient has none
        /// yet.
        /// </summary>
        private SummaryRecipientProvider SummaryRecipientProviderFind(Guid recipientUid)
        {
            foreach (SummaryRecipientProvider recipientProvider in this._recipientProviderList)
            {
                if (recipientProvider.RecipientProviderUid == recipientUid)
                {
                    return recipientProvider;
                }
            }
            return null;
        }

        /// <summary>
        /// Existence check. It returns the provider entry that already holds a matching document,
        /// or null.
        /// </summary>
        private SummaryRecipientProvider SummaryRecipientProviderDocumentFind(Guid recipientUid, Guid formattingTemplateUid, Guid cdaSectionUid)
        {
            foreach (SummaryRecipientProvider recipientProvider in _recipientProviderList)
            {
                if (recipientProvider.RecipientProviderUid == recipientUid)
                {
                    foreach (SummaryFormattingCDADocument formattingCDADocument in recipientProvider.FormattingCDADocumentList)
                    {
                        // A template uid is compared with the template, a section uid with the
                        // section; Guid.Empty stands for "not looked for" and matches nothing.
                        if ((formattingTemplateUid != Guid.Empty && formattingCDADocument.FormattingTemplateUid == formattingTemplateUid) || (cdaSectionUid != Guid.Empty && formattingCDADocument.CDASectionUid == cdaSectionUid))
                        {
                            return recipientProvider;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Same search as SummaryRecipientProviderDocumentFind, but it returns the matching
        /// document itself so its container can be updated in place.
        /// </summary>
        private SummaryFormattingCDADocument GetSummaryFormattingCDADocument(Guid recipientUid, Guid formattingTemplateUid, Guid cdaSectionUid)
        {
            foreach (SummaryRecipientProvider recipientProvider in _recipientProviderList)
            {
                if (recipientProvider.RecipientProviderUid == recipientUid)
                {
                    foreach (SummaryFormattingCDADocument formattingCDADocument in recipientProvider.FormattingCDADocumentList)
                    {
                        if ((formattingTemplateUid != Guid.Empty && formattingCDADocument.FormattingTemplateUid == formattingTemplateUid) || (cdaSectionUid != Guid.Empty && formattingCDADocument.CDASectionUid == cdaSectionUid))
                        {
                            return formattingCDADocument;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Removes the first matching document of the recipient and returns its provider entry, or
        /// null when nothing matched.
        /// </summary>
        private SummaryRecipientProvider SummaryRecipientProviderDocumentRemove(Guid recipientUid, Guid formattingTemplateUid, Guid cdaSectionUid)
        {
            foreach (SummaryRecipientProvider recipientProvider in _recipientProviderList)
            {
                if (recipientProvider.RecipientProviderUid == recipientUid)
                {
                    foreach (SummaryFormattingCDADocument formattingCDADocument in recipientProvider.FormattingCDADocumentList)
                    {
                        if ((formattingTemplateUid != Guid.Empty && formattingCDADocument.FormattingTemplateUid == formattingTemplateUid) || (cdaSectionUid != Guid.Empty && formattingCDADocument.CDASectionUid == cdaSectionUid))
                        {
                            // The method returns right after Remove, so the list being enumerated
                            // is not touched again after it changes.
                            recipientProvider.FormattingCDADocumentList.Remove(formattingCDADocument);
                            return recipientProvider;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Get all the patient/provider relationships
        /// </summary>
        /// <param name="patientUid"></param>
        /// <param name="pprl"></param>
        private void GetPatientProviderRelationshipList(System.Guid patientUid, IEntityObjectList<PatientProviderRelationship> pprl)
        {
            // Adds, per recipient of each relationship, the formatting templates and CDA sections
            // linked to that relationship. Documents already present are not added twice.
            ListFormattingTemplateFactory ftfactory = new ListFormattingTemplateFactory(objectContext);
            ListCDASectionFactory cdasectionfactory = new ListCDASectionFactory(objectContext);
            ListFormattingTemplate formattingTemplate;
            ListCDASection cdaSection;

            SummaryRecipientProvider recipientProvider, recipientProvider1;
            SummaryFormattingCDADocument sfcDoc = null;
            Guid ContainingUid1 = Guid.Empty;
            foreach (PatientProviderRelationship pp1 in pprl)
            {
                // The recipient is the provider when one is set, otherwise the medical services
                // provider. Relationships with neither are skipped.
                Guid recipientUid = pp1.ProviderUid != Guid.Empty ? pp1.ProviderUid : pp1.MedicalServicesProviderUid;
                if (recipientUid != Guid.Empty)
                {
                    recipientProvider = SummaryRecipientProviderFind(recipientUid);
                    if (recipientProvider == null)
                    {
                        // The third argument is true when the relationship has only a medical
                        // services provider. Later relationships to the same recipient reuse this
                        // entry and its relationship uid.
                        recipientProvider = new SummaryRecipientProvider(recipientUid, pp1.PatientProviderRelationshipUid, pp1.ProviderUid == Guid.Empty);
                        _recipientProviderList.Add(recipientProvider);
                    }

                    // Each link names a formatting template or a CDA section.
                    foreach (RelPatientProviderCDAFormatting relPatientProviderCDAFormatting in pp1.RelPatientProviderCDAFormattingPatientProviderRelationship)
                    {
                        // A link whose template or section is already listed for the recipient is
                        // skipped.
                        recipientProvider1 = SummaryRecipientProviderDocumentFind(recipientUid, relPatientProviderCDAFormatting.FormattingTemplateUid, relPatientProviderCDAFormatting.CDASectionUid);
                        if (recipientProvider1 == null)
                        {
                            // When a link sets both uids, only the template is used.
                            if (relPatientProviderCDAFormatting.FormattingTemplateUid != Guid.Empty)
                            {
                                formattingTemplate = ftfactory.FindObject(relPatientProviderCDAFormatting.FormattingTemplateUid);
                                // Repeats the check with the template uid alone. It decides
                                // whether the template entry is created.
                                recipientProvider1 = SummaryRecipientProviderDocumentFind(recipientUid, relPatientProviderCDAFormatting.FormattingTemplateUid, Guid.Empty);
                                if (recipientProvider1 == null)
                                {
                                    // The template's root type picks the container.
                                    // ObservationOrder yields Guid.Empty and the template is
                                    // skipped. An unknown root type throws.
                                    ContainingUid1 = GetContainingUid(formattingTemplate.RootObjectType, PatientUid, _visit.VisitUid, Guid.Empty);
                                    if (ContainingUid1 != Guid.Empty)
                                    {
                                        sfcDoc = new SummaryFormattingCDADocument();
                                        sfcDoc.FormattingTemplateUid = relPatientProviderCDAFormatting.FormattingTemplateUid;
                                        sfcDoc.Name = formattingTemplate.Name;
                                        sfcDoc.IsCDA = false;
                                        sfcDoc.RootObjectType = formattingTemplate.RootObjectType;
                                        sfcDoc.ContainerUid = ContainingUid1;
                                        sfcDoc.PatientProviderRelationshipUid = pp1.PatientProviderRelationshipUid;
                                        // Documents from relationships carry no referral.
                                        sfcDoc.PatientReferralUid = Guid.Empty;
                                        if (formattingTemplate.AttachmentTypeUid != Guid.Empty)
                                        {
                                            sfcDoc.AttachmentTypeUid = formattingTemplate.AttachmentTypeUid;
                                        }
                                        else
                                        {
                                            // Templates without their own attachment type default
                                            // to the generated-document type.
                                            sfcDoc.AttachmentTypeUid = SystemGuid.AttachmentTypeGeneratedDocument;
                                        }
                                        recipientProvider.FormattingCDADocumentList.Add(sfcDoc);
                                    }
                                }
                            }
                            else if (relPatientProviderCDAFormatting.CDASectionUid != Guid.Empty)
                            {
                                // A link to a section that cannot be found is ignored.
                                cdaSection = cdasectionfactory.FindFirst("CDASectionUid = {0}", relPatientProviderCDAFormatting.CDASectionUid);
                                if (cdaSection != null)
                                {
                                    recipientProvider1 = SummaryRecipientProviderDocumentFind(recipientUid, Guid.Empty, relPatientProviderCDAFormatting.CDASectionUid);
                                    if (recipientProvider1 == null)
                                    {
                                        // Relationship-linked CDA sections are placed under the
                                        // visit.
                                        ContainingUid1 = GetContainingUid("Visit", PatientUid, _visit.VisitUid, Guid.Empty);
                                        if (ContainingUid1 != Guid.Empty)
                                        {
                                            sfcDoc = new SummaryFormattingCDADocument();
                                            sfcDoc.CDASectionUid = relPatientProviderCDAFormatting.CDASectionUid;
                                            sfcDoc.Name = cdaSection.Name;
                                            sfcDoc.IsCDA = true;
                                            sfcDoc.PatientProviderRelationshipUid = pp1.PatientProviderRelationshipUid;
                                            sfcDoc.PatientReferralUid = Guid.Empty;
                                            sfcDoc.ContainerUid = ContainingUid1;
                                            if (cdaSection.AttachmentTypeUid != Guid.Empty)
                                            {
                                                sfcDoc.AttachmentTypeUid = cdaSection.AttachmentTypeUid;
                                            }
                                            else
                                            {
                                                // Sections without their own attachment type default
                                                // to the CCDC data exchange export type.
                                                sfcDoc.AttachmentTypeUid = SystemGuid.AttachmentType_CCDCDataExchangExport;
                                            }
                                            recipientProvider.FormattingCDADocumentList.Add(sfcDoc);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }    
        }

        /// <summary>
        /// Maps a root object type name to the uid of the object that will contain the document.
        /// For example, "Patient" returns patientUid and "VisitProcedure" returns
        /// visitProcedureUid.
        /// </summary>
        private Guid GetContainingUid(string RootObjectType, Guid patientUid, Guid visitUid, Guid visitProcedureUid)
        {
            Guid ContainingUid = Guid.Empty;
            switch (RootObjectType)
            {
                case "Visit":
                    ContainingUid = visitUid;
                    break;
                case "Patient":
                    ContainingUid = patientUid;
                    break;
                case "VisitProcedure":
                    ContainingUid = visitProcedureUid;
                    break;
                case "ObservationOrder":
                    // ObservationOrder is accepted but gets no container. Callers that check for
                    // Guid.Empty skip such documents.
                    ContainingUid = Guid.Empty;
                    break;
                default:
                    {
                        // Any other root type stops the caller with an RTF-formatted message
                        // listing the supported origins.
                        throw new Exception(
                            RTF.Text2Rtf("DPN does not support Content Origin of " + RootObjectType + ".\n(Supported Content Origins are Patient, Visit, VisitProcedure and Observation Order)"));
                    }
            }
            return ContainingUid;
        }        

        /// <summary>
        /// For each relationship, reads the DPN xml of the visit procedures and adds the formatting models
        /// and CDA sections meant for the recipient provider that have not been sent yet according to
        /// the visit procedure order actions; documents already sent are removed from the summary.
        /// </summary>
        /// <param name="pprl"></param>
        private void GetVisitProcedureReferralsProcess(IEntityObjectList<PatientProviderRelationship> pprl)
        {
            // Processes relationships in list order. Documents a recipient already has from the
            // first pass can be refreshed or removed here.
            SummaryRecipientProvider recipientProvider;
            foreach (PatientProviderRelationship pp1 in pprl)
            {
                // Resolves the recipient the same way as the first pass, so both passes land on
                // the same summary entry.
                Guid recipientUid = pp1.ProviderUid != Guid.Empty ? pp1.ProviderUid : pp1.MedicalServicesProviderUid;
                if (recipientUid != Guid.Empty)
                {
                    recipientProvider = SummaryRecipientProviderFind(recipientUid);
                    if (recipientProvider == null)
                    {
                        // Creates the entry when the first pass did not add one for this
                        // recipient, so referral documents have a target.
                        recipientProvider = new SummaryRecipientProvider(recipientUid, pp1.PatientProviderRelationshipUid, pp1.ProviderUid == Guid.Empty);
                        _recipientProviderList.Add(recipientProvider);
                    }
                    GetVisitProcedureReferrals(pp1, recipientProvider);
                }
            }
        }

        /// <summary>
        /// Scans every visit procedure of the visit that names this relationship's recipient in its
        /// DPN xml. It adds the formatting models and CDA sections chosen there that were not sent
        /// yet. It refreshes the containers of those already listed and removes those already sent.
        /// </summary>
        private void GetVisitProcedureReferrals(PatientProviderRelationship patientProviderRelationship, SummaryRecipientProvider summaryRecipientProvider)
        {
            // One document is reused. Each LoadXml below replaces the previous procedure's
            // content.
            XmlDocument xmlDoc = new XmlDocument();
            XmlNode node;
            XmlNodeList nodes = null;

            Guid rdgdnPNodeUidRecipientProvider;
            Guid rdgdnPNodeUidDisclosureReason;
            Guid rdgdnPNodeUidFormattingModel;
            Guid rdgdnPNodeUidDocumentType;
            Guid recipientProviderUid;
            Guid disclosureReasonFindUid;
            Guid uidFindUid;

            ListFormattingTemplateFactory ftfactory = null;
            ListCDASectionFactory cdasectionfactory = null;

            ListFormattingTemplate formattingTemplate;
            ListCDASection cdaSection;

            StringBuilder sb = new StringBuilder();
            // Rebuilt per visit procedure, so only that procedure's order actions decide whether a
            // document counts as sent.
            List<KeyValuePair<Guid, Guid>> failureOrderActionList = new List<KeyValuePair<Guid, Guid>>();

            SummaryRecipientProvider recipientProvider;
            SummaryFormattingCDADocument sfcDoc = null;
            Guid ContainingUid1 = Guid.Empty;
            Guid patientUid = Guid.Empty;

            // Template and section lookups use a separate context that the finally block disposes,
            // even when parsing or GetContainingUid throws.
            ObjectContext oObjectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext();

            try
            {
                ftfactory = new ListFormattingTemplateFactory(oObjectContext);
                cdasectionfactory = new ListCDASectionFactory(oObjectContext);

                foreach (VisitProcedure vp1 in _visit.VisitProcedureVisit)
                {
                    // Procedures without DPN xml contribute nothing.
                    if (!string.IsNullOrWhiteSpace(vp1.DpnXml))
                    {
                        // The node link uids depend on the procedure's DPN group and the patient's
                        // age group and gender, so they are resolved per procedure.
                        GetRelDpnGroupDpnNodeUid(vp1, oObjectContext, out rdgdnPNodeUidRecipientProvider, out rdgdnPNodeUidDisclosureReason, out rdgdnPNodeUidFormattingModel, out rdgdnPNodeUidDocumentType);
                        failureOrderActionList = GetVisitProcedureFailureOrderActionList(vp1);
                        xmlDoc.LoadXml(vp1.DpnXml);
                        node = xmlDoc.SelectSingleNode("//Node[translate(@RelDpnGroupDpnNodeUid, 'abcdef', 'ABCDEF')='" + rdgdnPNodeUidRecipientProvider.ToString().ToUpper() + "']/*");
                        if (node != null)
                        {
                            // The first chosen value's FindUid is the recipient. A missing or
                            // malformed attribute throws and ends the scan of all procedures.
                            recipientProviderUid = new Guid(node.Attributes["FindUid"].Value);
                            // Only procedures whose recipient is this relationship's provider or
                            // medical services provider are used. Others belong to a different
                            // summary entry.
                            if (recipientProviderUid == patientProviderRelationship.ProviderUid || recipientProviderUid == patientProviderRelationship.MedicalServicesProviderUid)
                            {
                                node = xmlDoc.SelectSingleNode("//Node[translate(@RelDpnGroupDpnNodeUid, 'abcdef', 'ABCDEF')='" + rdgdnPNodeUidDisclosureReason.ToString().ToUpper() + "']/*");
                                if (node != null)
                                {
                                    disclosureReasonFindUid = new Guid(node.Attributes["FindUid"].Value);
                                }
                                nodes = null;
                                // A group without a formatting model node leaves nodes null, and
                                // this part is skipped.
                                if (rdgdnPNodeUidFormattingModel != Guid.Empty)
                                {
                                    nodes = xmlDoc.SelectNodes("//Node[translate(@RelDpnGroupDpnNodeUid, 'abcdef', 'ABCDEF')='" + rdgdnPNodeUidFormattingModel.ToString().ToUpper() + "']/*");
                                }
                                if (nodes != null)
                                {
                                    foreach (XmlNode node1 in nodes)
                                    {
                                        // Each chosen formatting model is read from its FindUid
                                        // attribute.
                                        uidFindUid = new Guid(node1.Attributes["FindUid"].Value);
                                        // Values that are not known formatting templates are
                                        // ignored.
                                        formattingTemplate = ftfactory.FindFirst("FormattingTemplateUid = {0}", uidFindUid);
                                        if (formattingTemplate != null)
                                        {
                                            // Checks whether the template is already listed for
                                            // the recipient, whether it came from the first pass
                                            // or an earlier procedure.
                                            recipientProvider = SummaryRecipientProviderDocumentFind(recipientProviderUid, uidFindUid, Guid.Empty);
                                            // A template is skipped, or removed from the summary,
                                            // when a send-document action of this procedure
                                            // records it as sent to this recipient.
                                            if (!WasRecipientDocumentSent(failureOrderActionList, recipientProviderUid, uidFindUid, Guid.Empty))
                                            {
                                                if (recipientProvider == null)
                                                {
                                                    sfcDoc = new SummaryFormattingCDADocument();
                                                    sfcDoc.FormattingTemplateUid = uidFindUid;
                                                    sfcDoc.Name = formattingTemplate.Name;
                                                    sfcDoc.IsCDA = false;
                                                    sfcDoc.RootObjectType = formattingTemplate.RootObjectType;
                                                    sfcDoc.PatientProviderRelationshipUid = patientProviderRelationship.PatientProviderRelationshipUid;
                                                    sfcDoc.PatientReferralUid = Guid.Empty;
                                                    // The container follows the template's root type:
                                                    // the patient, the visit or this visit procedure;
                                                    // any other root type throws.
                                                    sfcDoc.ContainerUid = GetContainingUid(formattingTemplate.RootObjectType, PatientUid, _visit.VisitUid, vp1.VisitProcedureUid);
                                                    if (formattingTemplate.AttachmentTypeUid != Guid.Empty)
                                                    {
                                                        sfcDoc.AttachmentTypeUid = formattingTemplate.AttachmentTypeUid;
                                                    }
                                                    else
                                                    {
                                                        sfcDoc.AttachmentTypeUid = SystemGuid.AttachmentTypeGeneratedDocument;
                                                    }
                                                    // New entries go to the entry passed in. It is the
                                                    // same recipient as recipientProviderUid, because
                                                    // the check above requires a match.
                                                    summaryRecipientProvider.FormattingCDADocumentList.Add(sfcDoc);
                                                }
                                                else
                                                {
                                                    // An already listed template gets this procedure's
                                                    // container. With several procedures, the last one
                                                    // processed wins.
                                                    sfcDoc = GetSummaryFormattingCDADocument(recipientProviderUid, uidFindUid, Guid.Empty);
                                                    if (sfcDoc != null)
                                                    {
                                                        sfcDoc.ContainerUid = GetContainingUid(formattingTemplate.RootObjectType, PatientUid, _visit.VisitUid, vp1.VisitProcedureUid);
                                                    }
                                                }
                                            }
                                            else if(recipientProvider != null)
                                            {
                                                // Already sent, so it no longer belongs in the
                                                // summary.
                                                SummaryRecipientProviderDocumentRemove(recipientProviderUid, uidFindUid, Guid.Empty);
                                            }
                                        }
                                    }
                                }
                                nodes = null;
                                if (rdgdnPNodeUidDocumentType != Guid.Empty)
                                {
                                    // Document type nodes select CDA sections. They are handled
                                    // like formatting models, keyed by section uid.
                                    nodes = xmlDoc.SelectNodes("//Node[translate(@RelDpnGroupDpnNodeUid, 'abcdef', 'ABCDEF')='" + rdgdnPNodeUidDocumentType.ToString().ToUpper() + "']/*");
                                }
                                if (nodes != null)
                                {
                                    foreach (XmlNode node1 in nodes)
                                    {
                                        uidFindUid = new Guid(node1.Attributes["FindUid"].Value);
                                        // Values that are not known CDA sections are ignored.
                                        cdaSection = cdasectionfactory.FindFirst("CDASectionUid = {0}", uidFindUid);
                                        if (cdaSection != null)
                                        {
                                            recipientProvider = SummaryRecipientProviderDocumentFind(recipientProviderUid, Guid.Empty, uidFindUid);
                                            // The sent check here compares against the section
                                            // uid, with the template uid left empty.
                                            if (!WasRecipientDocumentSent(failureOrderActionList, recipientProviderUid, Guid.Empty, uidFindUid))
                                            {
                                                if (recipientProvider == null)
                                                {
                                                    sfcDoc = new SummaryFormattingCDADocument();
                                                    sfcDoc.CDASectionUid = uidFindUid;
                                                    sfcDoc.Name = cdaSection.Name;
                                                    sfcDoc.IsCDA = true;
                                                    sfcDoc.PatientProviderRelationshipUid = patientProviderRelationship.PatientProviderRelationshipUid;
                                                    sfcDoc.PatientReferralUid = Guid.Empty;
                                                    // CDA sections chosen in a procedure are placed
                                                    // under that visit procedure, whereas relationship
                                                    // and dialog entries use the visit.
                                                    sfcDoc.ContainerUid = GetContainingUid("VisitProcedure", Guid.Empty, Guid.Empty, vp1.VisitProcedureUid);
                                                    if (cdaSection.AttachmentTypeUid != Guid.Empty)
                                                    {
                                                        sfcDoc.AttachmentTypeUid = cdaSection.AttachmentTypeUid;
                                                    }
                                                    else
                                                    {
                                                        // This path falls back to the generated-document
                                                        // attachment type, while the relationship and dialog
                                                        // paths fall back to the CCDC export type for
                                                        // sections.
                                                        sfcDoc.AttachmentTypeUid = SystemGuid.AttachmentTypeGeneratedDocument;
                                                    }
                                                    summaryRecipientProvider.FormattingCDADocumentList.Add(sfcDoc);
                                                }
                                                else
                                                {
                                                    sfcDoc = GetSummaryFormattingCDADocument(recipientProviderUid, Guid.Empty, uidFindUid);
                                                    // Re-points an already listed section to this
                                                    // procedure, so the last procedure processed wins.
                                                    sfcDoc.ContainerUid = GetContainingUid("VisitProcedure", Guid.Empty, Guid.Empty, vp1.VisitProcedureUid);
                                                }
                                            }
                                            else if (recipientProvider != null)
                                            {
                                                // Already sent to this recipient, so it is taken out
                                                // of the summary.
                                                SummaryRecipientProviderDocumentRemove(recipientProviderUid, Guid.Empty, uidFindUid);
                                            }
                                         }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            finally
            {
                // Disposes the context created for this scan.
                if (oObjectContext != null) 
                    oObjectContext.Dispose();
            }
        }

        /// <summary>
        /// Reports whether any recorded pair has this recipient as key and either given document
        /// uid as value. Callers pass Guid.Empty for the uid they do not check. Pairs are only
        /// recorded with non-empty values, so that empty uid never matches. Example: pairs (R, T1)
        /// and (R, S2) make (R, T1, Empty) true and (R, T3, Empty) false.
        /// </summary>
        private bool WasRecipientDocumentSent(List<KeyValuePair<Guid, Guid>> failureOrderActionList, Guid recipientProviderUid, Guid formattingModelUid, Guid documentTypeforContinuityofCareDocument)
        {
            bool WasRecipientDocumentSent = false;
            foreach (KeyValuePair<Guid, Guid> kvp in failureOrderActionList)
            {
                if (kvp.Key == recipientProviderUid)
                {
                    if (kvp.Value == formattingModelUid || kvp.Value == documentTypeforContinuityofCareDocument)
                    {
                        WasRecipientDocumentSent = true;
                        break;
                    }
                }
            }
            return WasRecipientDocumentSent;
        }

        /// <summary>
        /// Get the visit procedure failure order action list for this visit procedure.
        /// </summary>
        /// <param name="visitProcedure"></param>
        /// <returns></returns>
        private List<KeyValuePair<Guid, Guid>> GetVisitProcedureFailureOrderActionList(VisitProcedure visitProcedure)
        {
            // Collects (recipient, document) pairs from this procedure's send-document order
            // actions that count as sent.
            List<KeyValuePair<Guid, Guid>> FailureOrderActionList = new List<KeyValuePair<Guid, Guid>>();
            XmlDocument xmlDoc = new XmlDocument();
            Guid SendDocumentRecipientUid = Guid.Empty;
            Guid FormattingModelCDAUid = Guid.Empty;

            XmlNodeList xnlList = null;
            string strValue = string.Empty;

            foreach (VisitProcedureOrderAction voa1 in visitProcedure.VisitProcedureOrderActionVisitProcedure)
            {
                // Only actions whose order action parameter is the DPN send-document parameter are
                // considered.
                if (voa1.RelDpnGroupOrderAction.ProductParameterUid == SystemGuid.ProductParameterDPNActionSendDocument)
                {
                    // A success counts as sent. A FailedContinue also counts, but only when a
                    // failure order action uid is set.
                    if ((voa1.FailureOrderActionType == FailureOrderActionType.FailedContinue && voa1.FailureOrderActionUid != Guid.Empty) ||
                        voa1.FailureOrderActionType == FailureOrderActionType.Success)
                    {
                        // Reset per action, so a value from a previous action cannot pair with
                        // this one's.
                        SendDocumentRecipientUid = Guid.Empty;
                        FormattingModelCDAUid = Guid.Empty;
                        if (voa1.OrderActionXml != null)
                        {
                            // The action's XML holds the recipient and the document uid as child
                            // elements of OrderAction.
                            xmlDoc.LoadXml(voa1.OrderActionXml);
                            xnlList = xmlDoc.SelectNodes("//OrderAction/*");
                            if (xnlList == null) return FailureOrderActionList;
                            foreach (XmlNode node in xnlList)
                            {
                                // Elements without a text node are skipped.
                                if (node.SelectSingleNode("./text()") != null)
                                {
                                    // Values are unescaped before parsing. Empty values leave the
                                    // uid unset.
                                    strValue = XmlLib.Unescape(XmlLib.ValueOf(node));
                                    if (!string.IsNullOrEmpty(strValue))
                                    {
                                        // Only the two element names below are read. Other
                                        // elements are ignored.
                                        switch (node.Name)
                                        {
                                            case "SendDocumentRecipientUid":
                                                // A non-empty value that is not a Guid throws out of
                                                // this method.
                                                SendDocumentRecipientUid = new Guid(strValue);
                                                break;
                                            case "FormattingModelCDAUid":
                                                FormattingModelCDAUid = new Guid(strValue);
                                                break;
                                        }
                                    }
                                }
                            }
                            // Only actions that name both a recipient and a document produce a
                            // pair.
                            if (SendDocumentRecipientUid != Guid.Empty && FormattingModelCDAUid != Guid.Empty)
                            {
                                // A recipient may have been sent several documents.
                                FailureOrderActionList.Add(new KeyValuePair<Guid, Guid>(SendDocumentRecipientUid, FormattingModelCDAUid));
                            }
                        }
                    }
                }
            }
            return FailureOrderActionList;
        }



        /// <summary>
        /// Finds, in the visit procedure's DPN group, the group-to-node link uids for four fixed
        /// DpnNode uids. The DPN xml uses these link uids as RelDpnGroupDpnNodeUid attributes.
        /// Nodes that are not found leave their out value as Guid.Empty.
        /// </summary>
        private void GetRelDpnGroupDpnNodeUid(VisitProcedure visitProcedure, ObjectContext oObjectContext, 
            out Guid RelDpnGroupDpnNodeUid_RecipientProviderUid, 
            out Guid RelDpnGroupDpnNodeUid_DisclosureReasonUid, 
            out Guid RelDpnGroupDpnNodeUid_FormattingModelUid, 
            out Guid RelDpnGroupDpnNodeUid_DocumentTypeforContinuityofCareDocument )
        {
            // DpnNode uids compared against each row's DpnNodeUid below. Each one selects which
            // out value a matching row fills.
            Guid documentTypeforContinuityofCareDocument = new Guid("DEA2FFFE-AF0E-4EEB-934D-9EBB418D8072");
            Guid formattingModel = new Guid("F530A606-9135-4052-B8CB-057B15C6BB96");
            Guid disclosureReason = new Guid("CEE2665E-374A-400C-9C43-391142DD8773");
            Guid recipientProvider = new Guid("65761A3B-1231-4ED2-ABF5-B40666BF2A02");

            // Out values start empty, so a group without a node yields Guid.Empty and the caller
            // skips that part.
            RelDpnGroupDpnNodeUid_DocumentTypeforContinuityofCareDocument = Guid.Empty;
            RelDpnGroupDpnNodeUid_FormattingModelUid = Guid.Empty;
            RelDpnGroupDpnNodeUid_DisclosureReasonUid = Guid.Empty;
            RelDpnGroupDpnNodeUid_RecipientProviderUid = Guid.Empty;

            DynamicQualifier qualifier = new DynamicQualifier();

            // Every condition below must hold. The age group and gender parts are nested Or
            // groups.
            qualifier.BeginGroupCondition(DynamicQualifier.ConjunctorType.And);

            // A patient with an age group matches rows for that group or for no group. A patient
            // without one adds no age condition, so rows of any age group match.
            if (visitProcedure.Visit.Patient.Person.AgeGroup != Guid.Empty)
            {
                qualifier.BeginGroupCondition(DynamicQualifier.ConjunctorType.Or);
                qualifier.AppendCondition("AgeGroupUid", visitProcedure.Visit.Patient.Person.AgeGroup);
                qualifier.AppendCondition("AgeGroupUid", Guid.Empty);
                qualifier.EndGroupCondition();
            }

            // Gender works the same way: the patient's gender or none, and no condition at all
            // when the patient has no gender.
            if (visitProcedure.Visit.Patient.Person.GenderUid != Guid.Empty)
            {
                qualifier.BeginGroupCondition(DynamicQualifier.ConjunctorType.Or);
                qualifier.AppendCondition("GenderUid", visitProcedure.Visit.Patient.Person.GenderUid);
                qualifier.AppendCondition("GenderUid", Guid.Empty);
                qualifier.EndGroupCondition();
            }

            // Hidden and inactive rows are excluded, and only rows of this procedure's DPN group
            // qualify.
            qualifier.AppendCondition("BusinessObject.Hide", false);
            qualifier.AppendCondition("BusinessObject.Inactive", false);
            qualifier.AppendCondition("DpnGroupUid", visitProcedure.DpnGroupUid);

            qualifier.EndGroupCondition();


            FetchSpecification<RelDpnGroupDpnNode> dpnGroupDpnNodefetch = new FetchSpecification<RelDpnGroupDpnNode>(oObjectContext);
            dpnGroupDpnNodefetch.Qualifier = qualifier.Qualifer;

            string[] spans = new string[] { "ListDpnGroup", "ListDpnNode", "DpnGroup.RelDpnGroupOrderAction", "DpnGroup.RelDpnGroupOrderActionDpnGroup.MessageType", "DpnGroup.RelDpnGroupOrderActionDpnGroup.FaxServer", "DpnGroup.RelDpnGroupOrderActionDpnGroup.ProductParameter" };
            dpnGroupDpnNodefetch.Spans = spans;
            IEntityObjectList<RelDpnGroupDpnNode> lRelDpnGroupDpnNode = dpnGroupDpnNodefetch.GetObjects(false);

            foreach (RelDpnGroupDpnNode rpgPn1 in lRelDpnGroupDpnNode)
            {
                // Only non-leaf rows are used. If several rows match the same node, the last one
                // enumerated sets the value.
                if (rpgPn1.IsNodeLeaf == false)
                {
                    if (rpgPn1.DpnNodeUid == formattingModel)
                    {
                        RelDpnGroupDpnNodeUid_FormattingModelUid = rpgPn1.RelDpnGroupDpnNodeUid;
                    }
                    else if (rpgPn1.DpnNodeUid == disclosureReason)
                    {
                        RelDpnGroupDpnNodeUid_DisclosureReasonUid = rpgPn1.RelDpnGroupDpnNodeUid;
                    }
                    else if (rpgPn1.DpnNodeUid == recipientProvider)
                    {
                        RelDpnGroupDpnNodeUid_RecipientProviderUid = rpgPn1.RelDpnGroupDpnNodeUid;
                    }
                    else if (rpgPn1.DpnNodeUid == documentTypeforContinuityofCareDocument)
                    {
                        RelDpnGroupDpnNodeUid_DocumentTypeforContinuityofCareDocument = rpgPn1.RelDpnGroupDpnNodeUid; 
                    }
                }
            }
        }

        #endregion Extensions of base Methods 

		#region Methods

        /// <summary>
        /// Returns the names of the recipient's documents joined by "; ", for example "Referral
        /// Letter; Care Summary". It returns an empty string when the recipient has no entry or no
        /// documents, which GetHTML shows as "&amp;nbsp;".
        /// </summary>
        private string GetRecipientProviderFormatTemplateList(Guid providerUid)
        {
            StringBuilder sb = new StringBuilder();

            // Names of all documents of the recipient provider, separated by "; "
            foreach (SummaryRecipientProvider recipientProvider in this._recipientProviderList)
            {
                // All entries with the uid are scanned, so names from every matching entry are
                // joined.
                if (recipientProvider.RecipientProviderUid == providerUid)
                {
                    foreach (SummaryFormattingCDADocument formattingCDADocument in recipientProvider.FormattingCDADocumentList)
                    {
                        // The separator goes only between names, never before the first.
                        if (sb.Length > 0)
                        {
                            sb.Append("; ");
                        }
                        sb.Append(formattingCDADocument.Name);
                    }
                }
            }
            return sb.ToString();
        }

        public IEntityObjectList<PatientProviderRelationship> GetPatientProviderRelationshipList()
        {
            // Returns the patient's relationships whose care type is still active:
            // CareTypeActiveUntil is unset or falls on or after today.
            PatientProviderRelationshipFactory pprfactory = new PatientProviderRelationshipFactory(objectContext);

            objectContext.UnMarkAsLoaded(typeof(PatientProviderRelationship));
            // The filter uses today's date without time, so a relationship ending today still
            // counts. The patient comes from the visit, not from the URL.
            IEntityObjectList<PatientProviderRelationship> pprl = pprfactory.Find("PatientUid = {0} AND (CareTypeActiveUntil = null or CareTypeActiveUntil >= {1})",
                this._visit.Patient.PersonUid, DateTime.Now.Date);
            return pprl;
        }

        /// <summary>
        /// Generates the provider/patient summary table to display inside the additional html button.
        /// </summary>
        /// <returns></returns>
        public string GetHTML()
        {
            // The first row is drawn whitesmoke. GenerateRowHeader flips the flag for each row
            // after it.
            bool oddRow = false;

            StringBuilder sb = new StringBuilder();
            string recipientProviderFormatTemplateList;

            // Several relationships can point to the same recipient. This list makes each
            // recipient produce one row.
            List<Guid> recipientPatientDoneList = new List<Guid>();

            try
            {
                using (ObjectContextUnloadType oct = new ObjectContextUnloadType(objectContext, new Type[] { typeof(PatientProviderRelationship) }))
                {
                    IEntityObjectList<PatientProviderRelationship> pprl = null;

                    // The first call loads the data and builds the summary. Later calls keep the
                    // summary as FindButton and RemoveButton left it.
                    if (!checkedForProviderDocumentList)
                    {
                        // The named fetch runs with the patient uid from the URL before the
                        // relationships are read and merged.
                        objectContext.FetchEntityList("LoadPatientProviderUnifiedSummary", "@guid", PatientUid);
                        pprl = GetPatientProviderRelationshipList();
                        // Builds the summary from relationship links and visit procedure DPN xml,
                        // in that order.
                        ProcessPatientProviderRelationship(PatientUid, pprl);
                        checkedForProviderDocumentList = true;
                    }
                    else
                    {
                        // Later calls only re-read the relationships to decide which rows to draw.
                        pprl = GetPatientProviderRelationshipList();
                    }
                    sb.AppendLine("<div class='caption'>Patient/Provider Summary</div>");
                    sb.AppendLine("<table  border='0' width='100%'>");
                    sb.AppendLine("<tr class='smallHeader'>");
                    sb.AppendLine("<td><b>Provider</b></td>");
                    sb.AppendLine("<td><b>Formatting Model/CDA</b></td>");
                    sb.AppendLine("</tr>");

                    cyviRix.Prm.Client.UI.Report.HtmlWriter htmlWriter = new cyviRix.Prm.Client.UI.Report.HtmlWriter();

                    // Rows follow the order of the relationship list.
                    foreach (PatientProviderRelationship pp1 in pprl)
                    {
                        Guid recipientUid = pp1.ProviderUid != Guid.Empty ? pp1.ProviderUid : pp1.MedicalServicesProviderUid;

                        // Relationships without a recipient, and recipients already drawn, produce
                        // no row.
                        if (recipientUid != Guid.Empty && !recipientPatientDoneList.Contains(recipientUid))
                        {
                            GenerateRowHeader(sb, ref oddRow);
                            // Recipient provider name
                            sb.AppendFormat("<td>{0}</td>", htmlWriter.HTMLEncode(pp1.ProviderUid != Guid.Empty ?
                                                                 pp1.Provider.Person.FullName :
                                                                 pp1.MedicalServicesProvider.Corporation.Name));

                            // Formatting model and CDA section names of the recipient provider
                            recipientProviderFormatTemplateList = GetRecipientProviderFormatTemplateList(recipientUid);
                            // "&nbsp;" keeps an empty cell visible when the recipient has no
                            // documents.
                            sb.AppendFormat("<td>{0}</td>",
                                String.IsNullOrEmpty(recipientProviderFormatTemplateList) ? "&nbsp;" : htmlWriter.HTMLEncode(recipientProviderFormatTemplateList));

                            // Find and remove buttons for the recipient provider's documents
                            sb.Append("<td style='width: 50px;'>");
                            // The find image's id is the bare recipient uid that FindButton parses
                            // directly.
                            sb.Append("<img src='../Prm.Client/cyviRix.Prm.Client.Web.PageHandlers.EmbeddedResource.aspx?ToolbarIndex=196'");
                            sb.Append(" width='20' height='20' border='0' ");
                            sb.Append("style='cursor:pointer' ");
                            sb.Append("id='");
                            sb.Append(recipientUid.ToString());
                            sb.Append("' onclick=fnFindButtonClick(this)");
                            sb.Append(" title='find \"Formatting Model/CDA\"' />");
                            sb.Append("<img src='../Images/DeleteX.png'");
                            sb.Append(" width='20' height='20' border='0' ");
                            sb.Append("style='position: absolute; right: 4px; cursor:pointer' ");
                            sb.Append("id='");
                            // The remove image's id adds "-d", which RemoveButton cuts off by
                            // dropping the last two characters before parsing.
                            sb.Append(recipientUid.ToString() + "-d");
                            sb.Append("' onclick=fnRemoveButtonClick(this)");
                            sb.Append(" title='Remove \"Formatting Model/CDA\"' />");
                            sb.AppendLine("</td>");
                            sb.AppendLine("</tr>");
                        }
                        // Marks the recipient as drawn, so later relationships to it are skipped.
                        recipientPatientDoneList.Add(recipientUid);
                    }
                    sb.AppendLine("</table>");
                }
            }
            catch (System.Exception e)
            {
                // Any failure is logged and turned into HTML. The page shows the exception text
                // and the part of the table built so far instead of the summary.
                ILog logger = Logging.MyAppLogger;
                Logging.LogException(logger, "Exception saving Configuration ignored: ", e);
                cyviRix.Prm.Client.UI.Report.HtmlWriter html = new cyviRix.Prm.Client.UI.Report.HtmlWriter();
                // Both the exception text and the partial markup are HTML-encoded, so they display
                // as text.
                return "<br/>Exception: " + html.HTMLEncode(e.ToString()) + "<br/>" + html.HTMLEncode(sb.ToString());
            }
            return sb.ToString();
        }
		#endregion Methods 
	}
}
