namespace SellaTro.Entity
{
    /// <summary>
    /// GetDevBaseBoardInfo  
    /// 入参  
    /// 出参  
    /// <DevBaseBoard>
    /// 	<CPUNBR></CPUNBR>
    ///     <DVCNAM></DVCNAM>
    /// 	<MBDMFC></MBDMFC>
    /// 	<MBDNBR></MBDNBR>
    /// </DevBaseBoard>
    /// </summary>
    public class DevBaseBoard
    {
        /// <summary>
        /// CPU编号
        /// </summary>
        public string CPUNBR { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DVCNAM { get; set; }
        /// <summary>
        /// 主板制造商
        /// </summary>
        public string MBDMFC { get; set; }
        /// <summary>
        /// 主板编号
        /// </summary>
        public string MBDNBR { get; set; }
    }

    /// <summary>
    /// 网卡信息
    /// </summary>
    public class IpMacInfo
    {
        /// <summary>
        /// IP地址
        /// </summary>
        public string Ip { get; set; }
        /// <summary>
        /// MAC地址
        /// </summary>
        public string Mac { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }
    }
}
