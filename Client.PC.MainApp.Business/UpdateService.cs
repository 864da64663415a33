/*
 * Builds an update-info model from the given version string and from the change logs for the given
 * version ID, fetched through the shared ClientServerService.
 */
using Common.Models;
using System;

namespace Client.PC.MainApp.Business
{
    public class UpdateService
    {
        public UpdateInfoModel GetUpdateInfos(string Version, int VersionID)
        {
            UpdateInfoModel updateInfo = new UpdateInfoModel()
            {
                UpdateVersion = Version
            };
            updateInfo.UpdateLogDetailList = ServiceFactory.GetClientService().GetClientUpdateLogs(VersionID);
            return updateInfo;
        }
    }
}
