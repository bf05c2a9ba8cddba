/*
 * Serves waiting list data and actions to an external view that sits inside a
 * ControlSliderWaitingList. It finds that slider by walking up from the parent control, caches it,
 * and reads the selected waiting list, the inactive-items flag and the sort orderings from it. The
 * detail rows of that list are exported to XML under a root element. Callers can also open a
 * context menu for one detail row or edit a waiting list entry in a modal dialog, which refreshes
 * the list after a save or a delete.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Windows.Forms;
using System.Collections.Generic;
using Neo.Core;
using Neo.Framework;
using cyviRix.Prm.Client.UI;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.Data;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls;
using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
using cyviRix.FrameworkBO;

using cyviRix.Prm.Client.UtilityLibrary;

namespace cyviRix.Prm.Client.Web.External
{
    public class WaitingList : ExternalHandler
    {
        #region "Declarations"

        private XmlDocument m_xmlData;
        /// <summary>
        /// One menu is reused: its items are cleared and rebuilt on each ShowContextMenu call, and
        /// it is disposed together with this handler.
        /// </summary>
        private PrmContextMenu m_contextMenu;
        private ControlSliderWaitingList waitingListSlider;

        #endregion

        #region "Constructor \ Destructor"

        public WaitingList(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            m_contextMenu = new PrmContextMenu(this.components);
            // Tying the menu to the handler's components container and giving it the shared menu
            // image list lets the menu items show the application's toolbar icons.
            m_contextMenu.ImageList = PrmApplication.ApplicationContext.MenuToolbarImageList;
        }

        public override void Dispose()
        {
            // The check avoids disposing the menu twice if it has already been disposed elsewhere.
            if (!m_contextMenu.IsDisposed)
            {
                m_contextMenu.Dispose();
            }
            base.Dispose();
        }

        /// <summary>
        ///     Show context menu
        /// </summary>
        public void ShowContextMenu(string srwlwldUid, int X, int Y)
        {
            // The string must be a valid GUID, otherwise the Guid constructor throws before any
            // lookup happens. If no detail row is found, no menu is shown.
            Guid f_objectUid = new Guid(srwlwldUid);
            ViewFindWaitingListDetail f_obj = cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler.WaitingListUtls.GetWaitingListDetail(objectContext, f_objectUid);

            if (f_obj != null)
            {
                PrmDOForm f_parentForm = WaitingListSlider.ParentForm as PrmDOForm;
                this.m_contextMenu.Items.Clear();
                // A DB-null patient uid becomes Guid.Empty, so the item builder always gets a
                // usable uid.
                ApplicationToolStripMenuItem f_rtitem = new ApplicationToolStripMenuItem(f_parentForm, f_obj.IsDBNullValue("PatientUid") ? Guid.Empty : f_obj.PatientUid);

                // Patient actions come first in the menu and are added only for a row linked to a
                // patient.
                if (f_obj.PatientUid != Guid.Empty)
                {
                    PatientContextMenu f_pm = new PatientContextMenu(ParentForm, f_obj.PatientUid, Guid.Empty, Guid.Empty);
                    f_pm.AppendMenu(m_contextMenu);
                }

                this.m_contextMenu.AddRange(new ToolStripItem[] {
                                                                  ApplicationToolStripMenuItem.Separator(),
                                                                  f_rtitem.NewAppointmentFromWL(f_objectUid),
                                                                  ApplicationToolStripMenuItem.Separator(),
                                                                  f_rtitem.DeleteWaitingListDetail(f_objectUid) });

                // X and Y are taken in the parent control's client coordinates and converted to
                // screen coordinates for Show.
                this.m_contextMenu.Show(this.ParentControl.PointToScreen(new System.Drawing.Point(X, Y)));
            }
        }

        #endregion

        #region "Properties"

        private ControlSliderWaitingList WaitingListSlider
        {
            get
            {
                if (this.waitingListSlider == null)
                {
                    // If no ancestor slider is found, the field stays null and the search runs
                    // again on the next access.
                    this.waitingListSlider = Uty.GetParentControl<ControlSliderWaitingList>(this.ParentControl);
                }

                return this.waitingListSlider;
            }
        }

        #endregion

        #region "Load Xml Data"

        private void GetOverviewWaitingList()
        {
            // A missing slider gives an empty uid here; the null check below then skips the load.
            Guid f_waitingListUid = WaitingListSlider == null ? Guid.Empty : WaitingListSlider.SelectedWaitingList;
            // The document is rebuilt on every call, so earlier data is dropped, and without a
            // slider only an empty root remains.
            m_xmlData = new XmlDocument();
            m_xmlData.LoadXml("<root/>");            

            ControlSliderWaitingList f_waitingListSlider = WaitingListSlider;
            if (null != f_waitingListSlider)
            {
                IEntityObjectList<ViewFindWaitingListDetail> f_viewFindWaitingListDetailList = cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler.WaitingListUtls.GetWaitingListDetailList(objectContext,
                    f_waitingListUid,
                    f_waitingListSlider.ShowInactiveItems,
                    f_waitingListSlider.SortOrderings);


                InterfaceExport f_interfaceExport = new InterfaceExport();
                XmlDocument f_xDoc = f_interfaceExport.Export("ViewFindWaitingListDetails", (System.Collections.IList)f_viewFindWaitingListDetailList);
                // Stamping the list uid on the exported element tells the consumer which waiting
                // list the rows belong to.
                f_xDoc.DocumentElement.SetAttribute("WaitingListUid", f_waitingListUid.ToString());
                // ImportNode with deep set to true copies the whole exported tree into m_xmlData,
                // because nodes cannot be appended across documents.
                m_xmlData.DocumentElement.AppendChild(m_xmlData.ImportNode(f_xDoc.DocumentElement, true));
            }
        }

        public string OverviewXMLString
        {
            get
            {
                try
                {
                    // Every read reloads the data from the database and replaces the document that
                    // OverviewXML returns.
                    GetOverviewWaitingList();
                    // InnerXml drops the root wrapper, so the result is the exported element's
                    // markup, or an empty string when no slider is found.
                    return m_xmlData.DocumentElement.InnerXml;
                }
                catch (Exception exc)
                {
                    // Any failure is turned into an error element holding the exception message
                    // instead of being thrown to the caller.
                    return "<error>" + exc.Message + "</error>";
                }
            }
        }

        public XmlDocument OverviewXML
        {
            get
            {
                // The data loads only on first access, and later reads return the cached document
                // until OverviewXMLString reloads it.
                if (m_xmlData == null)
                {
                    GetOverviewWaitingList();
                }
                return m_xmlData;
            }
        }

        #endregion

        #region "Edit WLW"

        public Boolean Edit(String srwlwldUid)
        {
            return Edit(new Guid(srwlwldUid));
        }

        public Boolean Edit(Guid rwlwldUid)
        {
            // Without access to the Schedule function, the method returns false and opens no
            // dialog.
            if (!PrmApplication.ApplicationContext.SecurityAccessControl.ValidateAllowAccess(parentForm, "Schedule"))
                return false;

            #region Used ...

            // A separate object context is opened for the edit and disposed when the method
            // returns.
            using (ObjectContext f_objectContext = PrmApplication.ApplicationContext.CreateDefaultObjectContext())
            {
                RelWaitingListWaitingListDetailFactory f_relWaitingListWaitingListDetailFactory = new RelWaitingListWaitingListDetailFactory(f_objectContext);
                RelWaitingListWaitingListDetail f_relWaitingListWaitingListDetail =
                    f_relWaitingListWaitingListDetailFactory.FindObject(rwlwldUid);

                // An unknown uid returns false without showing anything.
                if (f_relWaitingListWaitingListDetail != null)
                {
                    String f_functionName = "";

                    PrmDataObject f_data = new PrmDataObject(f_relWaitingListWaitingListDetail);
                    // The list uid is read before the dialog opens, so it is still at hand for the
                    // refresh after a save or a delete.
                    Guid f_waitingListUid = f_relWaitingListWaitingListDetail.WaitingListUid;
                    using (FormEdit fe = new FormEdit(f_functionName, f_data, new ControlWaitingListDetail()))
                    {
                        // Marks the required fields configured for the waiting list detail find
                        // table on the edit control before the dialog is shown.
                        DOControlUtility.SetRequiredFields(fe.PrmDOUserControl, SystemGuid.FINDTABLE_WAITINGKLISTDETAIL.ToString());
                        bool f_isSave = DialogResult.OK == fe.ShowDialog(parentControl);

                        // A dialog closed without OK still counts as a change when the record was
                        // deleted in it, so the list is refreshed and true is returned.
                        if (!f_isSave && f_data.GO.IsDeleted)
                            f_isSave = true;

                        // Refresh waiting list.
                        if (f_isSave)
                        {
                            // The current time is passed with the list uid when the waiting list
                            // is flagged for refresh.
                            WaitingListUtls.UpdateRefresh(f_waitingListUid, DateTime.Now);
                        }
                        return f_isSave;
                    }
                }
            }
            return false;
            #endregion

        }

        #endregion
    }
}
