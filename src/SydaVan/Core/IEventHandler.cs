/*
 * Contract for objects that receive named events along with their trigger data.
 */
namespace SydaVan.Core
{
    /// <summary>
    /// 事件监听者：由EventComponent按事件名回调
    /// </summary>
    public interface IEventHandler
    {
        void EventHandler(string eventType, TriggerData triggerData);
    }
}
