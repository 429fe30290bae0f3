/*
 * Lazily created singleton that routes messages by string. Handlers register per route, and
 * EmitMessage calls each handler registered for that route with the route and up to two payload
 * objects. Each route keeps an ArrayList of handlers; a route nobody has listened to has no entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MessageManager
{
    //消息列表
    private Dictionary<string, ArrayList> handlerLists = new Dictionary<string, ArrayList>();

    //单例
    private static MessageManager gManager;

    public static MessageManager GetInstance()
    {
        if (MessageManager.gManager == null)
        {
            MessageManager.gManager = new MessageManager();
        }
        return MessageManager.gManager;
    }

    // 添加路由
    public void AddListener(string route, IMessageHandler handler)
    {
        if (null == handlerLists)
        { return; }

        // A handler is added at most once per route, and the list is created on the first
        // registration.
        if (handlerLists.ContainsKey(route))
        {
            ArrayList hanlderList = handlerLists[route];
            if (hanlderList.IndexOf(handler) == -1)
            {
                hanlderList.Add(handler);
            }
        }
        else
        {
            ArrayList templHandlerList = new ArrayList();
            templHandlerList.Add(handler);
            handlerLists.Add(route, templHandlerList);
        }
    }

    // 移除路由
    public void RemoveListener(string route, IMessageHandler handler)
    {
        if (null == handlerLists)
        { return; }

        if (handlerLists.ContainsKey(route))
        {
            ArrayList hanlderList = handlerLists[route];

            // Removing a handler that is not registered, or from an unknown route, does nothing.
            if (hanlderList.IndexOf(handler) != -1)
            {
                hanlderList.Remove(handler);
            }
        }
    }

    // 移除所有路由
    public void RemoveListenerAll(IMessageHandler handler)
    {
        if (null == handlerLists)
        { return; }
        // Removes the handler from every route; routes left empty keep their empty list.
        foreach (KeyValuePair<string, ArrayList> item in handlerLists)
        {
            ArrayList hanlderList = item.Value;
            hanlderList.Remove(handler);
        }
    }

    /// <summary>
    /// 推送消息 
    /// </summary>
    /// <param name="route">路由.</param>
    /// <param name="msg">消息.</param>
    public void EmitMessage(string route, object msg = null, object msg0 = null)
    {
        if (null == handlerLists)
        { return; }
        if (handlerLists.ContainsKey(route))
        {
            // Iterates a copy, so a handler can add or remove listeners of this route.
            foreach (var item in new ArrayList(handlerLists[route]))
            {
                // A throwing handler is logged and the loop continues, so the remaining handlers
                // still receive the message.
                try
                {
                    ((IMessageHandler)item).MessageCallbackHandler(route, msg, msg0);

                }
                catch (System.Exception e)
                {
                    Debug.LogError("EmitMessage err:route=" + route + ",msg=" + msg);
                    Debug.LogError(e.Message);
                }
            }
        }
    }
}
