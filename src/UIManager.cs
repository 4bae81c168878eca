using System.Linq;
using QUALARA;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Contain the Common methods for all UIPanel (or all view).
/// You can also put your general MSingleton or settings here.
/// </summary>
public class UIManager : MController<UiPanelType>
{
    /// <summary>
    /// SingleOrDefault throws if two panels share a type. It returns null if none match or the cast
    /// to T fails.
    /// </summary>
    public T GetPanel<T>(UiPanelType panelType) where T : MView<UiPanelType>
    {
        return panels.SingleOrDefault(o => o.Type == panelType) as T;
    }

    public override void SwitchPanel(UiPanelType panelToOpen)
    {
        base.SwitchPanel(panelToOpen);
    }
}
