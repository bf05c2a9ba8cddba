// Namespaces that the medication, prescription and reconciliation handlers import but that hold
// no code of this fragment yet (see Namespaces.cs).

namespace Log4NetLib { }
namespace cyviRix.Prm.Utilities { }
namespace cyviRix.Prm.Client.Common { }
namespace AppService.Core.Models.Medication { }
namespace AppService.Core.Models.ClinicalInformation { }
namespace cyviRix.Prm.Client.UI.PrmForms { }
namespace cyviRix.FrameworkBO.Interface { }
namespace cyviRix.Framework.Core { }
