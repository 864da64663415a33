/*
 * Puts the server-alive list and the announcement list into observable collections for binding.
 * Each call creates its own ClientServerService, not the shared one from ServiceFactory.
 */
using Common.Business;
using Common.Models;
using System.Collections.ObjectModel;

namespace Client.PC.MainApp.Business
{
    public class HomeService
    {
        public ObservableCollection<ServerALiveInfo> GetServerALiveInfos()
        {
            return new ObservableCollection<ServerALiveInfo>(new ClientServerService().GetServerALiveInfos());
        }

        public ObservableCollection<ServerAnnouncement> GetServerAnnouncements()
        {
            return new ObservableCollection<ServerAnnouncement>(new ClientServerService().GetServerAnnouncements());
        }
    }
}
