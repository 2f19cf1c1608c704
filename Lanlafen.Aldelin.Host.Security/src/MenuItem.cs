/*
 * Menu entry shape: route, module, title, styling and link fields, flags, a menu group number,
 * availability and nested children, with no logic of its own.
 */
namespace Lanlafen.Aldelin.Host.Security
{

  public class MenuItem
  {
    public string Route { get; set; }
    public string ModuleId { get; set; }
    public string Title { get; set; }
    public bool Nav { get; set; }
    public string Css { get; set; }
    public string Url { get; set; }
    public string Text { get; set; }
    public bool IsModule { get; set; }
    public bool IsSettings { get; set; }
    public bool IsOutside { get; set; }
    public int MenuGroup { get; set; }
    public bool IsAvaliable { get; set; }
    public MenuItem[] Childs { get; set; }
  }
}
