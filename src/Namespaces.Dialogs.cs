// Namespaces that the dialog handlers (combined services, EPCS, popup browser, reconciliation
// detail, batch completion, duplicate persons) import but that hold no code of this fragment yet
// (see Namespaces.cs).

namespace cyviRix.Prm.Utilities { }
namespace cyviRix.Prm.Client.UI.Util { }
