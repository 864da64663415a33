/*
 * Enumerations for game servers (game, network line, mode), the kind of client update and the game
 * launch mode.
 */
namespace Common.Enum
{
    /// <summary>
    /// 服务器所属游戏
    /// </summary>
    public enum GameServerGameType
    {
        CounterStrikeGlobalOffensive,
        CounterStrikeSourceV34,
    }

    /// <summary>
    /// 服务器线路
    /// </summary>
    public enum GameServerNetType
    {
        ALL,
        MainLine,
        Telecom,
    }

    /// <summary>
    /// 服务器模式
    /// </summary>
    public enum GameServerModeType
    {
        ALL,
        Draw,
        ZombieEscape,
        TTT,
        Bhop,
        KZ,
        MiniGame,
        Surf,
        Trikz,
        Counting,
        DeathRun,
    }

    /// <summary>
    /// 客户端更新类型：cut 显示更新按钮，forcible 弹窗提示更新
    /// </summary>
    public enum ClientUpdateType
    {
        cut = 1,
        forcible = 2,
        /// <summary>
        /// Aliases of cut and forcible, sharing values 1 and 2.
        /// </summary>
        UpdateButton = cut,
        RootDialog = forcible,
    }

    /// <summary>
    /// 游戏启动模式
    /// </summary>
    public enum GameModelType
    {
        CN = 0,
        /// <summary>
        /// JoinGameHelper.Start compares its int type with GLOBAL; any other value, not just CN,
        /// selects -perfectworld.
        /// </summary>
        GLOBAL = 1,
    }
}
