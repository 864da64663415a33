/*
 * Hands out one shared FileService and one shared ClientServerService, each created on first
 * request and reused afterward.
 */
namespace Client.PC.UpdateApp.Business
{
    public class ServiceFactory
    {
        private static FileService FileService  { get; set; } = null;
        private static readonly object FileServiceLock = new object();

        public static FileService GetFileService()
        {
            // The null check and creation sit inside the lock, so threads calling at once still
            // get the same instance; each service has its own lock, so creating one never waits on
            // the other.
            lock (FileServiceLock)
            {
                if (FileService == null)
                {
                    FileService = new FileService();
                }
                return FileService;
            }
        }

        private static ClientServerService ClientServerService  { get; set; } = null;
        private static readonly object ClientServerServiceLock = new object();

        public static ClientServerService GetClientServerService()
        {
            lock (ClientServerServiceLock)
            {
                if (ClientServerService == null)
                {
                    ClientServerService = new ClientServerService();
                }
                return ClientServerService;
            }
        }
    }
}
