/*
 * Members equal the Win32 mouse message numbers (WM_MOUSEMOVE is 0x200, or 512, and so on), so a
 * raw message value casts directly; Unkonw is -1, which is no mouse message.
 */
namespace QUAVADOR.DotNetUtils.Hook.Shared
{
    public enum MouseActivityType
    {
        Unkonw = -1,
        MouseMove = 512,
        LButtonDown = 513,
        LButtonUp = 514,
        LButtonDbClick = 515,
        RButtonDown = 516,
        RButtonUp = 517,
        RButtonDbClick = 518,
        MButtonDown = 519,
        MButtonUp = 520,
        MButtonDbClick = 521,
        XButtonDown = 523,
        XButtonUp = 524,
        XButtonDbClick = 525,
        MouseWheel = 522,
        MouseHover = 673,
        MouseLeave = 675
    }
}
