/*
 * Watches window messages before they are dispatched and turns pointer movement and leave
 * messages, in both client and non-client areas, into MouseMove events that carry an enter or
 * leave action. The filter passes the owner-set sender object as the event's sender and never
 * swallows a message, so every message still reaches its control.
 */
using System.Windows.Forms;
using System;

namespace LockDownSvc
{
    public class MouseMoveFilter : IMessageFilter
    {
        public class MouseMoveEvent : EventArgs
        {
            public enum MouseAction { eNone, eEnter, eLeave };
            public MouseAction mouseAction;
        }
  
        #region Constants

        // Messages.
        const int WM_MOUSELEAVE = 0x02A3;
        const int WM_NCMOUSEMOVE = 0x00A0;
        const int WM_MOUSEMOVE = 0x0200;
        const int WM_NCMOUSELEAVE = 0x02A2;

        #endregion

        public object sender;
        /// <summary>
        /// Handlers get a plain EventArgs and must cast it to MouseMoveEvent to read mouseAction.
        /// </summary>
        public EventHandler MouseMove;

        #region IMessageFilter Members

        /// <summary>
        /// Filters out a message before it is dispatched.
        /// </summary>
        /// <returns>Return true to filter the message and stop it from being dispatched; return false to allow the message to continue to the next filter or control.</returns>
        /// <param name="m">The message to be dispatched. You cannot modify this message.</param>
        public bool PreFilterMessage(ref Message m)
        {
            switch (m.Msg)
            {
                case WM_NCMOUSEMOVE:
                case WM_MOUSEMOVE:
                    // Every move message raises this, not just the first, so handlers see repeated
                    // eEnter events while the pointer moves.
                    if (MouseMove != null)
                    {
                        MouseMove(sender, new MouseMoveEvent() { mouseAction = MouseMoveEvent.MouseAction.eEnter });
                    }                        
                    break;

                case WM_NCMOUSELEAVE:
                case WM_MOUSELEAVE:
                    if (MouseMove != null)
                    {
                        MouseMove(sender, new MouseMoveEvent() { mouseAction = MouseMoveEvent.MouseAction.eLeave });
                    }
                    break;

                default:
                    break;
            }

            // Returning false lets every message carry on to the next filter or control.
            return false;
        }

        #endregion
    }
}
