using System;

namespace SellaTro.Entity
{
    /// <summary>
    /// 业务信息
    /// </summary>
    public class FepState
    {
        /// <summary>
        /// 业务名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 业务类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 业务端口号
        /// </summary>
        public string USIPAD { get; set; }

        /// <summary>
        /// 当前业务状态
        /// </summary>
        public string DCKSTS { get; set; }

        /// <summary>
        /// 目标FEP编号
        /// </summary>
        public string ENTCOD { get; set; }
    }
}
