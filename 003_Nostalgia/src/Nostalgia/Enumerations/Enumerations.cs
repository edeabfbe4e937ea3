using System;

namespace Nostalgia.Enumerations
{
    public enum BlendMode
    {
        Default,
        Premultiplied,
        Additive
    }

    public enum CameraProjectionType
    {
        Perspective,
        Orthographic
    }

    public enum CameraType
    {
        Spectator,
        ThirdPerson,
        Projector
    }

    /// <summary>
    /// Flags may be combined, for example Filled | Wireframe is 3; None is 0 and draws nothing.
    /// </summary>
    [Flags()]
    public enum DrawingMode
    {
        None = 0,
        Filled = 1,
        Wireframe = 2,
        BoundingBox = 4,
        Origin = 8,
        Normals = 16,
        NoCulling = 32
    }

    [Flags()]
    public enum FramebufferBehavior
    {
        NoChange = 0,
        Unbind = 1,
        BindOwn = 2,
        ClearColor = 4,
        ClearDepth = 8,
        ClearDepthFast = 16,
        ClearStencil = 32
    }

    [Flags()]
    public enum FramebufferType
    {
        None = 0,
        Color = 1,
        Depth = 2,
        ColorAndDepth = Color | Depth,
        Stencil = 4,
        DepthAndStencil = Depth | Stencil,
        /// <summary>
        /// ShadowMap is 10, which is Depth (2) plus bit 8, a bit no other member uses.
        /// </summary>
        ShadowMap = 10,
    }

    [Flags()]
    public enum LightType
    {
        /// <summary>
        /// Infinite is 0, so it is present in every value and cannot be tested with HasFlag.
        /// </summary>
        Infinite = 0,
        Attenuated = 1,
        Point = 2,
        Spotlight = 4,
        UseShadows = 8
    }

    [Flags()]
    public enum LightingMode
    {
        None = 0,
        Skybox = 1,
        Light0 = 2,
        Light1 = 4,
        Light2 = 8,
        Light3 = 16,
    }

    public enum MaterialType
    {
        SolidColor,
        Colors,
        Texture2D,
        Texture3D,
        TextureCube
    }

    [Flags()]
    public enum ShaderSpecularMode
    {
        /// <summary>
        /// Constant is 0, so it is the mode whenever the SpecularMap bit is clear.
        /// </summary>
        Constant = 0,
        SpecularMap = 1,
    }

    public enum ShaderSurfaceMode
    {
        None = 0,
        NormalMapping = 1,
        Displacement = 2,
        ParallaxMapping = 3,
    }

    public enum Texture2DType
    {
        Normal,
        Multisample
    }

    enum AnimationType
    {
        Static,
        Bone,
    }
}
