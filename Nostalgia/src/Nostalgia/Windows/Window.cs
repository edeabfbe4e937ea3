/*
 * Provides the game window: it requests an OpenGL 4.1 forward-compatible context, then creates a
 * Cg context whose parameter updates are deferred. It also records the driver's version string and
 * whether a core profile was granted, and installs a Cg error handler. Framebuffer and texture
 * managers are created lazily on first access. Every window event override runs OpenTK's base
 * handling and then one optional callback registered through the matching setter. OnUnload
 * reverses that order so the callback can still use the live contexts before they are disposed.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using CgNet;
using CgNet.GL;

using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;

using Nostalgia.Delegates;
using Nostalgia.Enumerations;
using Nostalgia.Resources;
using Nostalgia.Tools;

namespace Nostalgia.Windows
{
	public class Window : GameWindow
	{
		private bool coreProfile;
		/// <summary>
		/// Kept in a field because, after SetErrorHandler, only native Cg code refers to this
		/// delegate; the field keeps it reachable for the garbage collector while the window lives.
		/// </summary>
		private Cg.CgErrorHandlerFuncDelegate errorHandlerDelegate;

		// Cg context
		private Context cgContext;

		// Framebuffer
		private FramebufferManager framebufferManager;

		// Window event delegates
		private OnClosedDelegate onClosedDelegate;
		private OnClosingDelegate onClosingDelegate;
		private OnDisposedDelegate onDisposedDelegate;
		private OnFocusedChangedDelegate onFocusedChangedDelegate;
		private OnIconChangedDelegate onIconChangedDelegate;
		private OnKeyDownDelegate onKeyDownDelegate;
		private OnKeyPressDelegate onKeyPressDelegate;
		private OnKeyUpDelegate onKeyUpDelegate;
		private OnLoadDelegate onLoadDelegate;
		private OnMouseEnterDelegate onMouseEnterDelegate;
		private OnMouseLeaveDelegate onMouseLeaveDelegate;
		private OnMoveDelegate onMoveDelegate;
		private OnRenderFrameDelegate onRenderFrameDelegate;
		private OnResizeDelegate onResizeDelegate;
		private OnTitleChangedDelegate onTitleChangedDelegate;
		private OnUnloadDelegate onUnloadDelegate;
		private OnUpdateFrameDelegate onUpdateFrameDelegate;
		private OnVisibleChangedDelegate onVisibleChangedDelegate;
		private OnWindowBorderChangedDelegate onWindowBorderChangedDelegate;
		private OnWindowInfoChangedDelegate onWindowInfoChangedDelegate;
		private OnWindowStateChangedDelegate onWindowStateChangedDelegate;

		private string contextVersion;

		private TextureManager textureManager;

		/// <summary>
		/// The base call passes major 4, minor 1 and ForwardCompatible. The GL queries below run
		/// after the base constructor has created the context.
		/// </summary>
		public Window(int width, int height, GraphicsMode mode, string title,
		              GameWindowFlags options, VSyncMode vsyncMode)
			: base(width, height, mode, title, options, DisplayDevice.Default, 4, 1,
			       GraphicsContextFlags.ForwardCompatible)
		{
			this.VSync = vsyncMode;
			// Debian's OpenTK 1.1 is a debug build that throws on every GL error; a release
			// build, which the engine is written against, leaves them to GL.GetError.
			this.Context.ErrorChecking = false;
			this.cgContext = CgNet.Context.Create();
			// Deferred mode lets parameter values set through Cg wait until a program is bound,
			// rather than being applied immediately.
			this.cgContext.ParameterSettingMode =
				CgNet.ParameterSettingMode.Deferred;
			this.contextVersion = GL.GetString(StringName.Version);

			int profileMask;
			// The profile mask is a bit set; coreProfile becomes true only when the core bit is
			// present, and a mask with only the compatibility bit leaves it false.
			GL.GetInteger((GetPName)All.ContextProfileMask, out profileMask);

			if ((profileMask &
			     Convert.ToInt32(ContextProfileMask.ContextCoreProfileBit)) != 0 )
			{
				this.coreProfile = true;
			}

			// With the title "Demo" this yields "Demo - OpenGL " plus the driver's version string
			// plus " context. Core profile: true"; ToLower turns "True" into "true".
			this.Title += " - OpenGL " + contextVersion + " context. Core profile: " +
				coreProfile.ToString().ToLower();

			CgGL.SetDebugMode(false);

			this.errorHandlerDelegate =
				new Cg.CgErrorHandlerFuncDelegate(MessageHandler.CgErrorEventHandler);

			CgNet.Cg.SetErrorHandler(errorHandlerDelegate, IntPtr.Zero);
		}

		public Context CgContext
		{
			get { return cgContext; }
		}

		public string ContextVersion
		{
			get { return contextVersion; }
		}

		public bool CoreProfile
		{
			get { return coreProfile; }
		}

		/// <summary>
		/// Created on first access and then reused; it receives this window, whereas TextureManager
		/// is built without arguments.
		/// </summary>
		public FramebufferManager FramebufferManager
		{
			get
			{
				if (framebufferManager == null)
				{
					framebufferManager = new FramebufferManager(this);
				}

				return framebufferManager;
			}
		}

		public TextureManager TextureManager
		{
			get
			{
				if (textureManager == null)
				{
					textureManager = new TextureManager();
				}

				return textureManager;
			}
		}

		public Rectangle GetClientRectangle()
		{
			return this.ClientRectangle;
		}

		/// <summary>
		/// Each event holds a single callback: calling a setter again replaces the previous
		/// callback, and passing null disables it.
		/// </summary>
		public void SetOnClosedDelegate(OnClosedDelegate onClosedDelegate)
		{
			this.onClosedDelegate = onClosedDelegate;
		}

		public void SetOnClosingDelegate(OnClosingDelegate onClosingDelegate)
		{
			this.onClosingDelegate = onClosingDelegate;
		}

		public void SetOnDisposedDelegate(OnDisposedDelegate onDisposedDelegate)
		{
			this.onDisposedDelegate = onDisposedDelegate;
		}

		public void SetOnFocusedChangedDelegate(
			OnFocusedChangedDelegate onFocusedChangedDelegate)
		{
			this.onFocusedChangedDelegate = onFocusedChangedDelegate;
		}

		public void SetOnIconChangedDelegate(OnIconChangedDelegate onIconChangedDelegate)
		{
			this.onIconChangedDelegate = onIconChangedDelegate;
		}

		public void SetOnKeyDownDelegate(OnKeyDownDelegate onKeyDownDelegate)
		{
			this.onKeyDownDelegate = onKeyDownDelegate;
		}

		public void SetOnKeyPressDelegate(OnKeyPressDelegate onKeyPressDelegate)
		{
			this.onKeyPressDelegate = onKeyPressDelegate;
		}

		public void SetOnKeyUpDelegate(OnKeyUpDelegate onKeyUpDelegate)
		{
			this.onKeyUpDelegate = onKeyUpDelegate;
		}

		public void SetOnLoadDelegate(OnLoadDelegate onLoadDelegate)
		{
			this.onLoadDelegate = onLoadDelegate;
		}

		public void SetOnMouseEnterDelegate(OnMouseEnterDelegate onMouseEnterDelegate)
		{
			this.onMouseEnterDelegate = onMouseEnterDelegate;
		}

		public void SetOnMouseLeaveDelegate(OnMouseLeaveDelegate onMouseLeaveDelegate)
		{
			this.onMouseLeaveDelegate = onMouseLeaveDelegate;
		}

		public void SetOnMoveDelegate(OnMoveDelegate onMoveDelegate)
		{
			this.onMoveDelegate = onMoveDelegate;
		}

		public void SetOnRenderFrameDelegate(
			OnRenderFrameDelegate onRenderFrameDelegate)
		{
			this.onRenderFrameDelegate = onRenderFrameDelegate;
		}

		public void SetOnResizeDelegate(OnResizeDelegate onResizeDelegate)
		{
			this.onResizeDelegate = onResizeDelegate;
		}

		public void SetOnTitleChangedDelegate(
			OnTitleChangedDelegate onTitleChangedDelegate)
		{
			this.onTitleChangedDelegate = onTitleChangedDelegate;
		}

		public void SetOnUnloadDelegate(OnUnloadDelegate onUnloadDelegate)
		{
			this.onUnloadDelegate = onUnloadDelegate;
		}

		public void SetOnUpdateFrameDelegate(
			OnUpdateFrameDelegate onUpdateFrameDelegate)
		{
			this.onUpdateFrameDelegate = onUpdateFrameDelegate;
		}

		public void SetOnVisibleChangedDelegate(
			OnVisibleChangedDelegate onVisibleChangedDelegate)
		{
			this.onVisibleChangedDelegate = onVisibleChangedDelegate;
		}

		public void SetOnWindowBorderChangedDelegate(
			OnWindowBorderChangedDelegate onWindowBorderChangedDelegate)
		{
			this.onWindowBorderChangedDelegate = onWindowBorderChangedDelegate;
		}

		public void SetOnWindowInfoChangedDelegate(
			OnWindowInfoChangedDelegate onWindowInfoChangedDelegate)
		{
			this.onWindowInfoChangedDelegate = onWindowInfoChangedDelegate;
		}

		public void SetOnWindowStateChangedDelegate(
			OnWindowStateChangedDelegate onWindowStateChangedDelegate)
		{
			this.onWindowStateChangedDelegate = onWindowStateChangedDelegate;
		}

		/// <summary>
		/// Maps the viewport to the whole client area using its current size, so it needs calling
		/// again after a resize.
		/// </summary>
		public void SetViewport()
		{
			GL.Viewport(ClientRectangle.X, ClientRectangle.Y, ClientRectangle.Width,
			            ClientRectangle.Height);
		}

		/// <summary>
		/// Each override lets the base class raise OpenTK's own event first, then invokes the
		/// registered callback if one is set.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			if (onClosedDelegate != null)
				onClosedDelegate(e);
		}

		/// <summary>
		/// The callback receives the same CancelEventArgs after the base handler has run, so
		/// setting Cancel there can still stop the close.
		/// </summary>
		protected override void OnClosing(CancelEventArgs e)
		{
			base.OnClosing(e);
			if (onClosingDelegate != null)
				onClosingDelegate(e);
		}

		protected override void OnDisposed(EventArgs e)
		{
			base.OnDisposed(e);
			if (onDisposedDelegate != null)
				onDisposedDelegate(e);
		}

		protected override void OnFocusedChanged(EventArgs e)
		{
			base.OnFocusedChanged(e);
			if (onFocusedChangedDelegate != null)
				onFocusedChangedDelegate(e);
		}

		protected override void OnIconChanged(EventArgs e)
		{
			base.OnIconChanged(e);
			if (onIconChangedDelegate != null)
				onIconChangedDelegate(e);
		}

		protected override void OnKeyDown(KeyboardKeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (onKeyDownDelegate != null)
				onKeyDownDelegate(e);
		}

		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (onKeyPressDelegate != null)
				onKeyPressDelegate(e);
		}

		protected override void OnKeyUp(KeyboardKeyEventArgs e)
		{
			base.OnKeyUp(e);
			if (onKeyUpDelegate != null)
				onKeyUpDelegate(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (onLoadDelegate != null)
				onLoadDelegate(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			base.OnMouseEnter(e);
			if (onMouseEnterDelegate != null)
				onMouseEnterDelegate(e);
		}

		protected override void OnMouseLeave(EventArgs e)
		{
			base.OnMouseLeave(e);
			if (onMouseLeaveDelegate != null)
				onMouseLeaveDelegate(e);
		}

		protected override void OnMove(EventArgs e)
		{
			base.OnMove(e);
			if (onMoveDelegate != null)
				onMoveDelegate(e);
		}

		protected override void OnRenderFrame(FrameEventArgs e)
		{
			base.OnRenderFrame(e);
			if (onRenderFrameDelegate != null)
				onRenderFrameDelegate(e);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize(e);
			if (onResizeDelegate != null)
				onResizeDelegate(e);
		}

		protected override void OnTitleChanged(EventArgs e)
		{
			base.OnTitleChanged(e);
			if (onTitleChangedDelegate != null)
				onTitleChangedDelegate(e);
		}

		/// <summary>
		/// The callback runs first so it can release GL and Cg resources while both contexts are
		/// still alive. The Cg context is disposed before the GL context, and base handling runs
		/// last.
		/// </summary>
		protected override void OnUnload(EventArgs e)
		{
			if (onUnloadDelegate != null)
				onUnloadDelegate(e);

			cgContext.Dispose();
			Context.Dispose();

			base.OnUnload(e);
		}

		protected override void OnUpdateFrame(FrameEventArgs e)
		{
			base.OnUpdateFrame(e);
			if (onUpdateFrameDelegate != null)
				onUpdateFrameDelegate(e);
		}

		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
			if (onVisibleChangedDelegate != null)
				onVisibleChangedDelegate(e);
		}

		protected override void OnWindowBorderChanged(EventArgs e)
		{
			base.OnWindowBorderChanged(e);
			if (onWindowBorderChangedDelegate != null)
				onWindowBorderChangedDelegate(e);
		}

		protected override void OnWindowInfoChanged(EventArgs e)
		{
			base.OnWindowInfoChanged(e);
			if (onWindowInfoChangedDelegate != null)
				onWindowInfoChangedDelegate(e);
		}

		protected override void OnWindowStateChanged(EventArgs e)
		{
			base.OnWindowStateChanged(e);
			if (onWindowStateChangedDelegate != null)
				onWindowStateChangedDelegate(e);
		}
	}
}
