/*
 * Hands out one shared instance of each business service, created on first request and then kept
 * in a static field. Every getter takes its own lock, checks the field and builds the instance
 * only if it is null. Two threads asking for the same service at once therefore get the same
 * instance, while requests for different services do not wait on each other. No field is ever
 * reset, so state held inside a service, such as ConfigService's connection, stays for as long as
 * the process runs.
 */
using Common.Business;

namespace Client.PC.MainApp.Business
{
    public class ServiceFactory
    {
        /// <summary>
        /// 首页逻辑层
        /// </summary>
        private static HomeService Home { get; set; } = null;
        /// <summary>
        /// Each service has its own lock object, so a slow constructor for one service does not
        /// block the getters for the others.
        /// </summary>
        private readonly static object HomeLock = new object();
        
        /// <summary>
        /// 服务器列表逻辑层
        /// </summary>
        private static ServerListService ServerList { get; set; } = null;
        private static readonly object ServerListLock = new object();

        /// <summary>
        /// 玩家查询逻辑层
        /// </summary>
        private static QueryService Query { get; set; } = null;
        private static readonly object QueryLock = new object();

        /// <summary>
        /// 客户端内使用Api模块的逻辑层
        /// </summary>
        private static ClientServerService ClientService { get; set; } = null;
        private static readonly object ClientServiceLock = new object();

        /// <summary>
        /// 配置模块的逻辑层
        /// </summary>
        private static ConfigService ConfigService { get; set; } = null;
        private static readonly object ConfigServiceLock = new object();

        /// <summary>
        /// 下载模块的逻辑层
        /// </summary>
        private static DownloadService DownloadService { get; set; } = null;
        private static readonly object DownloadServiceLock = new object();

        /// <summary>
        /// 更新模块的逻辑层
        /// </summary>
        private static UpdateService UpdateService { get; set; } = null;
        private static readonly object UpdateServiceLock = new object();

        /// <summary>
        /// 快捷键模块的逻辑层
        /// </summary>
        private static BindingKeyService BindingKeyService { get; set; } = null;

        private static readonly object BindingKeyServiceLock = new object();




    
        /// <summary>
        /// The null check and the creation both sit inside the lock. Checking outside it could let
        /// two threads both see null and build two instances.
        /// </summary>
        public static HomeService GetHomeService()
        {
            lock (HomeLock)
            {
                if (Home == null)
                {
                    Home = new HomeService();
                }
                return Home;
            }
        }

        public static ServerListService GetServerListService()
        {
            lock (ServerListLock)
            {
                if (ServerList == null)
                {
                    ServerList = new ServerListService();
                }
                return ServerList;
            }
        }

        public static QueryService GetQueryService()
        {
            lock (QueryLock)
            {
                if (Query == null)
                {
                    Query = new QueryService();
                }
                return Query;
            }
        }

        /// <summary>
        /// UpdateService gets ClientServerService through this getter, so it shares this instance.
        /// HomeService builds its own instead.
        /// </summary>
        public static ClientServerService GetClientService()
        {
            lock (ClientServiceLock)
            {
                if (ClientService == null)
                {
                    ClientService = new ClientServerService();
                }
                return ClientService;
            }
        }

        /// <summary>
        /// Sharing one ConfigService also means every caller uses the single SQLite connection
        /// cached inside it.
        /// </summary>
        public static ConfigService GetConfigService()
        {
            lock (ConfigServiceLock)
            {
                if (ConfigService == null)
                {
                    ConfigService = new ConfigService();
                }
                return ConfigService;
            }
        }

        public static DownloadService GetDownloadService()
        {
            lock (DownloadServiceLock)
            {
                if (DownloadService == null)
                {
                    DownloadService = new DownloadService();
                }
                return DownloadService;
            }
        }

        public static UpdateService GetUpdateService()
        {
            lock (UpdateServiceLock)
            {
                if (UpdateService == null)
                {
                    UpdateService = new UpdateService();
                }
                return UpdateService;
            }
        }

        public static BindingKeyService GetBindingKeyService()
        {
            lock (BindingKeyServiceLock)
            {
                if (BindingKeyService == null)
                {
                    BindingKeyService = new BindingKeyService();
                }
                return BindingKeyService;
            }
        }
    }

}
