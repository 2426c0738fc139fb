/*
 * Declares two callback delegates: one taking an object array, one parameterless.
 */
namespace SellaTro.CBSDll
{
    public delegate void InvokeWrok(object[] workResult);

    public delegate void LastOneSingle();
}
