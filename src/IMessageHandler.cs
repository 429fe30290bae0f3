/// <summary>
/// 消息接收接口，由MessageManager推送
/// </summary>
public interface IMessageHandler
{
    /// <summary>
    /// Receives a message's route together with two payload objects.
    /// </summary>
    void MessageCallbackHandler(string route, object msg, object msg0);
}
