namespace Ant.Common
{
    /// <summary>
    /// 数据库连接字符串结构
    /// </summary>
    public class AppSettings
    {
        /// <summary>
        /// 数据库名称 全局参数
        /// </summary>
        public string DatabaseName { get; set; }

        /// <summary>
        /// 数据库类型  配置参数
        /// </summary>
        public string DatabaseType { get; set; }

        /// <summary>
        /// 是否加密
        /// </summary>
        public string IsConStringEncrypt { get; set; }

        /// <summary>
        /// 数据库key 配置参数
        /// </summary>
        public string DatabaseKey { get; set; }

        /// <summary>
        /// 读数据库  配置参数
        /// </summary>
        public string ReadData { get; set; }

        /// <summary>
        /// 写数据库  配置参数
        /// </summary>
        public string WriteData { get; set; }
    }
}
