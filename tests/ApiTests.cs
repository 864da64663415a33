using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.IO;
using System;
using Client.PC.MainApp.Business;
using Common.Enum;
using Xunit;

namespace Tests
{
    public class ApiTests
    {
        [Fact]
        public void VersionAndUpdateLog()
        {
            // The proxy must be set before the call, or the request goes wherever an earlier test
            // last pointed it.
            Proxy.UseApi();
            var version = ServiceFactory.GetClientService().GetAPIClientVersion();
            Assert.Equal(("2.0.0", 2, ClientUpdateType.forcible), (version.Version, version.VersionID, version.UpdateType));
            var info = ServiceFactory.GetUpdateService().GetUpdateInfos(version.Version, version.VersionID);
            Assert.Equal("2.0.0", info.UpdateVersion);
            // The texts are compared in list order, so index 2 on the next line is the third
            // entry, "Ping shown for offline servers".
            Assert.Equal(new[] { "Resource download center", "Key binding editor", "Ping shown for offline servers" }, info.UpdateLogDetailList.Select(x => x.Text));
            Assert.Equal("Fix", info.UpdateLogDetailList[2].Type);
        }

        [Fact]
        public void UnreachableApiGivesNullVersionAndLog()
        {
            Proxy.UseUnreachable();
            Assert.Null(ServiceFactory.GetClientService().GetAPIClientVersion());
            // The update service still returns an object when the API is unreachable; only its
            // detail list is null, so the test can read the property without a null check.
            Assert.Null(ServiceFactory.GetUpdateService().GetUpdateInfos("2.0.0", 2).UpdateLogDetailList);
        }

        [Fact]
        public void MapListPicksTheGame()
        {
            Proxy.UseApi();
            var download = ServiceFactory.GetDownloadService();
            // The second argument picks the game's section of the map list. "ze_harbor" is found
            // for both "csgo" and "css", while "de_yard" gives an empty list for "css" rather than
            // null.
            var csgo = download.GetDownloadMapList("ze_harbor", "csgo");
            Assert.Equal("ze_harbor", Assert.Single(csgo).mapname);
            Assert.Single(download.GetDownloadMapList("ze_harbor", "css"));
            Assert.Empty(download.GetDownloadMapList("de_yard", "css"));
        }

        [Fact]
        public async System.Threading.Tasks.Task ResourceListsForTheCheck()
        {
            Proxy.UseApi();
            var download = ServiceFactory.GetDownloadService();
            Assert.Equal(new[] { (1, "Zombie Escape"), (2, "Surf") }, download.GetResourceServerList().Select(x => (x.Code, x.Name)));
            Assert.Equal(new[] { "Models", "Materials", "Sounds" }, download.GetResourceFileType().Select(x => x.Name));
            var list = await download.GetResourceList(1, 2);
            var item = Assert.Single(list);
            Assert.Equal(("crate.vmt", "materials/props/crate.vmt"), (item.FileName, item.FilePath));
            // The proxy switches on the same service instance. The identical request against error
            // pages must come back null rather than throw.
            Proxy.UseErrorPages();
            Assert.Null(await download.GetResourceList(1, 2));
        }

        [Fact]
        public void KeyBindingLists()
        {
            Proxy.UseApi();
            var keys = ServiceFactory.GetBindingKeyService().GetKeyModelList();
            // Index 2 being "kp_end" pins the order of the key list as well as its contents.
            Assert.Equal(("kp_end", "Numpad 1"), (keys[2].Key, keys[2].Name));
            Assert.Equal(4, keys.Count);
            var functions = ServiceFactory.GetBindingKeyService().GetFunctionList();
            Assert.Equal(new[] { "+jump", "say !store", "drop" }, functions.Select(x => x.Value));
        }

        [Fact]
        public void UpdaterGetsTheFilesOfAVersion()
        {
            Proxy.UseApi();
            // The updater has its own ServiceFactory, separate from the main app's, and reaches
            // the API through the same proxy.
            var files = Client.PC.UpdateApp.Business.ServiceFactory.GetFileService().GetUpdateFiles(2);
            Assert.Equal(3, files.Count);
            var core = files.Single(x => x.FileName == "Core.dll");
            byte[] content = File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, "data", "updates", "2.0.0", "lib", "Core.dll"));
            // The reported MD5 must equal the lowercase hex digest of the served file under
            // data/updates/2.0.0/lib. The file size is the byte count written as a decimal string.
            Assert.Equal(Convert.ToHexString(MD5.HashData(content)).ToLowerInvariant(), core.MD5);
            Assert.Equal(content.Length.ToString(), core.FileSize);
            Proxy.UseUnreachable();
            Assert.Null(Client.PC.UpdateApp.Business.ServiceFactory.GetFileService().GetUpdateFiles(2));
        }
    }
}
