using Lighthouse.Properties;
using Nostalgia.Delegates;
using Nostalgia.Effects;
using Nostalgia.Enumerations;
using Nostalgia.Windows;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Objects.SceneObjects;
using Nostalgia.Objects.DrawableObjects;
using Nostalgia.Objects.DrawableObjects.HudObjects;
using Nostalgia.Objects.DrawableObjects.SurfaceObjects;
using Nostalgia.Resources;
using Nostalgia.Effects.SurfaceEffects;
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Nostalgia.Effects.ScreenSpaceEffects;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using OpenTK.Input;

namespace Lighthouse.Window
{
	/// <summary>
	/// This class implements the DemoWindow logic.
	/// </summary>
	class DemoWindow
	{
		#region Private fields

		#region Objects
		private AssimpObject frame;
		#endregion

		#region Materials
		private Material geometryOnlyMaterial;
		#endregion

		#region Object collections
		private ObjectCollection objectCollection;
		#endregion

		#region Effects
		private OpaqueSurfaceEffect sunShadows;
		private OpaqueSurfaceEffect lightPass;
		#endregion

		#region FPS
		private TextRenderer2D fpsTextRenderer;
		/// <summary>
		/// This is the line index from AddLine. It is −1 until the text renderer has its line.
		/// </summary>
		private int fpsTextLocation = -1;
		/// <summary>
		/// This holds the seconds summed from RenderPeriod since the last FPS update. The average
		/// is shown once it reaches 1.0.
		/// </summary>
		private double fpsDuration;
		private double fpsRun;
		private double fpsSum;
		#endregion

		#region Animations
		/// <summary>
		/// This holds the seconds summed from the render frame times. It drives the 80–120 s window
		/// for the frame node.
		/// </summary>
		private double totalElapsedTime;
		/// <summary>
		/// This is true while frameNode is in the light pass, so it is added and removed only once.
		/// </summary>
		private bool frameAdded;
		#endregion

		#region Others
		/// <summary>
		/// The default is replaced by the settings dialog. 0 selects the non-MS shader entry
		/// points, 1 shadow sample, and the special blur counts.
		/// </summary>
		private int quality = 4;
		private KeyboardState keyboardState;
		private DrawObjectNode frameNode;
		private string originalWindowTitle = string.Empty;
		/// <summary>
		/// This is shared by the light camera and the sun light so that both start from the same
		/// point. It is static, so every instance uses the same position.
		/// </summary>
		private static Vector4 sunOrigin = new Vector4(-1000.0f, 100.0f, -1000.0f, 1.0f);
		/// <summary>
		/// This is set after the first frame's shadow pass, and the map is then reused.
		/// </summary>
		private bool shadowMapRendered;
		private CameraPath cameraPath;
		/// <summary>
		/// This counts rendered frames and is passed to every effect's Draw.
		/// </summary>
		private long frameCounter;
		#endregion

		#endregion
		
		#region Public methods
		/// <summary>
		/// The constructor builds the whole scene and then blocks in Run until the window closes.
		/// If the settings dialog is not confirmed, it returns immediately and objectCollection
		/// stays null.
		/// </summary>
		internal DemoWindow()
		{
			#region Ask for options
			SettingsWindow settingsWindow = new SettingsWindow();
			DialogResult dialogResult = settingsWindow.ShowDialog();
			if (dialogResult != DialogResult.OK)
			{
				// Nothing has been created yet, so no cleanup is needed on this path.
				return;
			}
			else
			{
				this.quality = settingsWindow.Quality;
				this.objectCollection = new ObjectCollection();
			}
			#endregion

			BusyWindow busyWindow = new BusyWindow();
			// The upper limit is the span of the bar. Each IncrementProgress call below advances
			// it by one step.
			busyWindow.SetProgressbarLimits(0, 25);
			busyWindow.Show();

			busyWindow.SetLoadingText("Setting up contexts.");
			#region Create window

			// Create the window based on the user options.
			Nostalgia.Windows.Window window = new Nostalgia.Windows.Window(settingsWindow.WindowWidth, settingsWindow.WindowHeight
																			, new GraphicsMode(new ColorFormat(32), 0, 0, 0)
																			, "Lighthouse Demo - RTR 2011/2012 - Jane Roe"
																			, GameWindowFlags.Default
																			, settingsWindow.VSync ? VSyncMode.On : VSyncMode.Off);
			
			// The title is kept so it can be restored when the texture debug view is switched off
			// with T.
			this.originalWindowTitle = window.Title;

			// Add the window to the ObjectCollection and set it to the active window.
			this.objectCollection.Windows.Add(window);
			this.objectCollection.ActiveWindow = window;
			this.objectCollection.ActiveWindow.WindowBorder = WindowBorder.Fixed;
			this.objectCollection.ActiveWindow.Icon = Resources.icon;

			// All callbacks are registered before Run, because Run starts calling them
			// immediately.
			this.objectCollection.ActiveWindow.SetOnLoadDelegate(Load);
			this.objectCollection.ActiveWindow.SetOnRenderFrameDelegate(RenderFrame);
			this.objectCollection.ActiveWindow.SetOnResizeDelegate(Resize);
			this.objectCollection.ActiveWindow.SetOnUnloadDelegate(Unload);
			this.objectCollection.ActiveWindow.SetOnUpdateFrameDelegate(UpdateFrame);

			this.objectCollection.ActiveWindow.Mouse.Move += MouseMoveHandler;
			this.objectCollection.ActiveWindow.Mouse.WheelChanged += MouseWheelHandler;
			// This is the baseline for the change test in UpdateFrame, so the first update does
			// not treat keys that are already held as new presses.
			this.keyboardState = Keyboard.GetState();
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Setting up the cameras.");
			#region Create cameras
			// Create a new camera.
			Camera camera = new Camera
			                {
			                	CameraType = CameraType.Spectator,
			                	CameraProjectionType = CameraProjectionType.Perspective,
			                	FarPlane = 3000.0f,
			                	FieldOfViewAngle = 45.0f,
			                	Height = this.objectCollection.ActiveWindow.Height,
			                	Name = "Default camera",
			                	NearPlane = 0.1f,
			                	Origin = new Vector4(0.0f, 4.5f, 5.0f, 1.0f),
			                	Up = new Vector3(0.0f, 1.0f, 0.0f),
			                	Width = this.objectCollection.ActiveWindow.Width
			                };
			camera.Refresh();

			// Since only one camera and effect is used, both are set active as soon as they are created.
			// If more than one camera or effect will be used these settings must be changed.
			this.objectCollection.ActiveCamera = camera;
			// The camera path drives this camera every frame. When the path ends, RenderFrame
			// closes the window.
			this.cameraPath = new CameraPath(camera);
			#endregion
			busyWindow.IncrementProgress();
			
			busyWindow.SetLoadingText("Setting up the skybox.");
			#region Create skybox
			Cube skybox = new Cube(this.objectCollection);
			skybox.Animate = false;
			skybox.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			skybox.Name = "Skybox";
			
			// Create skybox texture, a cube map consisting of 6 textures.	
			TextureCube skyboxSpecularMap = this.objectCollection.ActiveWindow.TextureManager.GetTextureCube(new []
			                                                                                            {this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\posx.png", "Skybox Positive X",0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                             , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\negx.png", "Skybox Negative X",0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                             , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\posy.png", "Skybox Positive Y",0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                             , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\negy.png", "Skybox Negative Y",0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                             , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\posz.png", "Skybox Positive Z",0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                             , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\negz.png", "Skybox Negative Z",0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                            }
			                                                                          , "Skybox specular cube map");
			// Both cube maps list their faces in the OpenGL cube-map order: +X, −X, +Y, −Y, +Z,
			// −Z. When swapping files, keep this order or the faces end up on the wrong sides.
			TextureCube skyboxDiffuseMap = this.objectCollection.ActiveWindow.TextureManager.GetTextureCube(new []
			                                                                                                {this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\diffuse_posx.png", "Skybox Positive X",0, 0, true, false, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                                 , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\diffuse_negx.png", "Skybox Negative X",0, 0, true, false, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                                 , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\diffuse_posy.png", "Skybox Positive Y",0, 0, true, false, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                                 , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\diffuse_negy.png", "Skybox Negative Y",0, 0, true, false, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                                 , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\diffuse_posz.png", "Skybox Positive Z",0, 0, true, false, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                                 , this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\diffuse_negz.png", "Skybox Negative Z",0, 0, true, false, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte)
			                                                                                                }
			                                                                         , "Skybox diffuse cube map");

			Material skyboxMaterial = new Material();
			skyboxMaterial.LightingMode = LightingMode.None;
			skyboxMaterial.MaterialType = MaterialType.CubeMap;
			skyboxMaterial.Shader = new Shader(this.objectCollection.ActiveWindow.CgContext)
			                  {
			                  	VertexShaderSource = Nostalgia.Properties.ShaderResources.SkyboxShader, 
								VertexShaderEntryFunction = "SkyboxVertexShader", 
								FragmentShaderSource = Nostalgia.Properties.ShaderResources.SkyboxShader, 
								FragmentShaderEntryFunction = "SkyboxFragmentShader"
			                  };
			// The skybox itself shows the specular cube. The diffuse cube is only used as a
			// lighting input by the scene materials below.
			skyboxMaterial.ColorCube = skyboxSpecularMap;

			skybox.Mesh.Material = skyboxMaterial;
			skybox.Load();

			camera.Skybox = skybox;

			// Create a new camera for the sunlight.
			Camera lightCamera = new Camera
			                     {
			                     	CameraType = CameraType.Spectator,
			                     	CameraProjectionType = CameraProjectionType.Perspective,
			                     	FarPlane = 1600.0f,
			                     	FieldOfViewAngle = 1.1f,
			                     	Height = this.objectCollection.ActiveWindow.Height,
			                     	Name = "Sun light camera",
			                     	NearPlane = 1400.0f,
			                     	Origin = sunOrigin,
			                     	Up = new Vector3(0.0f, 1.0f, 0.0f),
			                     	Width = this.objectCollection.ActiveWindow.Width
			                     };
			// The light camera only covers depths 1400 to 1600. The lighthouse offset (5.02, 1.89,
			// −3.95) lies about √(1005² + 98² + 996²) ≈ 1418 units from sunOrigin, which is inside
			// that range. If the sun or the scene is moved, the near and far planes must still
			// bracket this distance. Refresh must follow SetAngles so the new direction is
			// applied.
			lightCamera.SetAngles(2.3585f, 0.069f);
			lightCamera.Refresh();
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Setting up the shadow map.");
			#region Create shadow map
			// Create a higher quality shadow map.
			int maxSize;
			// GL.GetInteger needs a current GL context, so this query has to stay after the window
			// has been created.
			GL.GetInteger(GetPName.MaxTextureSize, out maxSize);
			// The shadow map's longer side is the GL maximum texture size capped at 8192. The
			// shorter side keeps the window's aspect ratio. Example: a GL maximum of 16384 and a
			// 1280×720 window give 8192 × Convert.ToInt32(8192 × 0.5625) = 8192 × 4608. A square
			// 1024×1024 window takes the else branches and gives 8192 × 8192.
			maxSize = Math.Min(maxSize, 8192);
			int shadowMapWidth = window.Width > window.Height ? maxSize : Convert.ToInt32(maxSize * (Convert.ToSingle(window.Width) / Convert.ToSingle(window.Height)));
			int shadowMapHeight = window.Width > window.Height ? Convert.ToInt32(maxSize * (Convert.ToSingle(window.Height) / Convert.ToSingle(window.Width))) : maxSize;
			// Create a shadow map effect.
			this.sunShadows = new OpaqueSurfaceEffect(this.objectCollection, false, FramebufferBehavior.DepthOnly
													  , window.FramebufferManager.GetFramebuffer("SunShadowsFramebuffer", 0, false
																								 , FramebufferType.DepthOnly
																								 , shadowMapWidth
																								 , shadowMapHeight)
													  , true
													  , lightCamera);
			this.sunShadows.Name = "Sun shadow map effect";
			// The shadow effect is loaded before sunLight is created, because the light takes its
			// ShadowMap from this effect's framebuffer.
			this.sunShadows.Load();
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Setting up off-screen effects.");
			#region Create main effect
			// Create a new OpaqueSurfaceEffect. This can be used for surfaces that do not need transparency.
			// This effect will be drawn off-screen.
			OpaqueSurfaceEffect mainEffect = new OpaqueSurfaceEffect(this.objectCollection, true, FramebufferBehavior.DepthAndStencilAndColor
			                                                         , window.FramebufferManager.GetFramebuffer("SolidSurfaceFramebuffer"
			                                                                                                    , this.quality
			                                                                                                    , false, FramebufferType.MultipleRenderTargets)
			                                                         , false, null)
			                        {
			                        	Name = "Main opaque surfaces effect"
			                        };
			// Several effects below render into mainEffect's framebuffer: the water, the
			// translucent surfaces, and the polygonal light pass as a reference. So mainEffect
			// must be created and loaded first.
			mainEffect.Load();

			// Create a new ProjectedGridWaterEffect. This simulates the water effect on the terrain.
			// This effect will be drawn off-screen.
			ProjectedGridWaterEffect waterEffect = new ProjectedGridWaterEffect(this.objectCollection, true, FramebufferBehavior.ColorOnly
			                                                                    , mainEffect.Framebuffer, 256, 128, window.Width, window.Height
			                                                                    , window.Width, window.Height, 1.0f)
			                                       {
			                                       	WaterColor = new Vector4(0.035f, 0.05f, 0.05f, 1.0f)
			                                       };
			// The water shares mainEffect's framebuffer and draws with ColorOnly behaviour, so it
			// writes colour into the same target as the opaque scene.
			waterEffect.AmplitudeStrength = 1.8f;
			waterEffect.AnimationSpeed = 2.1f;
			waterEffect.ClippingOffset = 1.3f;
			waterEffect.Falloff = 0.65f;
			waterEffect.Name = "Projected grid water effect";
			waterEffect.ReflectionRefractionOffset = 0.05f;
			waterEffect.WaveScale = 1.35f;
			waterEffect.TimeMultiplicator = 1.1f;
			waterEffect.Load();

			// Create a new TranslucentSurfaceEffect. This can be used to add translucency and optional reflections and
			// refractions. This effect will be drawn off-screen.
			TranslucentSurfaceEffect translucentEffect = new TranslucentSurfaceEffect(this.objectCollection, true
			                                                                          , FramebufferBehavior.ColorOnly
																					  , mainEffect.Framebuffer
																					  , false, mainEffect.Framebuffer
																					  , 4
																					  , 0.0001f);
			// The translucent effect also targets mainEffect's framebuffer, so the frame and
			// window glass are composited into the opaque scene's buffer.
			translucentEffect.Name = "Translucent surfaces effect";
			translucentEffect.Load();
			#endregion
			busyWindow.IncrementProgress();
			
			// The sun light and the light camera share sunOrigin, so the shadow map is rendered
			// from where the light shines. ShadowOffset scales with the ratio of shadow-map size
			// to window size. For example, 8192×4608 on a 1280×720 window gives 8192 / 1280 × 10 =
			// 64 and 4608 / 720 × 10 = 64. ShadowSamples is 1 at quality 0 and 8 otherwise.
			busyWindow.SetLoadingText("Setting up lighting effects.");
			#region Create lights
			// Create a new DirectionalLight with shadows. This simulates a sun light source.
			Light sunLight = new Light
			                 {
			                 	Color = new Vector4(0.35f, 0.35f, 0.355f, 1.0f),
			                 	LightCamera = lightCamera,
			                 	Origin = sunOrigin,
			                 	ShadowMap = this.sunShadows.Framebuffer.DepthTexture,
			                 	ShadowOffset = new Vector3(Convert.ToSingle(shadowMapWidth) / Convert.ToSingle(window.Width) * 10.0f
			                 	                           , Convert.ToSingle(shadowMapHeight) / Convert.ToSingle(window.Height) * 10.0f
			                 	                           , -0.05f),
			                 	ShadowSamples = this.quality == 0 ? 1 : 8,
			                 	Type = LightType.DirectionalLightWithShadows
			                 };

			// Create a new SpotLight. This will be used to simulate a directional polygonal light source.
			Light directionalBeam = new Light
			                        {
			                        	Color = new Vector4(1.0f, 0.913f, 0.768f, 2.5f),
			                        	Kc = 0.5f, // attenuation [constant, linear, quadratic]
			                        	Kl = 0.1f,
			                        	Kq = 0.02f,
			                        	Origin = new Vector4(3.1f, 4.615f, -2.7f, 1.0f) + new Vector4(1.92f, 0.9f, -1.25f, 0.0f),
			                        	SpotlightDirection = new Vector3(0.0f, 0.0f, 1.0f),
			                        	SpotlightInnerConeAngle = 0.0f,
			                        	SpotlightOuterConeAngle = 65.0f,
			                        	Type = LightType.SpotLight
			                        };

			// The outline copies the beam's RGB and uses the same origin and direction.
			// UpdateFrame rotates both lights together, so the two origin expressions must stay
			// identical.
			Light directionalOutline = new Light
			                           {
			                           	Color = new Vector4(directionalBeam.Color.X, directionalBeam.Color.Y, directionalBeam.Color.Z, 20.0f),
			                           	Kc = 0.5f, // attenuation [constant, linear, quadratic]
			                           	Kl = 0.1f,
			                           	Kq = 0.02f,
			                           	Origin = new Vector4(3.1f, 4.615f, -2.7f, 1.0f) + new Vector4(1.92f, 0.9f, -1.25f, 0.0f),
			                           	SpotlightDirection = new Vector3(0.0f, 0.0f, 1.0f),
			                           	SpotlightInnerConeAngle = 360.0f,
			                           	SpotlightOuterConeAngle = 345.0f,
			                           	Type = LightType.SpotLight
			                           };
			#endregion
			
			#region Create lightpass

			// This light pass is used to first render all lights to this buffer.
			// This way each object have to be drawn once, no matter how many lights are in the scene.
			this.lightPass = new OpaqueSurfaceEffect(this.objectCollection, false, FramebufferBehavior.DepthAndStencilAndColor
			                                         ,window.FramebufferManager.GetFramebuffer("LightPassFramebuffer", 0, false
			                                                                                   , FramebufferType.MultipleRenderTargets)
													 , false, null);
			// The light sources are drawn here in their own colour, and surrounding parts are
			// drawn with the geometry-only material. The light shaft effect reads this
			// framebuffer's colour texture, so whatever is added here shapes the shafts.
			this.lightPass.Name = "Light pass objects effect";
			this.lightPass.Load();
			#endregion

			#region Create lightshaft
			// This buffer is half the window resolution, using integer division: 1280×720 gives
			// 640×360, and an odd width of 1281 gives 640.
			Framebuffer lightShaftFramebuffer = window.FramebufferManager.GetFramebuffer("LightShaftFramebuffer", 0, false
			                                                                             , FramebufferType.ColorOnly
			                                                                             , window.Width / 2
			                                                                             , window.Height / 2);
			lightShaftFramebuffer.Load();

			LightShaftEffect lightShaftEffect = new LightShaftEffect(this.objectCollection, true
			                                               , FramebufferBehavior.ColorOnly | FramebufferBehavior.ColorTint
			                                               , lightShaftFramebuffer
			                                               , 0, this.lightPass.Framebuffer.ColorTexture.Width
			                                               , 0, this.lightPass.Framebuffer.ColorTexture.Height
			                                               , directionalBeam
			                                               , 0.9935f, 0.65f, 0.02f, 1.0f, 100, true)
			{
				Name = "Light shaft effect",
				Texture = this.lightPass.Framebuffer.ColorTexture
			};
			lightShaftEffect.Load();

			Framebuffer regularBlurLightShaftFramebuffer = window.FramebufferManager.GetFramebuffer("BlurLightShaftFramebuffer", 0, false
			                                                                                        , FramebufferType.ColorOnly
			                                                                                        , window.Width / 2
			                                                                                        , window.Height / 2);
			regularBlurLightShaftFramebuffer.Load();

			// This blur reads the half-size light shaft texture and writes to a second half-size
			// buffer. The on-screen pass then draws it stretched to the full window.
			BlurTextureEffect lightShaftBlurEffect = new BlurTextureEffect(this.objectCollection, true
			                                                               , FramebufferBehavior.ColorOnly | FramebufferBehavior.ColorTint
			                                                               , regularBlurLightShaftFramebuffer
			                                                               , 0, lightShaftFramebuffer.ColorTexture.Width
			                                                               , 0, lightShaftFramebuffer.ColorTexture.Height, 2
			                                                               , true, BlendMode.Additive)
			{
				Name = "Blur light shafts effect",
				Texture = lightShaftFramebuffer.ColorTexture
			};
			lightShaftBlurEffect.Load();
			#endregion

			#region Create polygonal light pass
			// This light pass is used to first render all polygonal lights to this buffer.
			Framebuffer polygonalLightPassFramebuffer = window.FramebufferManager.GetFramebuffer("PolygonalLightPassFramebuffer"
			                                                                                     , this.quality, false, FramebufferType.ColorOnly);
			polygonalLightPassFramebuffer.Load();

			TranslucentSurfaceEffect polygonalLightPass = new TranslucentSurfaceEffect(this.objectCollection, false
			                                                                           , FramebufferBehavior.ColorOnly | FramebufferBehavior.ColorTint
				                       , polygonalLightPassFramebuffer
					                   , false, mainEffect.Framebuffer, 1, 0.0001f);
			polygonalLightPass.Name = "Polygonal light objects effect";
			polygonalLightPass.Load();

			Framebuffer regularBlurPolygonalLightFramebuffer = window.FramebufferManager.GetFramebuffer("BlurPolygonalLightFramebuffer", 0, false
			                                                                                        , FramebufferType.ColorOnly
																									        , this.quality == 0 ? window.Width : window.Width / 2
			                                                                                        , this.quality == 0 ? window.Height : window.Height / 2);
			regularBlurPolygonalLightFramebuffer.Load();

			// The quality value also sets this count, with 0 mapped to 1. The high-intensity blur
			// below maps 0 to 4 instead.
			BlurTextureEffect polygonalBlurEffect = new BlurTextureEffect(this.objectCollection, true
			                                                               , FramebufferBehavior.ColorOnly | FramebufferBehavior.ColorTint
			                                                               , regularBlurPolygonalLightFramebuffer
			                                                               , 0, polygonalLightPass.Framebuffer.ColorTexture.Width
			                                                               , 0, polygonalLightPass.Framebuffer.ColorTexture.Height
																		   , this.quality == 0 ? 1 : this.quality
			                                                               , true, BlendMode.Additive)
			{
				Name = "Blur polygonal lights effect",
				Texture = polygonalLightPass.Framebuffer.ColorTexture
			};
			polygonalBlurEffect.Load();
			#endregion

			#region Extract high intensity textures 
			// The extract pass reads mainEffect's result colour, so what it sees depends on where
			// it sits in the off-screen list relative to mainEffect.
			Framebuffer extractFramebuffer = window.FramebufferManager.GetFramebuffer("ExtractHighIntensitiesFramebuffer", 0, false
			                                                                            , FramebufferType.ColorOnly
																						, this.quality == 0 ? window.Width : window.Width / 2
			                                                                            , this.quality == 0 ? window.Height : window.Height / 2);
			extractFramebuffer.Load();

			ExtractHighIntensitiesEffect extractHighIntensitiesEffect = new ExtractHighIntensitiesEffect(this.objectCollection, true
																										, FramebufferBehavior.ColorOnly | FramebufferBehavior.ColorTint
																										, extractFramebuffer
																										, 0, extractFramebuffer.ColorTexture.Width
																										, 0, extractFramebuffer.ColorTexture.Height
																										, 0.3f, true, BlendMode.Blend)
			                                            {
			                                            	Name = "Extract scene intensities effect",
															Texture = mainEffect.ResultColor
			                                            };
			extractHighIntensitiesEffect.Load();

			Framebuffer highIntensityBlurFramebuffer = window.FramebufferManager.GetFramebuffer("BlurHighIntensitiesFramebuffer", 0, false
			                                                                                        , FramebufferType.ColorOnly
				                                                                                    , this.quality == 0 ? window.Width : window.Width / 2
				                                                                                    , this.quality == 0 ? window.Height : window.Height / 2);
			highIntensityBlurFramebuffer.Load();

			BlurTextureEffect blurHighIntensityEffect = new BlurTextureEffect(this.objectCollection, true
																			, FramebufferBehavior.ColorOnly | FramebufferBehavior.ColorTint
																			, highIntensityBlurFramebuffer
																			, 0, extractFramebuffer.ColorTexture.Width
																			, 0, extractFramebuffer.ColorTexture.Height
																			, this.quality == 0 ? 4 : this.quality, true
			                                                                , BlendMode.Additive)
			{
				Name = "Blur high intensities effect",
				Texture = extractFramebuffer.ColorTexture
			};
			blurHighIntensityEffect.Load();
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Setting up the text renderer.");
			#region Create FPS font
			// The FPS text sits in a 64×32 area at the top-right corner, with x = window width −
			// 64 and y = 0.
			this.fpsTextRenderer = new TextRenderer2D(this.objectCollection, new Size(window.Width, window.Height)
			                                          , new Size(64, 32), new PointF(window.Width - 64.0f, 0.0f));
			// AddLine returns the index that DrawFPS passes to Update. The field stays −1 until
			// this call.
			fpsTextLocation = fpsTextRenderer.AddLine("0,0", GetDefaultFont(), new PointF(0.0f, 0.0f), Brushes.White);
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Loading lighthouse models.");
			
			// Load the texture for the lighthouse interior.
			Texture2D rust = this.objectCollection.ActiveWindow.TextureManager.GetTexture2D(@".\Resources\Textures\rust.png", "Rust colormap", 0, 0, true, true, true, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);
			busyWindow.IncrementProgress();

			#region Create geometry only material
			// This material only renders the geometry with a solid color.
			this.geometryOnlyMaterial = new Material();
			this.geometryOnlyMaterial.LightingMode = LightingMode.None;
			this.geometryOnlyMaterial.MaterialType = MaterialType.LightSource;
			Shader geometryOnlyShader = new Shader(this.objectCollection.ActiveWindow.CgContext);
			geometryOnlyShader.VertexShaderSource = Nostalgia.Properties.ShaderResources.GeometryOnlyMeshShader;
			geometryOnlyShader.VertexShaderEntryFunction = "GeometryOnlyVertexShader";
			geometryOnlyShader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.GeometryOnlyMeshShader;
			geometryOnlyShader.FragmentShaderEntryFunction = "GeometryOnlyFragmentShader";
			this.geometryOnlyMaterial.Shader = geometryOnlyShader;
			this.geometryOnlyMaterial.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;
			this.geometryOnlyMaterial.SolidColor = new Vector4(1.0f, 0.0f, 0.0f, 1.0f);
			this.geometryOnlyMaterial.Load();
			#endregion
			
			#region Create bottom (self-shadowed)

			// Create a 3Ds object for the bottom
			AssimpObject bottom = new AssimpObject(this.objectCollection, @".\Resources\Models\bottom.3ds", true);
			bottom.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			bottom.Name = "Bottom";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			bottom.Scale(new Vector3(1.5f, 1.5f, 1.5f));
			bottom.Rotate(new Vector3(-90.0f, 165.0f, 0.0f));
			// Every lighthouse part is placed at (3.1, 0.99, −2.7) + (1.92, 0.9, −1.25) = (5.02,
			// 1.89, −3.95), applied after scaling and rotating. The lamp, light shaft and light
			// source use a slightly different middle height (0.988, 0.986, 1.17). A change to this
			// offset has to be repeated for every part and for the beam lights' origin.
			bottom.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in bottom.Meshes)
			{
				#region Create bottom material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\brick.png", "Gallery colormap", 0, 0, true, true, true, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the heightmap.
				material.HeightMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\brick_height.png", "Brick heightmap", 0, 0, true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.05f;
				material.Kd = 0.3f;
				material.Ke = 0.0f;
				material.Ks = 0.025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.Diffuse;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the normalmap.
				material.NormalMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\brick_normal.png", "Brick normalmap", 0, 0, true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the parallax bias and scale.
				material.ParallaxBias = 0.5f;
				material.ParallaxScale = 0.01f;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = ShaderResources.ParallaxSpecularMeshFragmentShader;
				shader.FragmentShaderEntryFunction = "ParallaxSpecularMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to parallax bump mapping.
				material.ShaderSurfaceMode = ShaderSurfaceMode.ParallaxBump;

				// Set the specular mode to specular map.
				material.ShaderSpecularMode = ShaderSpecularMode.SpecularMap;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				// Set the specularmap.
				material.SpecularMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\brick_specular.png", "Brick specularmap", 0, 0, true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				mesh.Material = material;
				#endregion
			}

			// Load the bottom in the skybox
			bottom.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(bottom);
			#endregion
			busyWindow.IncrementProgress();

			#region Create braces
			// Create an obj object for the braces
			AssimpObject braces = new AssimpObject(this.objectCollection, @".\Resources\Models\braces.obj", true);
			braces.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			braces.Name = "Braces";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			braces.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			braces.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			braces.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));
			
			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in braces.Meshes)
			{
				#region Create braces material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.15f;
				material.Kd = 0.2f;
				material.Ke = 0.0f;
				material.Ks = 0.0025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.Diffuse;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to untextured shading.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the braces in the skybox
			braces.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(braces);
			#endregion
			busyWindow.IncrementProgress();

			#region Create frame translucent
			// Create an obj object for the frame
			this.frame = new AssimpObject(this.objectCollection, @".\Resources\Models\frame.obj", true);
			// The frame is loaded twice from the same file. This translucent copy goes to the
			// translucent effect and the timed light pass node. The opaque copy below is used only
			// for the water reflections.
			this.frame.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			this.frame.Name = "Frame";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			this.frame.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			this.frame.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			this.frame.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));
			
			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in this.frame.Meshes)
			{
				#region Create frame material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.15f;
				material.Kd = 1.5f;
				material.Ke = 0.0f;
				material.Ks = 0.0025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg
				material.LightingMode = LightingMode.DiffuseNoFresnel;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Create a new shader.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = ShaderResources.TranslucentMeshFragmentShader;
				// The MS entry point is chosen whenever quality is above zero, so it matches
				// framebuffers created with the quality value.
				shader.FragmentShaderEntryFunction = this.quality > 0 ? "TranslucentMeshMSFragmentShader" : "TranslucentMeshFragmentShader";

				// Set the shader.
				material.Shader = shader;

				// Set the shader mode to colored.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the frame in the skybox
			this.frame.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(this.frame);
			#endregion

			#region Create frame opaque
			// Create an obj object for the frame
			AssimpObject frameOpaque = new AssimpObject(this.objectCollection, @".\Resources\Models\frame.obj", true);
			frameOpaque.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			frameOpaque.Name = "Frame opaque";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			frameOpaque.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			frameOpaque.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			frameOpaque.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));
			
			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in frameOpaque.Meshes)
			{
				#region Create frame material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.15f;
				material.Kd = 0.5f;
				material.Ke = 0.0f;
				material.Ks = 0.0025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg
				material.LightingMode = LightingMode.DiffuseFresnel;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Create a new shader.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";

				// Set the shader.
				material.Shader = shader;

				// Set the shader mode to colored.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the frame in the skybox
			frameOpaque.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(frameOpaque);
			#endregion
			busyWindow.IncrementProgress();

			#region Create gallery
			// Create an obj object for the gallery
			AssimpObject gallery = new AssimpObject(this.objectCollection, @".\Resources\Models\gallery.obj", true);
			gallery.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			gallery.Name = "Gallery";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			gallery.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			gallery.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			gallery.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));
			
			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in gallery.Meshes)
			{
				#region Create gallery material
				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\gallery.png", "Gallery colormap", 0, 0, true, true, true, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the heightmap.
				material.HeightMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\gallery_height.png", "Gallery heightmap", 0, 0,true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.0f;
				material.Kd = 0.2f;
				material.Ke = 0.0f;
				material.Ks = 0.015f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.Diffuse;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the normalmap.
				material.NormalMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\gallery_normal.png", "Gallery normalmap", 0, 0, true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the parallax bias and scale.
				// A higher bias means that the height of the map recedes towards the camera
				// and a lower bias is the opposite.
				// The scale is a height factor that can be used to smooth out the height.
				material.ParallaxBias = 0.5f;
				material.ParallaxScale = 0.01f;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = ShaderResources.ParallaxSpecularMeshFragmentShader;
				shader.FragmentShaderEntryFunction = "ParallaxSpecularMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to let parallax bump mapping.
				material.ShaderSurfaceMode = ShaderSurfaceMode.ParallaxBump;

				// Set the specular mode to specular map.
				material.ShaderSpecularMode = ShaderSpecularMode.SpecularMap;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				// Set the specularmap.
				material.SpecularMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\gallery_specular.png", "Gallery specularmap", 0, 0, true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the texture's scale factors.
				material.TextureScaleFactor = new Vector2(4.0f, 4.0f); // 4 times larger

				mesh.Material = material;
				#endregion
			}

			// Load the gallery in the skybox
			gallery.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(gallery);
			#endregion
			busyWindow.IncrementProgress();
			
			#region Create lamp
			// Create an obj object for the lamp
			AssimpObject lamp = new AssimpObject(this.objectCollection, @".\Resources\Models\lamp.obj", true);
			lamp.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			lamp.Name = "Lamp";

			// Since the model is to big, scale it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			lamp.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			lamp.Move(new Vector3(3.1f, 0.988f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in lamp.Meshes)
			{
				#region Create lamp material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.15f;
				material.Kd = 0.5f;
				material.Ke = 0.0f;
				material.Ks = 0.0025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.DiffuseFresnel;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to colored.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the lamp in the skybox
			lamp.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(lamp);
			#endregion
			busyWindow.IncrementProgress();
			
			#region Create lightshaft
			// Create an obj object for the light shaft
			AssimpObject lightShaft = new AssimpObject(this.objectCollection, @".\Resources\Models\lightshaft.obj", true);
			lightShaft.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			lightShaft.Name = "Light shaft";

			// Since the model is to big, scale it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			lightShaft.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			lightShaft.Move(new Vector3(3.1f, 0.986f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in lightShaft.Meshes)
			{
				#region Create lightshaft material

				// Create a new material
				Material material = new Material();

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.PolygonalLight;

				// Set the material type.
				material.MaterialType = MaterialType.LightSource;

				// Create a new shader.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.PolygonalLightShaftFragmentShader;
				shader.FragmentShaderEntryFunction = this.quality > 0 ? "PolygonalLightShaftMSFragmentShader" : "PolygonalLightShaftFragmentShader";

				// Set the shader.
				material.Shader = shader;

				// Set the light color.
				material.SolidColor = new Vector4(directionalBeam.Color.X, directionalBeam.Color.Y, directionalBeam.Color.Z, 1.0f);

				// Set the polygon material.
				mesh.Material = material;
				#endregion
			}

			// Load the lightshaft in the skybox
			lightShaft.Load();

			// Set the light clamping values and light index.
			lightShaft.Mesh.Material.Shader.Bind();
			// The uniforms can only be set after Load has built the shader and while it is bound.
			// lightIndex 1 matches the position of directionalBeam in the Lights collection, where
			// it is added second after the sun light.
			lightShaft.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "uniforms.lightClampValues"
			                                    , new Vector2(0.005f, 0.7f), false);
			lightShaft.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "uniforms.lightIndex", 1, false);
			lightShaft.Mesh.Material.Shader.Unbind();

			// Add it to the collection
			this.objectCollection.Objects.Add(lightShaft);
			#endregion
			busyWindow.IncrementProgress();

			#region Create lightsource
			// Create an obj object for the light source
			AssimpObject lightsource = new AssimpObject(this.objectCollection, @".\Resources\Models\lightsource.obj", true);
			// The light source is drawn in full beam colour in the light pass, and that pass feeds
			// the light shafts.
			lightsource.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			lightsource.Name = "Light source";

			// Since the model is to big, scale it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			lightsource.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			lightsource.Move(new Vector3(3.1f, 1.17f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in lightsource.Meshes)
			{
				#region Create lightsource material

				// Create a new material
				Material material = new Material();

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.0f;
				material.Kd = 0.0f;
				material.Ke = 1.0f;
				material.Ks = 0.0f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.None;

				// Set the material type.
				material.MaterialType = MaterialType.LightSource;

				// Create a new shader
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to colored.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the solid color to the light color.
				material.SolidColor = new Vector4(directionalBeam.Color.X, directionalBeam.Color.Y, directionalBeam.Color.Z, 1.0f);

				// Set the polygon material.
				mesh.Material = material;
				#endregion
			}

			// Load the lightsource in the skybox
			lightsource.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(lightsource);
			#endregion
			busyWindow.IncrementProgress();

			#region Create railing
			// Create an obj object for the railing
			AssimpObject railing = new AssimpObject(this.objectCollection, @".\Resources\Models\railing.obj", true);
			railing.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			railing.Name = "Railing";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			railing.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			railing.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			railing.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in railing.Meshes)
			{
				#region Create railing material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.1f;
				material.Kd = 0.3f;
				material.Ke = 0.0f;
				material.Ks = 0.0025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.Diffuse;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to untextured shading.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the railing in the skybox
			railing.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(railing);
			#endregion
			busyWindow.IncrementProgress();

			#region Create ring
			// Create an obj object for the ring
			AssimpObject ring = new AssimpObject(this.objectCollection, @".\Resources\Models\ring.obj", true);
			ring.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			ring.Name = "Ring";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			ring.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			ring.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			ring.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in ring.Meshes)
			{
				#region Create ring material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.15f;
				material.Kd = 0.15f;
				material.Ke = 0.0f;
				material.Ks = 0.0025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.Diffuse;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to untextured shading.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the ring in the skybox
			ring.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(ring);
			#endregion
			busyWindow.IncrementProgress();

			#region Create roof
			// Create an obj object for the roof
			AssimpObject roof = new AssimpObject(this.objectCollection, @".\Resources\Models\roof.obj", true);
			roof.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			roof.Name = "Roof";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			roof.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			roof.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			roof.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in roof.Meshes)
			{
				#region Create roof material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.1f;
				material.Kd = 0.75f;
				material.Ke = 0.0f;
				material.Ks = 0.0025f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.DiffuseFresnel;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to untextured shading.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the roof in the skybox
			roof.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(roof);
			#endregion
			busyWindow.IncrementProgress();

			#region Create top
			// Create an obj object for the top
			AssimpObject top = new AssimpObject(this.objectCollection, @".\Resources\Models\top.obj", true);
			top.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			top.Name = "Top";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			top.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			top.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			top.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in top.Meshes)
			{
				#region Create top material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = rust;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.1f;
				material.Kd = 0.7f;
				material.Ke = 0.0f;
				material.Ks = 0.0015f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.DiffuseFresnel;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to untextured shading.
				material.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

				// Set the specular mode to lighting.
				material.ShaderSpecularMode = ShaderSpecularMode.None;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 4.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				mesh.Material = material;
				#endregion
			}

			// Load the top in the skybox
			top.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(top);
			#endregion
			busyWindow.IncrementProgress();

			#region Create windows_glass_translucent
			// Create an obj object for the windows glass
			AssimpObject windowsGlass = new AssimpObject(this.objectCollection, @".\Resources\Models\windows_glass.obj", true);
			windowsGlass.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			windowsGlass.Name = "Windows_glass";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			windowsGlass.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			windowsGlass.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			windowsGlass.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in windowsGlass.Meshes)
			{
				#region Create windows_glass material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\dirt.png", "Windows_glass dirtmap", 0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the fresnel, ambient, diffuse and specular lighting parameters of the surface.
				material.FresnelBias = 0.0f;
				material.FresnelPower = 4.4f;
				material.FresnelScale = 0.036f;
				material.Ka = -0.1f;
				material.Kd = 4.0f;
				material.Ks = 0.4f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.DiffuseNoFresnel;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Create a new shader.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = ShaderResources.TranslucentMeshFragmentShader;
				shader.FragmentShaderEntryFunction = this.quality > 0 ? "TranslucentMeshMSFragmentShader" : "TranslucentMeshFragmentShader";

				// Set the shader.
				material.Shader = shader;

				// Set the specular mode to specular map.
				material.ShaderSpecularMode = ShaderSpecularMode.SpecularMap;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 8.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				// Set the specularmap.
				material.SpecularMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\dirt_specular.png", "Windows_glass dirt specularmap", 0, 0, true, true, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the polygon material.
				mesh.Material = material;
				#endregion
			}

			// Load the windows_glass in the skybox
			windowsGlass.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(windowsGlass);
			#endregion

			#region Create windows_glass opaque
			// Create an obj object for the windows glass
			AssimpObject windowsGlassOpaque = new AssimpObject(this.objectCollection, @".\Resources\Models\windows_glass.obj", true);
			// This opaque copy of the glass is used only in the water reflection list. The
			// translucent copy above is what the camera sees directly.
			windowsGlassOpaque.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			windowsGlassOpaque.Name = "Windows_glass opaque";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			windowsGlassOpaque.Scale(new Vector3(0.15f, 0.15f, 0.15f));
			windowsGlassOpaque.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			windowsGlassOpaque.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in windowsGlassOpaque.Meshes)
			{
				#region Create windows_glass material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\dirt.png", "Windows_glass dirtmap", 0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the fresnel, ambient, diffuse and specular lighting parameters of the surface.
				material.FresnelBias = 0.0f;
				material.FresnelPower = 4.4f;
				material.FresnelScale = 0.036f;
				material.Ka = -0.1f;
				material.Kd = 4.0f;
				material.Ks = 0.4f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.DiffuseNoFresnel;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Create a new shader.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";

				// Set the shader.
				material.Shader = shader;

				// Set the specular mode to specular map.
				material.ShaderSpecularMode = ShaderSpecularMode.SpecularMap;

				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 8.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				// Set the specularmap.
				material.SpecularMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\dirt_specular.png", "Windows_glass dirt specularmap", 0, 0, true, true, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the polygon material.
				mesh.Material = material;
				#endregion
			}

			// Load the windows_glass in the skybox
			windowsGlassOpaque.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(windowsGlassOpaque);
			#endregion
			busyWindow.IncrementProgress();

			#region Create windows_doors
			// Create an obj object for the windows and doors
			AssimpObject windowsDoors = new AssimpObject(this.objectCollection, @".\Resources\Models\windows_doors.obj", true);
			windowsDoors.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			windowsDoors.Name = "Windows_doors";

			// Since the model is to big, scale it, then rotate it and then move it to the new position.
			// Also a small translation is made to make it fit to the new position
			windowsDoors.Scale(new Vector3(1.5f, 1.5f, 1.5f));
			windowsDoors.Rotate(new Vector3(0.0f, 165.0f, 0.0f));
			windowsDoors.Move(new Vector3(3.1f, 0.99f, -2.7f) + new Vector3(1.92f, 0.9f, -1.25f));

			// Get all meshes in the model, we need to set its material
			foreach (Mesh mesh in windowsDoors.Meshes)
			{
				#region Create windows_doors material

				// Create a new material
				Material material = new Material();

				// Set the colormap.
				material.ColorMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\windows_doors.png", "Windows_doors colormap", 0, 0, true, true, false, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.DiffuseLightingCube = skyboxDiffuseMap;

				// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
				material.Ka = 0.15f;
				material.Kd = 0.2f;
				material.Ke = 0.0f;
				material.Ks = 0.05f;

				// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
				material.LightingMode = LightingMode.Diffuse;

				// Set the material type.
				material.MaterialType = MaterialType.Normal;

				// Set the normalmap.
				material.NormalMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\windows_doors_normal.png", "Windows_doors normalmap", 0, 0, true, true, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				// Set the shader, for more details go into the /Resources/Shaders/DefaultMeshShader.cg.
				Shader shader = new Shader(window.CgContext);
				shader.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
				shader.VertexShaderEntryFunction = "StaticMeshVertexShader";
				shader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
				shader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";
				material.Shader = shader;

				// Set the shader mode to normalmapped.
				material.ShaderSurfaceMode = ShaderSurfaceMode.NormalMapped;

				// Set the specular mode to specular map.
				material.ShaderSpecularMode = ShaderSpecularMode.SpecularMap;
				// Set the shininess for the reflection and specular parameters.
				material.Shininess = 6.0f;

				// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
				material.SpecularLightingCube = skyboxSpecularMap;

				// Set the specularmap.
				material.SpecularMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\windows_doors_specular.png", "Windows_doors specularmap", 0, 0, true, true, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

				mesh.Material = material;
				#endregion
			}

			// Load the windows_doors in the skybox
			windowsDoors.Load();

			// Add it to the collection
			this.objectCollection.Objects.Add(windowsDoors);
			#endregion
			busyWindow.IncrementProgress();

			#region Create secondary terrain and ground

			busyWindow.SetLoadingText("Creating terrain from textures.");
			Texture2D terrain = window.TextureManager.GetTexture2D(@".\Resources\Textures\terrain.png", "Stone texture", 0, 0, true, true, true, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);
			Texture2D heightmap = window.TextureManager.GetTexture2D(@".\Resources\Textures\heightmap.png", "Terrain heightmap", 0, 0, true, false, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);
			Texture2D normalmap = window.TextureManager.GetTexture2D(@".\Resources\Textures\normalmap.png", "Terrain normalmap", 0, 0, true, false, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);
			
			// This high-detail, displacement-tessellated terrain is drawn only by the main effect.
			Terrain highDetailTerrain = new Terrain(this.objectCollection, heightmap, normalmap, new Vector3(30.0f, 4.5f, 30.0f));
			highDetailTerrain.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PreRender;
			highDetailTerrain.Name = "Terrain";
			highDetailTerrain.Move(new Vector3(0.0f, -0.5f, 0.0f));

			// Get the terrain mesh so we can set its material.
			Mesh terrainMesh = highDetailTerrain.Mesh;

			#region Create terrain material

			// Create a new material
			Material terrainMaterial = new Material();

			// Set the colormap.
			terrainMaterial.ColorMap = terrain;

			// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
			terrainMaterial.DiffuseLightingCube = skyboxDiffuseMap;

			// Set the displacement.
			terrainMaterial.DisplacementBias = 0.0f;
			terrainMaterial.DisplacementStrength = 0.29f;

			// Set the displacementmap.
			terrainMaterial.HeightMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\terrain_displacement.png", "Displacement map", 0, 0, true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

			// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
			terrainMaterial.Ka = 0.1f;
			terrainMaterial.Kd = 0.75f;
			terrainMaterial.Ke = 0.0f;
			terrainMaterial.Ks = 0.0005f;

			// Set the lighting model.
			terrainMaterial.LightingMode = LightingMode.Diffuse;

			// Set the material type.
			terrainMaterial.MaterialType = MaterialType.Normal;

			// Set the normalmap.
			terrainMaterial.NormalMap = window.TextureManager.GetTexture2D(@".\Resources\Textures\terrain_normal.png", "Stone normal map", 0, 0, true, true, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);

			// Create a tessellation shader.
			Shader tessellationShader = new Shader(window.CgContext);
			tessellationShader.VertexShaderSource = ShaderResources.TessellationMeshVertexShader;
			tessellationShader.VertexShaderEntryFunction = "TessellationMeshVertexShader";
			tessellationShader.TessellationControlShaderSource = Nostalgia.Properties.ShaderResources.MeshTessellationShader;
			tessellationShader.TessellationControlShaderEntryFunction = "DefaultMeshTessellationControlShader";
			tessellationShader.TessellationEvaluationShaderSource = Nostalgia.Properties.ShaderResources.MeshTessellationShader;
			tessellationShader.TessellationEvaluationShaderEntryFunction = "DisplacementMeshTessellationEvaluationShader";
			tessellationShader.FragmentShaderSource = ShaderResources.ClippingMeshFragmentShader;
			tessellationShader.FragmentShaderEntryFunction = "ClippingMeshFragmentShader";

			// Set the tessellation shader
			terrainMaterial.Shader = tessellationShader;

			// Set the shader mode to displace.
			terrainMaterial.ShaderSurfaceMode = ShaderSurfaceMode.DisplacementMapped;

			// Set the shininess for the reflection and specular parameters.
			terrainMaterial.Shininess = 1.0f;

			// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
			terrainMaterial.SpecularLightingCube = skyboxSpecularMap;

			// Set the number of edges to split the patch into. The higher the values, the more details in the surface.
			terrainMaterial.TessellationEdge = 3;
			terrainMaterial.TessellationInner = 3;
			terrainMaterial.TessellationPatchSize = 3; // 0-based, triangle = 2, quad = 3

			// Set the texture's scale factors.
			terrainMaterial.TextureScaleFactor = new Vector2(6.07f, 6.298f);

			// Set the material.
			terrainMesh.Material = terrainMaterial;
			#endregion

			// Load the terrain
			highDetailTerrain.Load();

			// Set the clipping constant.
			highDetailTerrain.Mesh.Material.Shader.Bind();
			// The clipping uniforms can only be set after Load and while the shader is bound, the
			// same as for the light shaft.
			highDetailTerrain.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "clipping", 2, false);
			highDetailTerrain.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "clippingPlane"
			                                                                           , -0.35f, false);
			highDetailTerrain.Mesh.Material.Shader.Unbind();

			// Add it to the collection
			this.objectCollection.Objects.Add(highDetailTerrain);

			#region Create terrain secondary

			Texture2D terrainSecondary = window.TextureManager.GetTexture2D(@".\Resources\Textures\terrain.png", "Stone texture", 0, 0, true, true, true, PixelInternalFormat.Srgb8Alpha8, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);
			Texture2D heightmapSecondary = window.TextureManager.GetTexture2D(@".\Resources\Textures\heightmap_low.png", "Terrain heightmap low", 0, 0, true, false, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);
			Texture2D normalmapSecondary = window.TextureManager.GetTexture2D(@".\Resources\Textures\normalmap_low.png", "Terrain normalmap low", 0, 0, true, false, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, false);
			
			// This lower-detail terrain, with a static shader, is used for the shadow map and the
			// water reflection and refraction. That keeps the extra passes cheaper than the
			// tessellated terrain.
			Terrain lowDetailTerrain = new Terrain(this.objectCollection, heightmapSecondary, normalmapSecondary, new Vector3(30.0f, 4.5f, 30.0f));
			lowDetailTerrain.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			lowDetailTerrain.Name = "Terrain low";
			lowDetailTerrain.Move(new Vector3(0.0f, -0.5f, 0.0f));

			// Get the terrain mesh so we can set its material.
			Mesh terrainMeshSecondary = lowDetailTerrain.Mesh;

			#region Create terrain material

			// Create a new material
			Material terrainMaterialSecondary = new Material();

			// Set the colormap.
			terrainMaterialSecondary.ColorMap = terrainSecondary;

			// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
			terrainMaterialSecondary.DiffuseLightingCube = skyboxDiffuseMap;

			// Set the ambient, diffuse, emissive, specular lighting parameters of the surface.
			terrainMaterialSecondary.Ka = 0.1f;
			terrainMaterialSecondary.Kd = 0.75f;
			terrainMaterialSecondary.Ke = 0.0f;
			terrainMaterialSecondary.Ks = 0.0005f;

			// Set the lighting model.
			terrainMaterialSecondary.LightingMode = LightingMode.Diffuse;

			// Set the material type.
			terrainMaterialSecondary.MaterialType = MaterialType.Normal;

			// Create a new shader.
			Shader terrainShaderSecondary = new Shader(window.CgContext);
			terrainShaderSecondary.VertexShaderSource = ShaderResources.StaticMeshVertexShader;
			terrainShaderSecondary.VertexShaderEntryFunction = "StaticMeshVertexShader";
			terrainShaderSecondary.FragmentShaderSource = ShaderResources.ClippingMeshFragmentShader;
			terrainShaderSecondary.FragmentShaderEntryFunction = "ClippingMeshFragmentShader";

			// Set the shader
			terrainMaterialSecondary.Shader = terrainShaderSecondary;

			// Set the shader mode to untextured shading.
			terrainMaterialSecondary.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

			// Set the shininess for the reflection and specular parameters.
			terrainMaterialSecondary.Shininess = 1.0f;

			// Set the specular lighting, you can use any GL_TEXTURE_CUBEMAP, just change it!
			terrainMaterialSecondary.SpecularLightingCube = skyboxSpecularMap;

			// Set the texture's scale factors.
			terrainMaterialSecondary.TextureScaleFactor = new Vector2(6.07f, 6.298f);

			// Set the material.
			terrainMeshSecondary.Material = terrainMaterialSecondary;
			#endregion

			// Load the terrain
			lowDetailTerrain.Load();

			// Set the clipping constant.
			lowDetailTerrain.Mesh.Material.Shader.Bind();
			lowDetailTerrain.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "clipping", 0, false);
			lowDetailTerrain.Mesh.Material.Shader.Unbind();

			// Add it to the collection.
			this.objectCollection.Objects.Add(lowDetailTerrain);
			#endregion

			#region Create ground
			
			// Create a new cube for the ground.
			Cube ground = new Cube(this.objectCollection);
			ground.Animate = false;
			ground.DrawingMode = DrawingMode.CullCounterClockwise | DrawingMode.Solid | DrawingMode.PostRender;
			ground.Name = "Ground plane";
			// The ground plane takes the water colour, so it blends with the water wherever the
			// projected water grid does not reach.
			ground.Origin = new Vector4(0.0f, 5.0f, 0.0f, 1.0f);

			// Scale the cube to a larger area seen as the ground. The cube has a height cut in half
			// for that reason the null point is also a bit lower.
			ground.Scale(new Vector3(5000.0f, 0.1f, 5000.0f));
			ground.Move(new Vector3(0.0f, -10.0f, 0.0f));

			// Get the ground mesh so we can set its material.
			Mesh groundMesh = ground.Mesh;

			#region Create ground material

			// Create a new material.
			Material groundMaterial = new Material();

			// Set the ambient and diffuse lighting parameters of the ground.
			groundMaterial.Ka = 1.0f;
			groundMaterial.Kd = 0.0f;

			// Set the emissive lighting parameter of the ground.
			groundMaterial.Ke = 0.0f;

			// Set the specular lighting parameter of the ground.
			groundMaterial.Ks = 0.0f;

			// Set the lighting model to untextured lighting.
			groundMaterial.ShaderSurfaceMode = ShaderSurfaceMode.UntexturedColored;

			// Set the specular lighting model to color lighting.
			groundMaterial.ShaderSpecularMode = ShaderSpecularMode.None;

			// Set the shininess for the reflection and specular parameters.
			groundMaterial.Shininess = 0.0f;

			// Set the lighting model. For ShaderDetails, please see /Resources/Shaders/DefaultMeshShader.cg.
			groundMaterial.LightingMode = LightingMode.None;

			// Set the material type.
			groundMaterial.MaterialType = MaterialType.LightSource;

			// Set the color of the ground plane to the water color.
			groundMaterial.SolidColor = waterEffect.WaterColor;

			// Create a new shader for the ground plane.
			Shader groundShader = new Shader(window.CgContext);
			groundShader.VertexShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
			groundShader.VertexShaderEntryFunction = "DefaultMeshVertexShader";
			groundShader.FragmentShaderSource = Nostalgia.Properties.ShaderResources.DefaultMeshShader;
			groundShader.FragmentShaderEntryFunction = "OpaqueMeshFragmentShader";

			// Set the ground shader.
			groundMaterial.Shader = groundShader;

			// Set the ground material.
			groundMesh.Material = groundMaterial;
			#endregion

			// Load the ground plane.
			ground.Load();

			// Add it to the collection.
			this.objectCollection.Objects.Add(ground);
			#endregion
			busyWindow.IncrementProgress();
			#endregion

			busyWindow.SetLoadingText("Setting up on-screen effects.");
			#region Create opaque on-screen effect
			// The vignette is drawn from mainEffect's result colour over the pass-through water
			// layer, using normal blending.
			VignetteEffect opaqueVignette = new VignetteEffect(this.objectCollection, true, FramebufferBehavior.None, null, 0, window.Width, 0
			                                                          , window.Height, true, BlendMode.Blend)
			                                       {
			                                       	Bias = 0.1f
			                                       	, Name = "Vignette opaque objects effect"
													, Radius = 2.5f,
			                                        Texture = mainEffect.ResultColor
			                                       };
			opaqueVignette.Load();
			#endregion

			#region Create on-screen effects
			PassThroughEffect waterPass = new PassThroughEffect(this.objectCollection, true, FramebufferBehavior.None, null, 0, window.Width, 0
			                                                             , window.Height, true, BlendMode.Blend)
			                                       {
			                                       	Name = "Pass through water effect",
			                                        Texture = waterEffect.ResultColor
			                                       };
			waterPass.Load();

			PassThroughEffect lightShaftBlurPass = new PassThroughEffect(this.objectCollection, true, FramebufferBehavior.None, null, 0, window.Width, 0
			                                                             , window.Height, true, BlendMode.Blend)
			                                       {
			                                       	Name = "Pass through blurred light shafts effect",
			                                        Texture = regularBlurLightShaftFramebuffer.ColorTexture
			                                       };
			lightShaftBlurPass.Load();

			PassThroughEffect polygonalLightBlurPass = new PassThroughEffect(this.objectCollection, true, FramebufferBehavior.None, null, 0, window.Width, 0
			                                                                 , window.Height, true, BlendMode.Additive)
			                                           {
			                                           	Name = "Pass through blurred polygonal lights effect",
			                                            Texture = regularBlurPolygonalLightFramebuffer.ColorTexture
			                                           };
			polygonalLightBlurPass.Load();

			PassThroughEffect highIntensityPass = new PassThroughEffect(this.objectCollection, true, FramebufferBehavior.None, null, 0, window.Width, 0
			                                                            , window.Height, true, BlendMode.Additive)
			                                      {
			                                      	Name = "Pass through blurred intensities effect",
			                                       Texture = highIntensityBlurFramebuffer.ColorTexture
			                                      };
			highIntensityPass.Load();
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Adding objects.");
			#region Prepare collections

			this.objectCollection.Cameras.Add(camera);
			this.objectCollection.Cameras.Add(lightCamera);

			this.objectCollection.Lights.Add(sunLight);
			this.objectCollection.Lights.Add(directionalBeam);
			this.objectCollection.Lights.Add(directionalOutline);

			// RenderFrame draws the off-screen effects in exactly this list order every frame. An
			// effect that samples another effect's texture sees that effect's current-frame result
			// only if it is listed after it. Take that into account before reordering or inserting
			// entries.
			this.objectCollection.OffScreenEffects.Add(mainEffect);
			this.objectCollection.OffScreenEffects.Add(waterEffect);
			this.objectCollection.OffScreenEffects.Add(polygonalLightPass);
			this.objectCollection.OffScreenEffects.Add(translucentEffect);
			this.objectCollection.OffScreenEffects.Add(extractHighIntensitiesEffect);
			this.objectCollection.OffScreenEffects.Add(blurHighIntensityEffect);
			this.objectCollection.OffScreenEffects.Add(this.lightPass);
			this.objectCollection.OffScreenEffects.Add(lightShaftEffect);
			this.objectCollection.OffScreenEffects.Add(lightShaftBlurEffect);
			this.objectCollection.OffScreenEffects.Add(polygonalBlurEffect);
			// On-screen effects are drawn in this order onto the default framebuffer. Each later
			// pass blends (Blend or Additive) over what the earlier ones left. Reordering changes
			// which layer ends up on top.
			this.objectCollection.OnScreenEffects.Add(waterPass);
			this.objectCollection.OnScreenEffects.Add(opaqueVignette);
			this.objectCollection.OnScreenEffects.Add(lightShaftBlurPass);
			this.objectCollection.OnScreenEffects.Add(polygonalLightBlurPass);
			this.objectCollection.OnScreenEffects.Add(highIntensityPass);
			#endregion

			#region Prepare Sunlight shadow map effect
			// Only shapes matter for the shadow map, so every caster is drawn with the
			// geometry-only material.
			this.sunShadows.Objects.Add(new DrawObjectNode(bottom, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(braces, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(gallery, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(railing, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(ring, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(roof, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(top, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(windowsDoors, geometryOnlyMaterial, null));
			this.sunShadows.Objects.Add(new DrawObjectNode(lowDetailTerrain, geometryOnlyMaterial, null));
			#endregion

			#region Prepare main effect
			// A null material in a node means the object draws with its own material.
			mainEffect.Objects.Add(new DrawObjectNode(skybox, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(ground, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(bottom, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(braces, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(gallery, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(lamp, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(railing, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(ring, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(roof, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(top, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(windowsDoors, null, null));
			mainEffect.Objects.Add(new DrawObjectNode(highDetailTerrain, null, null));
			#endregion

			#region Prepare polygonal light pass effect
			polygonalLightPass.Objects.Add(new DrawObjectNode(lightShaft, null, null));
			#endregion

			#region Prepare translucent surface effect
			translucentEffect.Objects.Add(new DrawObjectNode(this.frame, null, null));
			translucentEffect.Objects.Add(new DrawObjectNode(windowsGlass, null, null));
			#endregion

			#region Prepare light pass effect
			this.lightPass.Objects.Add(new DrawObjectNode(lightsource, null, null));
			this.lightPass.Objects.Add(new DrawObjectNode(lamp, geometryOnlyMaterial, null));
			this.lightPass.Objects.Add(new DrawObjectNode(roof, geometryOnlyMaterial, null));
			this.lightPass.Objects.Add(new DrawObjectNode(top, geometryOnlyMaterial, null));
			this.lightPass.Objects.Add(new DrawObjectNode(ring, geometryOnlyMaterial, null));
			this.lightPass.Objects.Add(new DrawObjectNode(bottom, geometryOnlyMaterial, null));
			this.lightPass.Objects.Add(new DrawObjectNode(windowsDoors, geometryOnlyMaterial, null));
			// This node is built here but deliberately not added to the light pass. RenderFrame
			// adds and removes it by elapsed time. It reuses the translucent frame object with the
			// geometry-only material.
			this.frameNode = new DrawObjectNode(this.frame, geometryOnlyMaterial, null);
			#endregion

			#region Prepare reflective and refractive objects to use on the water effect
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(skybox, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(lightShaft, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(lightsource, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(bottom, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(braces, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(gallery, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(frameOpaque, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(lamp, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(railing, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(ring, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(roof, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(top, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(windowsDoors, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(lowDetailTerrain, null, null));
			waterEffect.ReflectionObjects.Add(new DrawObjectNode(windowsGlassOpaque, null, null));
			waterEffect.RefractionObjects.Add(new DrawObjectNode(lowDetailTerrain, null, null));
			waterEffect.RefractionObjects.Add(new DrawObjectNode(ground, null, null));
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Loading sounds.");
			#region Load sounds
			// Audio paths are built from the current directory, not the executable's folder.
			// TrimEnd avoids a doubled separator when the current directory is a drive root. For
			// example, "C:\" becomes "C:\Resources\Audio\waves.mp3".
			Uri waveSoundUri = new Uri(Environment.CurrentDirectory.TrimEnd('\\') + "\\Resources\\Audio\\waves.mp3");
			Uri musicSoundUri = new Uri(Environment.CurrentDirectory.TrimEnd('\\') + "\\Resources\\Audio\\music.mp3");

			// A missing audio file only shows a warning. Loading continues, and the player is
			// still opened with that path.
			if (!File.Exists(waveSoundUri.LocalPath))
			{
				MessageBox.Show(string.Format("The file {0} could not be found.", waveSoundUri.LocalPath)
				                , "Audio file not found"
				                , MessageBoxButtons.OK
				                , MessageBoxIcon.Exclamation);
			}
			if (!File.Exists(musicSoundUri.LocalPath))
			{
				MessageBox.Show(string.Format("The file {0} could not be found.", musicSoundUri.LocalPath)
								, "Audio file not found"
								, MessageBoxButtons.OK
								, MessageBoxIcon.Exclamation);
			}

			System.Windows.Media.MediaPlayer waveSound = new System.Windows.Media.MediaPlayer();
			waveSound.Open(waveSoundUri);
			System.Windows.Media.MediaPlayer musicSound = new System.Windows.Media.MediaPlayer();
			musicSound.Open(musicSoundUri);
			#endregion
			busyWindow.IncrementProgress();

			busyWindow.SetLoadingText("Done, starting application.");
			#region Run game loop and start application
			// The busy window closes before audio starts and before fullscreen is applied.
			// Run(60.0) then blocks here, calling UpdateFrame about 60 times per second until the
			// window closes.
			busyWindow.Close();
			// Mono takes the closed window off the screen only when it pumps its messages.
			Application.DoEvents();
			waveSound.Play();
			musicSound.Play();

			if (settingsWindow.Fullscreen)
			{
				window.WindowState = WindowState.Fullscreen;
				// The cursor is hidden only in fullscreen. Unload shows it again in every case.
				Cursor.Hide();
			}
			this.objectCollection.ActiveWindow.Run(60.0);
			#endregion
		}

		/// <summary>
		/// Calculates the average FPS over about one second, shows it with the text renderer
		/// and then resets the counters.
		/// </summary>
		private void DrawFPS()
		{
			// FPS is averaged from RenderFrequency samples until their RenderPeriods add up to at
			// least 1 s. The counters are then reset. At 60 Hz that is about 60 samples summing to
			// about 3600, which shows "60.0". The first call always takes the else branch, so
			// fpsRun is at least 1 whenever it is divided by. The frame that triggers the update
			// adds no sample.
			if (this.fpsDuration >= 1.0)
			{
				// The "0.0" format uses the current culture, so the decimal separator may be a
				// comma, as in the initial "0,0" text.
				this.fpsTextRenderer.Update(this.fpsTextLocation, string.Format("{0:0.0}"
				                                                                , (this.fpsSum / this.fpsRun)));
 				this.fpsDuration = 0.0;
				this.fpsSum = 0.0;
				this.fpsRun = 0.0;
			}
			else
			{
				// RenderFrequency is roughly the inverse of RenderPeriod. A period of 0.0167 s
				// adds about 60 to the sum.
				this.fpsDuration += this.objectCollection.ActiveWindow.RenderPeriod;
				this.fpsSum += this.objectCollection.ActiveWindow.RenderFrequency;
				this.fpsRun += 1;
			}

			// The text is drawn on every frame but its content changes only about once per second.
			this.fpsTextRenderer.Draw();
		}

		/// <summary>
		/// Gets the default calibri font face.
		/// </summary>
		/// <returns>Returns a new System.Drawing.Font.</returns>
		private Font GetDefaultFont()
		{
			try
			{
				Font font = new Font("Calibri", 20, FontStyle.Regular, GraphicsUnit.Pixel);
				// For an unknown family name, GDI+ substitutes another font instead of throwing.
				// Checking the resulting Name is how a missing Calibri is detected. The throw just
				// routes that case into the fallback.
				if (font.Name != @"Calibri")
				{
					throw new Exception();
				}
				return font;
			}
			catch (Exception)
			{
				// The fallback size of 14 uses the default unit of points, unlike the 20 pixels
				// requested above.
				return new Font(FontFamily.GenericSansSerif, 14);
			}
		}

		/// <summary>
		/// Executed right before the window is shown, a good place to setup objects etc.
		/// </summary>
		/// <param name="e"></param>
		private void Load(EventArgs e)
		{
			GL.ClearColor(0.0f, 0.0f, 0.0f, 0.0f);
			GL.ClearDepth(1.0f);
			GL.Disable(EnableCap.Blend);
			GL.Disable(EnableCap.Texture2D);
			GL.Disable(EnableCap.Texture1D);
			GL.Disable(EnableCap.Texture3DExt);
			GL.Disable(EnableCap.TextureCubeMap);
			GL.Enable(EnableCap.DepthTest);
			GL.Enable(EnableCap.CullFace);
			// Counter-clockwise faces are front faces and back faces are culled. The objects above
			// are set to the counter-clockwise cull drawing mode to match.
			GL.FrontFace(FrontFaceDirection.Ccw);
			GL.CullFace(CullFaceMode.Back);
		}

		/// <summary>
		/// Updates the camera when the mouse moves.
		/// </summary>
		/// <param name="sender">Who sent the message.</param>
		/// <param name="e">What happened and any additional data.</param>
		private void MouseMoveHandler(object sender, MouseMoveEventArgs e)
		{
			// The right-button test uses the global mouse state, not the event. The deltas are
			// normalised by the window size, so 64 px on a 1280-wide window becomes 0.05.
			if (Mouse.GetState().RightButton == OpenTK.Input.ButtonState.Pressed)
			{
				if (this.objectCollection.ActiveCamera.CameraType == CameraType.Spectator)
				{
					this.objectCollection.ActiveCamera.SpectatorMoveByMouse(Convert.ToSingle(e.XDelta)
					                                                        / Convert.ToSingle(this.objectCollection.ActiveWindow.Width)
					                                                        , Convert.ToSingle(e.YDelta)
					                                                        / Convert.ToSingle(this.objectCollection.ActiveWindow.Height)
					                                                        , 0.0f);
				}
				else
				{
					this.objectCollection.ActiveCamera.ThirdPersonMoveByMouse(Convert.ToSingle(e.XDelta)
					                                                          / Convert.ToSingle(this.objectCollection.ActiveWindow.Width)
					                                                          , Convert.ToSingle(e.YDelta)
					                                                          / Convert.ToSingle(this.objectCollection.ActiveWindow.Height)
																			  , 0.0f); 
				}
			}
		}

		/// <summary>
		/// Updates the camera zoom for the current camera when the mouse wheel is scrolled.
		/// </summary>
		/// <param name="sender">Who sent the message.</param>
		/// <param name="e">What happened and any additional data.</param>
		private void MouseWheelHandler(object sender, MouseWheelEventArgs e)
		{
			// The wheel moves the camera along its third parameter, using the precise delta rather
			// than whole notches.
			if (this.objectCollection.ActiveCamera.CameraType == CameraType.Spectator)
			{
				this.objectCollection.ActiveCamera.SpectatorMoveByMouse(0.0f
				                                                        , 0.0f
				                                                        , e.DeltaPrecise);
			}
			else
			{
				this.objectCollection.ActiveCamera.ThirdPersonMoveByMouse(0.0f
				                                                          , 0.0f
				                                                          , e.DeltaPrecise);				
			}
		}

		/// <summary>
		/// Renders one frame of the game.
		/// </summary>
		/// <param name="e"></param>
		private void RenderFrame(FrameEventArgs e)
		{
			++this.frameCounter;
			// The frame time is converted to whole milliseconds for the effects, rounded to the
			// nearest value. For example, e.Time = 0.016667 s gives 17 ms.
			long deltaTime = Convert.ToInt64(e.Time * 1000.0);
			this.totalElapsedTime += e.Time;

			// The window's context must be current before any GL call below.
			if (!this.objectCollection.ActiveWindow.Context.IsCurrent)
			{
				this.objectCollection.ActiveWindow.MakeCurrent();
			}

			// The frame is added to the light pass only while 80 s ≤ total time < 120 s. During
			// that window the frame occludes or adds to the light shafts, and outside it does not.
			// The frameAdded flag makes the add and the remove each happen once rather than every
			// frame. A single frame step that jumps from below 80 s to 120 s or later never enters
			// the add branch, so the node is then never added and never removed.
			if (totalElapsedTime >= 80.0 && totalElapsedTime < 120.0 && !this.frameAdded)
			{
				this.lightPass.Objects.Add(this.frameNode);
				this.frameAdded = true;
			}
			else if (totalElapsedTime >= 120.0 && this.frameAdded)
			{
				this.lightPass.Objects.Remove(this.frameNode);
				this.frameAdded = false;
			}

			// If the camera has come to its last path- Close it. 
			if (!cameraPath.Update(e))
			{
				this.objectCollection.ActiveWindow.Close();
			}

			// The sun shadow map is drawn only on the first rendered frame and reused afterwards.
			// This holds only while the light camera and every shadow caster stay still. The
			// casters are bottom, braces, gallery, railing, ring, roof, top, windowsDoors and
			// lowDetailTerrain, and none of them is moved in UpdateFrame. If a rotating part such as the
			// lamp is added to sunShadows, this flag has to go or the shadow will not follow it.
			if (!this.shadowMapRendered)
			{
				this.sunShadows.Draw(0, 0);
				this.shadowMapRendered = true;
			}

			// Draw all effects off-screen.
			foreach (Effect effect in this.objectCollection.OffScreenEffects)
			{
				effect.Draw(this.frameCounter, deltaTime);
			}

			// Draw all effects on-screen.
			GL.Enable(EnableCap.FramebufferSrgb);
			foreach (Effect effect in this.objectCollection.OnScreenEffects)
			{
				effect.Draw(this.frameCounter, deltaTime);
			}
			this.objectCollection.DrawAllTextures();
			GL.Disable(EnableCap.FramebufferSrgb);
			DrawFPS();
			
			this.objectCollection.ActiveWindow.SwapBuffers();
		}

		/// <summary>
		/// Called when the window is resized.
		/// </summary>
		/// <param name="e">What happened and any additional data.</param>
		private void Resize(EventArgs e)
		{
		}

		/// <summary>
		/// Called when unloaded, use this to do clean-ups, like unloading textures, unbind objects etc.
		/// </summary>
		/// <param name="e">What happened and any additional data.</param>
		private void Unload(EventArgs e)
		{
			// The text renderer and the geometry-only material are unloaded separately before the
			// collection.
			this.fpsTextRenderer.Unload();
			this.geometryOnlyMaterial.Unload();
			this.objectCollection.Unload();
			Cursor.Show();
		}

		/// <summary>
		/// Updates all cameras and objects in the window.
		/// </summary>
		/// <param name="e">What happened and any additional data.</param>
		private void UpdateFrame(FrameEventArgs e)
		{
			#region Update miscellaneous objects, temporary solution
			// Rotate lights
			Vector3 rotationBy = new Vector3(0.0f, Convert.ToSingle(-e.Time * 60.0), 0.0f);
			// Index 1 is directionalBeam and index 2 is directionalOutline, because the
			// constructor adds sunLight, directionalBeam and directionalOutline in that order.
			// Inserting another light before them makes this code rotate the wrong lights.
			Light beamLight = this.objectCollection.Lights[1];
			beamLight.Rotate(rotationBy);
			Light beamOutline = this.objectCollection.Lights[2];
			beamOutline.Rotate(rotationBy);
			
			// Rotate lamp
			DrawableObject lamp = this.objectCollection.GetObjectByName("Lamp");
			// Each rotating part is moved to the world origin, rotated, and moved back to its
			// saved origin. This makes it spin in place around its own origin. The name looked up
			// must match the Name given at load time ("Lamp", "Light shaft", "Light source").
			Vector4 originSave = lamp.Origin;
			lamp.MoveTo(Vector4.Zero);
			lamp.Rotate(rotationBy);
			lamp.MoveTo(originSave);

			// Rotate light shaft
			DrawableObject lightShaft = this.objectCollection.GetObjectByName("Light shaft");
			originSave = lightShaft.Origin;
			lightShaft.MoveTo(Vector4.Zero);
			lightShaft.Rotate(rotationBy);
			lightShaft.MoveTo(originSave);

			// Rotate lightsource
			DrawableObject lightSource = this.objectCollection.GetObjectByName("Light source");
			originSave = lightSource.Origin;
			lightSource.MoveTo(Vector4.Zero);
			lightSource.Rotate(rotationBy);
			lightSource.MoveTo(originSave);
			#endregion

			#region Update all cameras and objects in all windows
			this.objectCollection.UpdateAllCameras(e);
			this.objectCollection.UpdateAllObjects(e);
			#endregion

			#region Update camera according to keyboard state
			// Only one movement key is applied per update. The priority is A, then D, then S, then
			// W, so holding A and W together only strafes.
			if (this.objectCollection.ActiveWindow.Keyboard[Key.A])
			{
				if (this.objectCollection.ActiveCamera.CameraType == CameraType.Spectator)
				{
					this.objectCollection.ActiveCamera.SpectatorMoveByKeyboard(false, true, false, false);
				}
				else
				{
					this.objectCollection.ActiveCamera.ThirdPersonMoveByKeyboard(1.0f, 0.0f);
				}
			}
			else if (this.objectCollection.ActiveWindow.Keyboard[Key.D])
			{
				if (this.objectCollection.ActiveCamera.CameraType == CameraType.Spectator)
				{
					this.objectCollection.ActiveCamera.SpectatorMoveByKeyboard(false, false, false, true);
				}
				else
				{
					this.objectCollection.ActiveCamera.ThirdPersonMoveByKeyboard(-1.0f, 0.0f);
				}
			}
			else if (this.objectCollection.ActiveWindow.Keyboard[Key.S])
			{
				if (this.objectCollection.ActiveCamera.CameraType == CameraType.Spectator)
				{
					this.objectCollection.ActiveCamera.SpectatorMoveByKeyboard(false, false, true, false);
				}
				else
				{
					this.objectCollection.ActiveCamera.ThirdPersonMoveByKeyboard(0.0f, 1.0f);
				}
			}
			else if (this.objectCollection.ActiveWindow.Keyboard[Key.W])
			{
				if (this.objectCollection.ActiveCamera.CameraType == CameraType.Spectator)
				{
					this.objectCollection.ActiveCamera.SpectatorMoveByKeyboard(true, false, false, false);
				}
				else
				{
					this.objectCollection.ActiveCamera.ThirdPersonMoveByKeyboard(0.0f, -1.0f);
				}
			}

			// Keys in this block act only when the keyboard state differs from the last one seen.
			// A held key therefore triggers once, not on every update. W, A, S and D above are
			// checked on every update so that holding them keeps moving the camera.
			if (this.keyboardState != Keyboard.GetState())
			{
				this.keyboardState = Keyboard.GetState();
				#region Check if the user pressed a key
				// Each key action returns immediately, so at most one of them runs per state
				// change.
				if (this.objectCollection.ActiveWindow.Keyboard[Key.Escape])
				{
					this.objectCollection.ActiveWindow.Exit();
					return;
				}
				else if (this.objectCollection.ActiveWindow.Keyboard[Key.Left])
				{
					// Left and Right page through textures only while the texture debug view is
					// on. Otherwise they do nothing.
					if (this.objectCollection.ActiveWindow.TextureManager.Debug)
					{
						this.objectCollection.ActiveWindow.TextureManager.Previous();
						return;
					}
				}
				else if (this.objectCollection.ActiveWindow.Keyboard[Key.Right])
				{
					if (this.objectCollection.ActiveWindow.TextureManager.Debug)
					{
						this.objectCollection.ActiveWindow.TextureManager.Next();
						return;
					}
				}
				else if (this.objectCollection.ActiveWindow.Keyboard[Key.C])
				{
					this.objectCollection.ActiveCamera.ToggleFirstPerson();
					return;
				}
				else if (this.objectCollection.ActiveWindow.Keyboard[Key.R])
				{
					this.objectCollection.ActiveCamera.Reset();
					return;
				}
				else if (this.objectCollection.ActiveWindow.Keyboard[Key.T])
				{
					// T toggles the texture debug view. Switching it off also restores the window
					// title saved at start-up.
					if (this.objectCollection.ActiveWindow.TextureManager.Debug)
					{
						this.objectCollection.ActiveWindow.TextureManager.Debug = false;
						this.objectCollection.ActiveWindow.Title = this.originalWindowTitle;
						return;
					}
					else
					{
						this.objectCollection.ActiveWindow.TextureManager.Debug = true;
					}
				}
				#endregion
			}
			#endregion
		}
		#endregion
	}
}
