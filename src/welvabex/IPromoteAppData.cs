/*
 * Describes a promoted app: title, description, position, icon by URL or local path, and an open
 * action returning a bool.
 */
namespace welvabex
{
    /// <summary>
    /// 推广应用数据
    /// </summary>
    public interface IPromoteAppData
    {
        string getTitle();
        string getDesc();
        string getPosition();
        string getIconUrl();
        string getIconPath();
        bool open();
    }
}
