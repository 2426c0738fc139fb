namespace SellaTro
{
    /// <summary>
    /// Operation keys. The names are passed through ToString() to OperationFactory.CreateOperate
    /// and to the wform operation, so each name must match the key spelled there.
    /// </summary>
    public enum OperatType
    {
        cform,
        wform,
        Mobile
    }
}
