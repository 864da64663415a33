/*
 * Tests ConfigService, which keeps settings models as tables in a file inside a fresh temporary
 * folder. xUnit builds a new class instance per test, so each test gets its own folder, which
 * Dispose deletes with everything in it. Reads go through new service instances so that values
 * must come from the file rather than from memory. The tests cover defaults on a fresh store,
 * round trips of three models, creating a table on the first save, and adding columns a model has
 * gained.
 */
using System;
using System.IO;
using Client.PC.MainApp.Business;
using Client.PC.MainApp.Models.Base;
using Client.PC.MainApp.Models.ConfigModels;
using Xunit;

namespace Tests
{
    public class ConfigStoreTests : IDisposable
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no dashes, so every instance gets a distinct
        /// folder name.
        /// </summary>
        private readonly string folder = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));

        private ConfigService NewService()
        {
            // The store file sits inside the folder, so the recursive delete in Dispose removes it
            // too.
            return new ConfigService { ConfigPath = folder, ConfigDBPath = Path.Combine(folder, "Config.bin") };
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        [Fact]
        public void FreshStoreGivesDefaults()
        {
            var service = NewService();
            var window = service.GetConfig<MainWindowConfigModel>("t_MainWindowConfig");
            var home = service.GetConfig<HomeConfigModel>("t_HomeConfig");
            // A fresh store gives the model defaults: 900 by 550 for the window, and game model 2
            // with auto-join off.
            Assert.Equal((900d, 550d), (window.Width, window.Height));
            Assert.Equal((2, false), (home.GameModel, home.IsAutoJoinGame));
            // The table now exists with its default row, and reading it gives the same values.
            var again = NewService().GetConfig<HomeConfigModel>("t_HomeConfig");
            Assert.Equal((2, false), (again.GameModel, again.IsAutoJoinGame));
        }

        [Fact]
        public void SavedSettingsComeBackInANewService()
        {
            var service = NewService();
            var window = service.GetConfig<MainWindowConfigModel>("t_MainWindowConfig");
            // The reopened service expects 1024, not 1024.4, so the fractional part of the width
            // is not kept.
            window.Width = 1024.4;
            window.Height = 700;
            service.UpdateConfig(window, "t_MainWindowConfig");
            var home = service.GetConfig<HomeConfigModel>("t_HomeConfig");
            home.GameModel = 1;
            home.IsAutoJoinGame = true;
            service.UpdateConfig(home, "t_HomeConfig");
            var list = service.GetConfig<ServerListConfigModel>("t_ServerListConfig");
            list.GameServerModelType = 2;
            list.GameServerGamelType = 1;
            list.IsShowSeverInfo = true;
            list.IsExpanded = true;
            service.UpdateConfig(list, "t_ServerListConfig");

            var reopened = NewService();
            var window2 = reopened.GetConfig<MainWindowConfigModel>("t_MainWindowConfig");
            Assert.Equal((1024d, 700d), (window2.Width, window2.Height));
            var home2 = reopened.GetConfig<HomeConfigModel>("t_HomeConfig");
            Assert.Equal((1, true), (home2.GameModel, home2.IsAutoJoinGame));
            var list2 = reopened.GetConfig<ServerListConfigModel>("t_ServerListConfig");
            Assert.Equal((2, 1, true, true), (list2.GameServerModelType, list2.GameServerGamelType, list2.IsShowSeverInfo, list2.IsExpanded));
        }

        [Fact]
        public void FirstSaveCreatesTheTableFromTheModel()
        {
            // UpdateConfig runs on an empty folder with no prior GetConfig, so saving alone must
            // create the table and its row.
            NewService().UpdateConfig(new HomeConfigModel { GameModel = 0, IsAutoJoinGame = true }, "t_HomeConfig");
            var home = NewService().GetConfig<HomeConfigModel>("t_HomeConfig");
            Assert.Equal((0, true), (home.GameModel, home.IsAutoJoinGame));
        }

        /// <summary>
        /// Has only GameModel, so reading through it first creates a table that lacks the
        /// IsAutoJoinGame column.
        /// </summary>
        private class OldHomeConfigModel : BaseConfigModel
        {
            public int GameModel { get; set; } = 0;
        }

        [Fact]
        public void OlderTableGainsTheNewColumns()
        {
            NewService().GetConfig<OldHomeConfigModel>("t_HomeConfig");
            var service = NewService();
            var home = service.GetConfig<HomeConfigModel>("t_HomeConfig");
            // The old row keeps GameModel 0, and the added column reads as false.
            Assert.Equal((0, false), (home.GameModel, home.IsAutoJoinGame));
            home.IsAutoJoinGame = true;
            service.UpdateConfig(home, "t_HomeConfig");
            // A new service reads true, which shows the save wrote into the column added by the
            // upgrade.
            Assert.True(NewService().GetConfig<HomeConfigModel>("t_HomeConfig").IsAutoJoinGame);
        }
    }
}
