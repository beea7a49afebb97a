/// <summary>
/// Turn report panel.
/// </summary>
public class ReportPanelUI : ShowHideUI
{
}
