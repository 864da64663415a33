/*
 * Reuses Common.Business.ServerListService unchanged under this project's namespace.
 */
using Common.Business;

namespace Client.PC.MainApp.Business
{
    public class ServerListService : Common.Business.ServerListService
    {
    }
}
