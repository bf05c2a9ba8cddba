/// <summary>
/// Desktop.WaitingListSlider.
/// </summary>
namespace cyviRix.Prm.Client.Web.External.Desktop
{
    using System;
    using System.Windows.Forms;
    using Neo.Core;
    using cyviRix.Prm.Client.UI.BaseControls;
    using cyviRix.Prm.Client.UI.PrmGeneralControls.Edit.Scheduler;
    using cyviRix.Prm.Client.UtilityLibrary;
    using Wpf = System.Windows;

    /// <summary>
    /// ExternalHandler.
    /// </summary> 
    public class WaitingListSlider : ExternalHandler
    {
        /// <summary>
        /// The _control slider waiting list.
        /// </summary>
        private ControlSliderWaitingList _controlSliderWaitingList;

        #region constructors and destructor

        /// <summary>
        /// Initializes a new instance of the <see cref="WaitingListSlider"/> class.
        /// </summary>
        /// <param name="parentForm">Form that has this control.</param>
        /// <param name="parentControl">Control that invokes this object.</param>
        public WaitingListSlider(PrmDOForm parentForm, UserControl parentControl)
            : base(parentForm, parentControl)
        {
            // Looks up the enclosing slider control from parentControl; every property below reads
            // through it.
            this._controlSliderWaitingList = Uty.GetParentControl<ControlSliderWaitingList>(parentControl);            
        }

        /// <summary>
        /// Dispose of object resources.
        /// </summary>
        /// <remarks>Overriding the dispose method here could generate
        /// unneeded overrides in objects this change is missed or missing.
        /// </remarks>
        public override void Dispose()
        {
            // Dropping the reference keeps the handler from holding the control; the properties
            // must not be read after Dispose.
            this._controlSliderWaitingList = null;
            base.Dispose();
        }
        #endregion constructors and destructor

        #region Public Properties
        /// <summary>
        /// Gets SelectedWaitingList.
        /// </summary>  
        public System.Guid SelectedWaitingList
        {
            get
            {
                // These getters pass the control's current state straight through, so each read
                // sees its latest selection.
                return this._controlSliderWaitingList.SelectedWaitingList;
            }
        }

        /// <summary>
        /// Gets a value indicating whether ShowInactiveItems.
        /// </summary>  
        public bool ShowInactiveItems
        {
            get
            {
                return this._controlSliderWaitingList.ShowInactiveItems;
            }
        }

        /// <summary>
        /// Gets SortOrderings.
        /// </summary>  
        public PropertyComparer[] SortOrderings
        {
            get
            {
                return this._controlSliderWaitingList.SortOrderings;
            }
        }

        /// <summary>
        /// Gets a value indicating whether IsSortDirectionAscending.
        /// </summary>  
        public bool IsSortDirectionAscending
        {
            get
            {
                // The direction of the control's first sort ordering.
                SortDirection sortDirection = this._controlSliderWaitingList.SortOrderings[0].Direction;
                return sortDirection == SortDirection.Ascending ? true : false;
            }
        }

        #endregion Public Properties

        #region methods
        #endregion methods
    }
}
