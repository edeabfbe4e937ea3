using System.Collections.Generic;
using Nostalgia.Effects;
using Nostalgia.Enumerations;
using Nostalgia.Objects.DrawableObjects;
using Nostalgia.Objects.SceneObjects;
using Nostalgia.Resources;
using Nostalgia.Windows;
using OpenTK;
using OpenTK.Graphics.OpenGL;

namespace Nostalgia.Objects.ObjectCollection
{
    /// <summary>
    /// Everything a scene is made of: its windows, cameras, lights, objects and effects, with the
    /// active window and camera that drawing goes through.
    /// </summary>
    public class ObjectCollection
    {
        private readonly List<Camera> cameras = new List<Camera>();
        private readonly List<Light> lights = new List<Light>();
        private readonly List<DrawableObject> objects = new List<DrawableObject>();
        private readonly List<Effect> offScreenEffects = new List<Effect>();
        private readonly List<Effect> onScreenEffects = new List<Effect>();
        private readonly List<Window> windows = new List<Window>();
        private Camera activeCamera;
        private Window activeWindow;
        /// <summary>
        /// Read framebuffer of the texture debug view; 0 until first needed.
        /// </summary>
        private int debugFramebuffer;

        #region Properties

        public Camera ActiveCamera
        {
            get { return activeCamera; }
            set { activeCamera = value; }
        }

        public Window ActiveWindow
        {
            get { return activeWindow; }
            set { activeWindow = value; }
        }

        public List<Camera> Cameras
        {
            get { return cameras; }
        }

        /// <summary>
        /// At most the first four are bound, as lights 0 to 3.
        /// </summary>
        public List<Light> Lights
        {
            get { return lights; }
        }

        public List<DrawableObject> Objects
        {
            get { return objects; }
        }

        public List<Effect> OffScreenEffects
        {
            get { return offScreenEffects; }
        }

        public List<Effect> OnScreenEffects
        {
            get { return onScreenEffects; }
        }

        public List<Window> Windows
        {
            get { return windows; }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Sets the lights whose bit (Light0 to Light3) the lighting mode holds as the shader's
        /// uniforms.lights[i], with their shadow map where the type uses shadows.
        /// </summary>
        public void BindLight(Shader shader, LightingMode lightingMode)
        {
            for (int i = 0; i < 4 && i < lights.Count; i++)
            {
                LightingMode bit = (LightingMode)((int)LightingMode.Light0 << i);
                if ((lightingMode & bit) != bit)
                {
                    continue;
                }

                Light light = lights[i];
                string prefix = "uniforms.lights[" + i + "].";
                shader.Set(ShaderType.FragmentShader, prefix + "type", (int)light.Type, true);
                shader.Set(ShaderType.FragmentShader, prefix + "color", light.Color, true);
                shader.Set(ShaderType.FragmentShader, prefix + "origin", light.Origin, true);
                shader.Set(ShaderType.FragmentShader, prefix + "attenuation", new Vector3(light.Kc, light.Kl, light.Kq), true);
                shader.Set(ShaderType.FragmentShader, prefix + "spotlightDirection", light.SpotlightDirection, true);
                shader.Set(ShaderType.FragmentShader, prefix + "spotlightInnerConeAngle", light.SpotlightInnerConeAngle, true);
                shader.Set(ShaderType.FragmentShader, prefix + "spotlightOuterConeAngle", light.SpotlightOuterConeAngle, true);

                if ((light.Type & LightType.UseShadows) == LightType.UseShadows && light.ShadowMap != null && light.LightCamera != null)
                {
                    shader.SetMatrix(ShaderType.FragmentShader, prefix + "viewProjectionMatrix", ref light.LightCamera.ViewProjectionMatrix, true);
                    shader.Set(ShaderType.FragmentShader, prefix + "shadowOffset", light.ShadowOffset, true);
                    shader.Set(ShaderType.FragmentShader, prefix + "shadowSamples", light.ShadowSamples, true);
                    shader.SetTexture(ShaderType.FragmentShader, "shadowMap", light.ShadowMap.TextureIndex, true);
                }
            }
        }

        /// <summary>
        /// The texture debug view: while the active window's texture manager has Debug on, its
        /// current 2D texture fills the window and its name stands in the title. Depth textures
        /// cannot be shown this way and leave the screen as it is.
        /// </summary>
        public void DrawAllTextures()
        {
            TextureManager textureManager = activeWindow.TextureManager;
            Texture2D texture = textureManager.DebugTexture;
            if (!textureManager.Debug || texture == null)
            {
                return;
            }

            if (activeWindow.Title != texture.Name)
            {
                activeWindow.Title = texture.Name;
            }

            if (debugFramebuffer == 0)
            {
                GL.GenFramebuffers(1, out debugFramebuffer);
            }

            GL.BindFramebuffer(FramebufferTarget.ReadFramebuffer, debugFramebuffer);
            GL.FramebufferTexture(FramebufferTarget.ReadFramebuffer, FramebufferAttachment.ColorAttachment0, texture.TextureIndex, 0);
            GL.ReadBuffer(ReadBufferMode.ColorAttachment0);

            if (GL.CheckFramebufferStatus(FramebufferTarget.ReadFramebuffer) == FramebufferErrorCode.FramebufferComplete)
            {
                GL.BindFramebuffer(FramebufferTarget.DrawFramebuffer, 0);
                // A multisampled texture is resolved, which only works at its own size.
                if (texture.Multisampling > 0)
                {
                    GL.BlitFramebuffer(0, 0, texture.Width, texture.Height, 0, 0, texture.Width, texture.Height, ClearBufferMask.ColorBufferBit, BlitFramebufferFilter.Nearest);
                }
                else
                {
                    GL.BlitFramebuffer(0, 0, texture.Width, texture.Height, 0, 0, activeWindow.Width, activeWindow.Height, ClearBufferMask.ColorBufferBit, BlitFramebufferFilter.Linear);
                }
            }

            GL.BindFramebuffer(FramebufferTarget.Framebuffer, 0);
        }

        /// <summary>
        /// The first object with this name, or null.
        /// </summary>
        public DrawableObject GetObjectByName(string name)
        {
            return objects.Find(drawableObject => drawableObject.Name == name);
        }

        /// <summary>
        /// Unloads the effects, objects and cameras, then what the windows' managers still hold.
        /// </summary>
        public void Unload()
        {
            foreach (Effect effect in offScreenEffects)
            {
                effect.Unload();
            }

            foreach (Effect effect in onScreenEffects)
            {
                effect.Unload();
            }

            foreach (DrawableObject drawableObject in objects)
            {
                drawableObject.Unload();
            }

            foreach (Camera camera in cameras)
            {
                camera.Unload();
            }

            foreach (Window window in windows)
            {
                window.FramebufferManager.Unload();
                window.TextureManager.Unload();
            }

            if (debugFramebuffer != 0)
            {
                GL.DeleteFramebuffers(1, ref debugFramebuffer);
                debugFramebuffer = 0;
            }
        }

        /// <summary>
        /// Recomputes every camera's matrices, so a third-person camera follows its reference
        /// object.
        /// </summary>
        public void UpdateAllCameras(FrameEventArgs e)
        {
            foreach (Camera camera in cameras)
            {
                camera.Refresh();
            }
        }

        public void UpdateAllObjects(FrameEventArgs e)
        {
            foreach (DrawableObject drawableObject in objects)
            {
                drawableObject.Update(e);
            }
        }

        #endregion
    }
}
