/*
 * Enumerates countdown display modes: hidden, product page only, or always.
 */
namespace MelveVo.Plugin.Misc.CountdownTimer
{
    public enum DisplayCountdownValues
    {
        NoDisplay = 0,
        ShowOnProductPage = 1,
        Always = 2,
    }
}
