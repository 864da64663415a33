/*
 * Carries a server's name, run status, row number and note, and turns the status into a colour
 * name for display.
 */
namespace Common.Models
{
    public class ServerALiveInfo
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 运行状态 0：未知 1：运行中 2：已停止 3：已崩溃
        /// </summary>
        public int Status { set; get; }

        /// <summary>
        /// 颜色
        /// </summary>
        public string BrushColor
        {
            get
            {
                // Status 0 and any value outside 0 to 3 give Gray, 1 gives Green, 2 gives Orange
                // and 3 gives red, so a status of 7 shows Gray.
                switch (Status)
                {
                    case 0:
                        return "Gray";
                    case 1:
                        return "Green";
                    case 2:
                        return "Orange";
                    case 3:
                        return "red";
                    default:
                        return "Gray";
                }
            }
        }

        /// <summary>
        /// 行数
        /// </summary>
        public int RowNumber { set; get; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Tag { set; get; }
    }
}
