/*
 * Lists the two login types, PW and Msg, as enum values.
 */
namespace SellaTro.CBSControl.CBS6Control
{
    public enum UniLoginType
    {
        PW,
        Msg
    }
}
