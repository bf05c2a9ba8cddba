using cyviRix.Prm.Client.UI.BaseControls;

namespace cyviRix.Prm.Client.UI.Desktop
{
    /// <summary>
    /// The classic desktop. Its resources hold the menu and toolbar image list
    /// (imageList.ImageStream) that the desktop forms share.
    /// </summary>
    public class FormDesktop : PrmDOForm
    {
    }
}
