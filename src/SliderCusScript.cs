/*
 * Sends a synthetic left click through the Windows user32 mouse_event call when neither the left
 * nor the middle button is held, unless the last UI hit is something other than a Button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class SliderCusScript : MonoBehaviour
{
    [System.Runtime.InteropServices.DllImport("user32.dll")]
    static extern void mouse_event(MouseEventFlag flags, int dx, int dy, uint data, UIntPtr extraInfo);

    /// <summary>
    /// Values are the Win32 MOUSEEVENTF flags; only LeftDown and LeftUp are used here.
    /// </summary>
    [Flags]
    enum MouseEventFlag : uint
    {
        Move = 0x0001,
        LeftDown = 0x0002,
        LeftUp = 0x0004,
        RightDown = 0x0008,
        RightUp = 0x0010,
        MiddleDown = 0x0020,
        MiddleUp = 0x0040,
        XDown = 0x0080,
        XUp = 0x0100,
        Wheel = 0x0800,
        VirtualDesk = 0x4000,
        Absolute = 0x8000
    }

    public void CheckSliderSimClick()
    {
        if (!Input.GetMouseButton(0) && !Input.GetMouseButton(2))
        {
            if ((UICamera.lastHit.transform != null) && (UICamera.lastHit.transform.GetComponent<Button>() == null))
            {
                return;
            }
            // Without the Move flag dx and dy are not applied, so the down and up land at the
            // current cursor position.
            mouse_event(MouseEventFlag.LeftDown, 0, 0, 0, UIntPtr.Zero);
            mouse_event(MouseEventFlag.LeftUp, 0, 0, 0, UIntPtr.Zero);
        }
    }

}
