namespace Ant.Common
{
    /// <summary>
    /// 序列化格式
    /// </summary>
    public enum Format
    {
        Xml,
        Json
    }
}
