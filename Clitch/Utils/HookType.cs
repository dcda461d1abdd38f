/*
 * Hook kinds numbered as the Win32 WH_* constants taken by SetWindowsHookEx, e.g. WH_KEYBOARD_LL
 * is 13 and WH_MOUSE_LL 14.
 */
namespace Clitch.Utils
{
    public enum HookType
    {
        WH_CALLWNDPROC = 4,
        WH_CALLWNDPROCRET = 12,
        WH_CBT = 5,
        WH_DEBUG = 9,
        WH_FOREGROUNDIDLE = 11,
        WH_GETMESSAGE = 3,
        WH_JOURNALPLAYBACK = 1,
        WH_JOURNALRECORD = 0,
        WH_KEYBOARD = 2,
        WH_KEYBOARD_LL = 13,
        WH_MOUSE = 7,
        WH_MOUSE_LL = 14,
        WH_MSGFILTER = -1,
        WH_SHELL = 10,
        WH_SYSMSGFILTER = 6,
    };
}
