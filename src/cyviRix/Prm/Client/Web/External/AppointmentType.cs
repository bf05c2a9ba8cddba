/*
 * Wraps one appointment type, looked up by its uid string, so callers can read its fields without
 * null checks. FindAppointmentType loads the record, or clears it on a null or empty uid. While
 * nothing is loaded, every property falls back to an empty string, false or zero. Each lookup
 * replaces the previous one.
 */
using System;
using System.Web;
using System.Windows.Forms;
using cyviRix.Prm.BusinessObject;
using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.Web.External
{
  public class AppointmentType : ExternalHandler
  {
    #region Variables and Properties

    ListAppointmentType _appointmentType;
    #endregion

    #region Constructors/Destructors
    public AppointmentType(PrmDOForm parentForm, UserControl parentControl):base(parentForm, parentControl)
    {
    }
    #endregion 

    #region Public Methods
    public bool FindAppointmentType(string AppointmentTypeUid)
    {
      // A non-empty string that is not a valid Guid makes the Guid constructor throw a
      // FormatException.
      if (AppointmentTypeUid == null || AppointmentTypeUid == "")
        _appointmentType = null;
      else
        _appointmentType = listAppointmentTypeFactory.FindObject(new Guid(AppointmentTypeUid));
        
      return Found;
    }
    #endregion
    
    #region Private and Protected
    private ListAppointmentTypeFactory listAppointmentTypeFactory
    {
      // A new factory is built on every access, bound to the handler's current objectContext.
      get { return new ListAppointmentTypeFactory(this.objectContext); }
    }
    #endregion

    #region Public Properties
    public bool Found
    {
      get { return _appointmentType != null; }
    }
    public string Name    {      get { return Found ? _appointmentType.Name : "";      }    }
    public bool Blocking{      get { return Found && _appointmentType.Blocking; }    }
    public bool AllowBlockingOverride { get { return Found && _appointmentType.AllowBlockOverride; } }
    public string Color{      get { return Found ? _appointmentType.Color : "";            }    }
    public int Duration {      get { return Found ? _appointmentType.Duration: 0;  }    }
    public string AppointmentTypeUid
    {
      get { return Found ? _appointmentType.AppointmentTypeUid.ToString(): "";  }
    }
    #endregion
  }
}
