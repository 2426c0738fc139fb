namespace SellaTro.CBSDll
{
    /// <summary>
    /// 消息队列
    /// </summary>
    public class MessageQueue
    {
    }
}
