using System.Collections.Generic;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Nostalgia.Effects.ScreenSpaceEffects;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Resources;
using Nostalgia.Enumerations;

namespace Nostalgia.Effects.SurfaceEffects
{
    /// <summary>
    /// Draws translucent objects by depth peeling: each layer keeps the nearest surface behind the
    /// layer before, and the layers are then blended back to front into the effect's framebuffer.
    /// </summary>
    public class TranslucentSurfaceEffect : Effect
    {
        #region Fields
        bool shadowMappingMode;
        /// <summary>
        /// The framebuffer whose depth texture hides translucent surfaces behind opaque ones.
        /// </summary>
        Framebuffer depthFramebuffer;
        /// <summary>
        /// The number of peeled layers.
        /// </summary>
        int layers;
        /// <summary>
        /// The depth distance a surface must lie behind the previous layer to be peeled into the
        /// next one.
        /// </summary>
        float epsilon;
        List<DrawObjectNode> objects = new List<DrawObjectNode>();

        Framebuffer peelFramebuffer;
        Texture2D[] layerTextures;
        Texture2D[] peelDepthTextures;
        PassThroughEffect[] compositionEffects;

        public List<DrawObjectNode> Objects
        {
            get { return objects; }
        }
        #endregion

        #region Constructor
        public TranslucentSurfaceEffect(ObjectCollection objectCollection, bool fullscreenEffect,
            FramebufferBehavior framebufferBehavior, Framebuffer framebuffer,
            bool shadowMappingMode, Framebuffer depthFramebuffer, int layers, float epsilon)
            : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer)
        {
            this.shadowMappingMode = shadowMappingMode;
            this.depthFramebuffer = depthFramebuffer;
            this.layers = layers;
            this.epsilon = epsilon;
        }
        #endregion

        #region Public Methods
        public override void Draw(long frameCounter = 0, long elapsedTime = 0)
        {
            if (shadowMappingMode)
            {
                GL.Enable(EnableCap.PolygonOffsetFill);
                GL.PolygonOffset(1.1f, 4.0f);
            }

            Texture2D opaqueDepth = depthFramebuffer.DepthTexture;

            // Layer i writes its own colour texture and one of the two depth textures; the other
            // one holds the depth of layer i - 1, which the shaders peel against.
            for (int layer = 0; layer < layers; layer++)
            {
                Texture2D previousDepth = peelDepthTextures[(layer + 1) % 2];

                peelFramebuffer.Bind();
                peelFramebuffer.AttachTexture(layerTextures[layer], FramebufferAttachment.ColorAttachment0);
                peelFramebuffer.AttachTexture(peelDepthTextures[layer % 2], FramebufferAttachment.DepthAttachment);
                peelFramebuffer.Clear(FramebufferBehavior.ClearColor | FramebufferBehavior.ClearDepth);

                previousDepth.Bind(TextureUnit.Texture6);
                opaqueDepth.Bind(TextureUnit.Texture7);

                foreach (DrawObjectNode node in objects)
                {
                    Shader shader = node.OverrideShader;
                    if (shader == null)
                    {
                        shader = (node.OverrideMaterial ?? node.SurfaceObject.Mesh.Material).Shader;
                    }

                    // The first layer has nothing to peel against, so the shaders skip that test
                    // for layer 0.
                    shader.Bind();
                    shader.Set(ShaderType.FragmentShader, "layer", layer, true);
                    shader.Set(ShaderType.FragmentShader, "epsilon", epsilon, true);
                    shader.SetTexture(ShaderType.FragmentShader, "peelDepthMap", previousDepth.TextureIndex, true);
                    shader.SetTexture(ShaderType.FragmentShader, "opaqueDepthMap", opaqueDepth.TextureIndex, true);
                    shader.Unbind();

                    node.SurfaceObject.Draw(frameCounter, elapsedTime, node.OverrideShader, node.OverrideMaterial);
                }

                opaqueDepth.Unbind();
                previousDepth.Unbind();
            }
            peelFramebuffer.Unbind();

            if (shadowMappingMode)
            {
                GL.Disable(EnableCap.PolygonOffsetFill);
            }

            // The farthest layer is blended first, so nearer layers end on top.
            for (int layer = layers - 1; layer >= 0; layer--)
            {
                compositionEffects[layer].Draw(frameCounter, elapsedTime);
            }
        }

        /// <summary>
        /// The framebuffer is not loaded here: it is the one of another effect or loaded by the
        /// caller.
        /// </summary>
        public override void Load()
        {
            Texture2D target = Framebuffer.ColorTexture;

            peelFramebuffer = window.FramebufferManager.GetFramebuffer("TranslucentPeelFramebuffer", target.Multisampling, false, FramebufferType.CustomAttachments, target.Width, target.Height);
            peelFramebuffer.Load();

            layerTextures = new Texture2D[layers];
            compositionEffects = new PassThroughEffect[layers];
            for (int layer = 0; layer < layers; layer++)
            {
                layerTextures[layer] = window.TextureManager.GetTexture2D(null, "Translucent layer " + layer, target.Width, target.Height, target.Multisampling == 0, false, false, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, true, target.Multisampling);

                // The layers are drawn premultiplied by their alpha.
                compositionEffects[layer] = new PassThroughEffect(objectCollection, true, FramebufferBehavior.ColorOnly, framebuffer, 0, target.Width, 0, target.Height, false, BlendMode.Premultiplied) { Texture = layerTextures[layer] };
                compositionEffects[layer].Load();
            }

            peelDepthTextures = new Texture2D[2];
            for (int i = 0; i < 2; i++)
            {
                peelDepthTextures[i] = window.TextureManager.GetTexture2D(null, "Translucent peel depth " + i, target.Width, target.Height, false, false, false, PixelInternalFormat.DepthComponent32f, PixelFormat.DepthComponent, PixelType.Float, false, true, target.Multisampling);
            }
        }
        public override void Resize(int width, int height)
        {
            foreach (Texture2D texture in layerTextures)
            {
                texture.Resize(width, height);
            }
            foreach (Texture2D texture in peelDepthTextures)
            {
                texture.Resize(width, height);
            }
        }
        public override void Unload()
        {
            window.FramebufferManager.Remove(peelFramebuffer);
            foreach (PassThroughEffect effect in compositionEffects)
            {
                effect.Unload();
            }
            foreach (Texture2D texture in layerTextures)
            {
                window.TextureManager.Remove(texture);
            }
            foreach (Texture2D texture in peelDepthTextures)
            {
                window.TextureManager.Remove(texture);
            }
        }
        public override void Update(FrameEventArgs e)
        {
        }
        #endregion
    }
}
