/*
 * Pairs an update version string with its list of log entries.
 */
using System.Collections.Generic;

namespace Common.Models
{
    public class UpdateInfoModel
    {
        public string UpdateVersion { set; get; }
        public List<ClientUpdateLog> UpdateLogDetailList { set; get; }
    }
}
