/*
 * Six named states, carried with server info in GameServerInfoSentEvent messages.
 */
namespace Client.PC.MainApp.Extends.Enum
{
    public enum DialogOpenStatusEnum
    {
        刷新服务器列表,
        刷新服务器,
        主页打开区服选择框,
        服务器列表打开区服选择框,
        服务器列表的服务器详细信息打开区服选择框,
        服务器列表打开服务器详细信息,
    }
}
