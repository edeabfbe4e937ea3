/*
 * Defines the option sets for blending, cameras, drawing, framebuffers, lights, materials and
 * shaders. Types marked Flags hold single-bit members plus named combinations, so values are meant
 * to be OR'ed and masked. Many members are aliases that share a value with another, and a value
 * cannot tell which alias was used.
 */
using System;

namespace Nostalgia.Enumerations
{
    public enum BlendMode
    {
        Default,
        Premultiplied,
        Additive,
        /// <summary>
        /// Blend equals Default (0), so ToString shows only one of the two names.
        /// </summary>
        Blend = Default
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

    [Flags()]
    public enum DrawingMode
    {
        None = 0,
        Filled = 1,
        Wireframe = 2,
        BoundingBox = 4,
        Origin = 8,
        Normals = 16,
        NoCulling = 32,
        /// <summary>
        /// Solid equals Filled (1). Disabled and Hidden equal None (0), so a bitwise test against
        /// them always yields zero and HasFlag always returns true.
        /// </summary>
        Solid = Filled,
        Disabled = None,
        Hidden = None,
        /// <summary>
        /// The bit sequence continues past NoCulling (32), even though the aliases sit in between.
        /// </summary>
        CullCounterClockwise = 64,
        PreRender = 128,
        PostRender = 256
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
        ClearStencil = 32,
        None = NoChange,
        /// <summary>
        /// Binds the own framebuffer and clears nothing, so colour is drawn over what is there.
        /// </summary>
        ColorOnly = BindOwn,
        ColorTint = ClearColor,
        DepthOnly = BindOwn | ClearDepth,
        /// <summary>
        /// Binding and all three clears: 2 | 4 | 8 | 32 = 46.
        /// </summary>
        DepthAndStencilAndColor = BindOwn | ClearColor | ClearDepth | ClearStencil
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
        /// 10 is Depth (2) plus bit 8, a bit no other member of this type uses.
        /// </summary>
        ShadowMap = 10,
        ColorOnly = Color,
        DepthOnly = Depth,
        /// <summary>
        /// Evaluates to 7, the same value as Color | Depth | Stencil.
        /// </summary>
        MultipleRenderTargets = Color | DepthAndStencil,
        /// <summary>
        /// Load creates no textures; they are attached afterwards.
        /// </summary>
        CustomAttachments = 16
    }

    [Flags()]
    public enum LightType
    {
        Infinite = 0,
        Attenuated = 1,
        Point = 2,
        Spotlight = 4,
        UseShadows = 8,
        SpotLight = Spotlight,
        /// <summary>
        /// Infinite is 0, so this combination equals UseShadows (8) alone.
        /// </summary>
        DirectionalLightWithShadows = Infinite | UseShadows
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
        /// <summary>
        /// Skybox lighting and all four lights; the Fresnel variants add a bit of their own.
        /// </summary>
        Diffuse = Skybox | Light0 | Light1 | Light2 | Light3,
        /// <summary>
        /// Diffuse is 31, so DiffuseFresnel is 63 and DiffuseNoFresnel is 95.
        /// </summary>
        DiffuseFresnel = Diffuse | 32,
        DiffuseNoFresnel = Diffuse | 64,
        /// <summary>
        /// The lights without skybox lighting; the shader picks one by its lightIndex.
        /// </summary>
        PolygonalLight = Light0 | Light1 | Light2 | Light3,
    }

    public enum MaterialType
    {
        SolidColor,
        Colors,
        Texture2D,
        Texture3D,
        TextureCube,
        Normal = Texture2D,
        CubeMap = TextureCube,
        LightSource = SolidColor
    }

    [Flags()]
    public enum ShaderSpecularMode
    {
        Constant = 0,
        SpecularMap = 1,
        None = Constant,
    }

    /// <summary>
    /// Not a Flags type, so ParallaxMapping (3) is a value of its own rather than NormalMapping |
    /// Displacement.
    /// </summary>
    public enum ShaderSurfaceMode
    {
        None = 0,
        NormalMapping = 1,
        Displacement = 2,
        ParallaxMapping = 3,
        UntexturedColored = None,
        NormalMapped = NormalMapping,
        DisplacementMapped = Displacement,
        ParallaxBump = ParallaxMapping,
    }

    public enum Texture2DType
    {
        Normal,
        Multisample
    }

    /// <summary>
    /// No access modifier, so the type is internal to this assembly.
    /// </summary>
    enum AnimationType
    {
        Static,
        Bone,
    }
}
