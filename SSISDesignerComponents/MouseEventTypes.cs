/*
 * Flag values for mouse events, so the named events can be combined bitwise.
 */
using System;

namespace SSISDesignerComponents {
    [Flags]
    public enum MouseEventTypes {
        All = 0,
        LeftClick = 0x01,
        RightClick = 0x02,
        DoubleClick = 0x04,
        MouseEnter = 0x08,
        MouseLeave = 0x10,
    }

}
