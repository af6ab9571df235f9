/*
 * Routes logic messages by name: AddListener chains delegates under a name, and SendLogicMsg calls
 * the chain for that name with the sender and a value. A name with no listeners is ignored. Both
 * static methods go through Instance, so the first call finds or creates the dispatcher.
 */
using System;
using System.Collections.Generic;

namespace EvriDor.Managers
{
    /* 消息发送者的标记接口 */
    public interface IMsgSender
    {
    }

    /* 逻辑消息分发：按消息名通知监听者 */
    public class YTDD_MsgDispatcher : WSingleton<YTDD_MsgDispatcher>
    {
        private Dictionary<string, Action<IMsgSender, object>> listeners = new Dictionary<string, Action<IMsgSender, object>>();

        public static void AddListener(string msgName, Action<IMsgSender, object> listener)
        {
            Action<IMsgSender, object> current;
            // When the name is new, current stays null, and null plus listener is just listener.
            // Adding the same listener twice makes it run twice.
            Instance.listeners.TryGetValue(msgName, out current);
            Instance.listeners[msgName] = current + listener;
        }

        public static void SendLogicMsg(IMsgSender sender, string msgName, object value)
        {
            Action<IMsgSender, object> listener;
            if (Instance.listeners.TryGetValue(msgName, out listener))
            {
                // Listeners run in the order they were added. An exception thrown by one stops the
                // ones after it and leaves this method.
                listener(sender, value);
            }
        }
    }
}
