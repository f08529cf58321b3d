/*
 * Pairs a project name with a selection flag as plain mutable state that raises no change
 * notifications for bindings.
 */
namespace WcfClientGenerator.UI.Util
{
  public class SelectedProject
  {
    private bool isSelected;
    private string projectName;

    public bool IsSelected { get { return this.isSelected; } set { isSelected = value; } }
    public string ProjectName { get { return this.projectName; } set { projectName = value; } }
  }
}
