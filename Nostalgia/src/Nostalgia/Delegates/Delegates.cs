/*
 * Declares one void delegate per window event, each taking that event's argument object. OpenTK
 * supplies the frame and keyboard argument types, and System.ComponentModel supplies
 * CancelEventArgs for closing.
 */
using System;
using OpenTK;
using System.ComponentModel;
using OpenTK.Input;

namespace Nostalgia.Delegates
{
    public delegate void OnClosedDelegate(EventArgs e);
    /// <summary>
    /// CancelEventArgs carries a writable Cancel flag, so a handler can set it to ask that the
    /// close be stopped.
    /// </summary>
    public delegate void OnClosingDelegate(CancelEventArgs e);
    public delegate void OnDisposedDelegate(EventArgs e);
    public delegate void OnFocusedChangedDelegate(EventArgs e);
    public delegate void OnIconChangedDelegate(EventArgs e);
    /// <summary>
    /// The key-down and key-up delegates take the same KeyboardKeyEventArgs type, while key press
    /// takes KeyPressEventArgs, which carries the typed character.
    /// </summary>
    public delegate void OnKeyDownDelegate(OpenTK.Input.KeyboardKeyEventArgs e);
    public delegate void OnKeyPressDelegate(KeyPressEventArgs e);
    public delegate void OnKeyUpDelegate(OpenTK.Input.KeyboardKeyEventArgs e);
    public delegate void OnLoadDelegate(EventArgs e);
    public delegate void OnMouseEnterDelegate(EventArgs e);
    public delegate void OnMouseLeaveDelegate(EventArgs e);
    public delegate void OnMoveDelegate(EventArgs e);
    /// <summary>
    /// FrameEventArgs carries the time elapsed since the previous frame, for both rendering and
    /// updating.
    /// </summary>
    public delegate void OnRenderFrameDelegate(FrameEventArgs e);
    public delegate void OnResizeDelegate(EventArgs e);
    public delegate void OnTitleChangedDelegate(EventArgs e);
    public delegate void OnUnloadDelegate(EventArgs e);
    public delegate void OnUpdateFrameDelegate(FrameEventArgs e);
    public delegate void OnVisibleChangedDelegate(EventArgs e);
    public delegate void OnWindowBorderChangedDelegate(EventArgs e);
    public delegate void OnWindowInfoChangedDelegate(EventArgs e);
    public delegate void OnWindowStateChangedDelegate(EventArgs e);
}
