using System;
using cyviRix.Prm.Client.UI.BaseControls;
using cyviRix.Prm.Client.UtilityLibrary;

namespace cyviRix.Prm.Client
{

	/// <summary>
	/// Tree node describing an entry of the list editor.
	/// </summary>
	public class ListEditorTreeNode : PrmTreeNode
	{
		//fields
		#region Fields
		private string tableName;
		/// <summary>
		/// Type name of the control to create. When it is empty, a find control over TableName is
		/// used instead.
		/// </summary>
		private string controlFQN;
		/// <summary>
		/// Per-node settings copied into the find control's context when the node is selected.
		/// </summary>
		private ControlContext controlContext = new ControlContext();
		private bool allowSave;
		#endregion

		// properties
		#region Properties

        /// <summary>
        /// This component name of the table name to be set to the control
        /// </summary>
        public string TableName
        {
            get
            {
                return this.tableName;
            }
        }

		/// <summary>
		/// Complete path name of the control
		/// </summary>
        public string ControlFQN
        {
            get
            {
                return this.controlFQN;
            }
        }

        /// <summary>
        /// Use to set controls to enable/disable
        /// </summary>
        public ControlContext ControlContext
        {
            get
            {
                return this.controlContext;
            }
        }

        public bool AllowSave
        {
            get
            {
                return this.allowSave;
            }
        }
		#endregion

		// constructors
		#region Constructor
		/// <summary>
		/// Base constructor that just sets the text as the title
		/// </summary>
		/// <param name="text"></param>
		public ListEditorTreeNode( string text ) : base( text ) 
		{
            // Name mirrors the text so SelectLeafTreeNode can match on either.
            base.Name = text;
		}

		public ListEditorTreeNode( string text, string description, string tableName, string controlFQN ) 
					: base( text, description )
		{
            base.Name = text;
			this.tableName = tableName;
			this.controlFQN = controlFQN;
		}

		public ListEditorTreeNode( string text, string description, string tableName, string controlFQN, bool allowSave ) 
			: base( text, description )
		{
            base.Name = text;
			this.tableName = tableName;
			this.controlFQN = controlFQN;
			this.allowSave = allowSave;
		}
		#endregion

		// methods
		#region Methods
		/// <summary>
		/// Adds a Control Context key/value pair to setup things per
		/// this particular node, a bit of a nasty way to do this, but to preserver the
		/// other code here we get data types as strings.
		/// </summary>
		/// <param name="sName"></param>
		/// <param name="sValue"></param>
		/// <param name="sDatatype"></param>
		public void AddControlContextValue( string sName, string sValue, string sDatatype )
		{
            ControlContextValue ccv;
			switch ( sDatatype )
			{
				case "bool":
                    ccv = new ControlContextValue( (sValue.ToLower() == "true" ? true : false));
					break;
                case "guid":
                    ccv = new ControlContextValue(new Guid(sValue));
					break;
                default:
                    ccv = new ControlContextValue( null );
					break;
			}

			// Add is called with no check, so a duplicate name depends on how ControlContext.Add
			// handles it.
			controlContext.Add(sName, ccv );
		}
		#endregion

	}
}
