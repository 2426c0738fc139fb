namespace SellaTro.Entity
{
    /// <summary>
    /// fep
    /// </summary>
    public enum FEP
    {
        /// <summary>
        /// ERP
        /// </summary>
        ERP,
        /// <summary>
        /// MQ
        /// </summary>
        MQ
    }
}
