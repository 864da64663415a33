/*
 * Declares Prism pub/sub event types that carry an int, a bool, or a tuple of server info, dialog
 * state and fetch-method string to subscribers.
 */
using Client.PC.MainApp.Extends.Enum;
using Common.Models;
using Prism.Events;
using System;

namespace Client.PC.MainApp.Extends
{
    /// <summary>
    ///     Int类型的通知事件类
    /// </summary>
    public class IntSentEvent : PubSubEvent<int>
    {
    }

    public class BoolSentEvent : PubSubEvent<bool>
    {
    }

    public class GameServerInfoSentEvent : PubSubEvent<(GameServerInfo GameServerInfo, DialogOpenStatusEnum DialogOpenStatus, String FetchMethod)>
    {
    }
}
