using Melretro.SQLtoolbox.DesktopClient.Controls;

namespace Melretro.SQLtoolbox.DesktopClient.Tabs
{
    /// <summary>
    /// Base of the tab pages' contents.
    /// </summary>
    public class BaseTab : BaseUserControl
    {
    }
}
