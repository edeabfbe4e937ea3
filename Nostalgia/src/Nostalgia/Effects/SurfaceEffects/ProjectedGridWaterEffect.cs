using System;
using System.Collections.Generic;
using System.Linq;
using OpenTK.Graphics.OpenGL;
using OpenTK;
using Nostalgia.Resources;
using Nostalgia.Objects.ObjectCollection;
using Nostalgia.Objects.SceneObjects;
using Nostalgia.Enumerations;
using Nostalgia.Objects.DrawableObjects.SurfaceObjects;
using Nostalgia.Tools;
using Nostalgia.Extensions;

namespace Nostalgia.Effects.SurfaceEffects
{
    /// <summary>
    /// Describes an effect that projects a grid onto a plane in order to render a more detailed water surface.
    /// </summary>
    public class ProjectedGridWaterEffect : Effect
    {
        #region Fields

        /// <summary>
        /// The height delta; the total height of the wave is twice this value.
        /// </summary>
        private float amplitudeStrength;

        /// <summary>
        /// The speed, relative to the elapsed time per frame, at which to move the noise textures.
        /// </summary>
        private float animationSpeed;

        /// <summary>
        /// The static distance to the water surface below which everything is clipped.
        /// </summary>
        private float clippingOffset;

        /// <summary>
        /// The falloff to use for generating the noise maps.
        /// </summary>
        private float falloff;

        /// <summary>
        /// The interpolated (factor 4, unused delta) bilinear interpolation points for projecting the grid on the water plane.
        /// </summary>
        private Vector4[] corners;

        /// <summary>
        /// Number of vertices in a row that form the grid.
        /// </summary>
        private readonly int gridSizeX;

        /// <summary>
        /// Number of vertices in a column that form the grid.
        /// </summary>
        private readonly int gridSizeY;

        /// <summary>
        /// The lower clipping level.
        /// </summary>
        private float lowerLevel;

        /// <summary>
        /// The number of octaves to generate in the noise function.
        /// </summary>
        private int octaves = 8;

        /// <summary>
        /// The number of pixels in the normal- and heightmap in horizontal dimension.
        /// </summary>
        private readonly int normalMapSizeX;

        /// <summary>
        /// The number of pixels in the normal- and heightmap in vertical dimension.
        /// </summary>
        private readonly int normalMapSizeY;

        /// <summary>
        /// The number of pixels of the reflection and refraction maps in horizontal dimension.
        /// </summary>
        private readonly int intermediateTextureSizeX;

        /// <summary>
        /// The number of pixels of the reflection and refraction maps in vertical dimension.
        /// </summary>
        private readonly int intermediateTextureSizeY;

        /// <summary>
        /// The shift of reflection and refraction textures based on the wave's height.
        /// </summary>
        private float reflectionRefractionOffset;

        /// <summary>
        /// The user-configurable time multiplicator to adjust the waves' animation speed.
        /// </summary>
        private float timeMultiplicator;

        /// <summary>
        /// The temporary color of the water surface.
        /// </summary>
        private Vector4 waterColor = new Vector4(0.4f, 0.4f, 0.6f, 1.0f);

        /// <summary>
        /// The upper clipping level.
        /// </summary>
        private float upperLevel;

        /// <summary>
        /// The factor by which the normal and heightmap will be scaled.
        /// </summary>
        private readonly float textureScaleFactor;

        /// <summary>
        /// The factor by which the wave scale will be scaled to generate the noise map.
        /// </summary>
        private float waveScale;

        /// <summary>
        /// A framebuffer for generating the normal and heightmap.
        /// </summary>
        private Framebuffer generatorFramebuffer;

        /// <summary>
        /// A temporary framebuffer for drawing the water regeion.
        /// </summary>
        private Framebuffer temporaryFramebuffer;

        /// <summary>
        /// The grid used for generating the heightmap.
        /// </summary>
        private Grid3D grid;

        /// <summary>
        /// A list of objects to be drawn to the reflection map.
        /// </summary>
        private List<DrawObjectNode> reflectionObjects = new List<DrawObjectNode>();

        /// <summary>
        /// A list of objects to be drawn to the refraction map.
        /// </summary>
        private List<DrawObjectNode> refractionObjects = new List<DrawObjectNode>();

        /// <summary>
        /// The noise generator used for generating the waves.
        /// </summary>
        private NoiseGenerator noiseGenerator;

        /// <summary>
        /// A shader to render the heightmap.
        /// </summary>
        private Shader heightMapGenerationShader;

        /// <summary>
        /// A shader to render the normalmap.
        /// </summary>
        private Shader normalMapGenerationShader;

        /// <summary>
        /// A shader to render the watersurface.
        /// </summary>
        private Shader waterSurfaceShader;

        /// <summary>
        /// A texture containing the fesnel lookup values.
        /// </summary>
        private Texture1D waterFresnelMap;

        /// <summary>
        /// A texture used for generating the heightmap.
        /// </summary>
        private Texture2D depthMap;

        /// <summary>
        /// A texture containing the heightmap.
        /// </summary>
        private Texture2D heightMap;

        /// <summary>
        /// A texture containing the normalmap.
        /// </summary>
        private Texture2D normalMap;

        /// <summary>
        /// A texture containing the reflection.
        /// </summary>
        private Texture2D reflectionMap;

        /// <summary>
        /// A texture containing the refraction.
        /// </summary>
        private Texture2D refractionMap;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ProjectedGridWaterEffect"/> class.
        /// </summary>
        /// <param name="objectCollection">The <see cref="ObjectCollection"/> rendered by this effect.</param>
        /// <param name="fullscreenEffect">A flag specifying whether to apply this effect to the whole screen.</param>
        /// <param name="framebufferBehavior">A flag parameter specifying which framebuffer buffers are cleared or which viewport to use.</param>
        /// <param name="framebuffer">The framebuffer used to render the effect.</param>
        /// <param name="gridWidth">The number of cells in a row.</param>
        /// <param name="gridHeight">The number of cells in a column.</param>
        /// <param name="normalMapWidth">The number of pixels in the normal- and heightmap in horizontal dimension.</param>
        /// <param name="normalMapHeight">The number of pixels in the normal- and heightmap in vertical dimension.</param>
        /// <param name="intermediateTextureWidth">The number of pixels of the reflection and refraction maps in horizontal dimension.</param>
        /// <param name="intermediateTextureHeight">The number of pixels of the reflection and refraction maps in vertical dimension.</param>
        /// <param name="textureScaleFactor">The factor by which to scale the generated maps.</param>
        public ProjectedGridWaterEffect(ObjectCollection objectCollection, bool fullscreenEffect, FramebufferBehavior framebufferBehavior, Framebuffer framebuffer, int gridWidth, int gridHeight, int normalMapWidth, int normalMapHeight, int intermediateTextureWidth, int intermediateTextureHeight, float textureScaleFactor)
            : base(objectCollection, fullscreenEffect, framebufferBehavior, framebuffer)
        {
            // Stores vertex counts: a grid of n cells needs n + 1 vertices per row or column.
            this.gridSizeX = gridWidth + 1;
            this.gridSizeY = gridHeight + 1;
            this.normalMapSizeX = normalMapWidth;
            this.normalMapSizeY = normalMapHeight;
            this.intermediateTextureSizeX = intermediateTextureWidth;
            this.intermediateTextureSizeY = intermediateTextureHeight;
            this.textureScaleFactor = textureScaleFactor;

            this.corners = new Vector4[4];
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the height delta; the total height of the wave is twice this value.
        /// </summary>
        public float AmplitudeStrength
        {
            get { return this.amplitudeStrength; }

            set
            {
                this.amplitudeStrength = value;
                // The clipping slab is kept symmetric around Y = 0 and always follows the
                // amplitude, so both levels must be changed only through this setter.
                this.lowerLevel = -value;
                this.upperLevel = value;
            }
        }

        /// <summary>
        /// Gets or sets the speed, relative to the elapsed time per frame, at which to move the noise textures.
        /// </summary>
        public float AnimationSpeed
        {
            get { return this.animationSpeed; }

            set { this.animationSpeed = value; }
        }

        /// <summary>
        /// Gets or sets the static distance to the water surface below which everything is clipped.
        /// </summary>
        public float ClippingOffset
        {
            get { return this.clippingOffset; }

            set { this.clippingOffset = value; }
        }

        /// <summary>
        /// Gets or sets the falloff to use for generating the noise maps.
        /// </summary>
        public float Falloff
        {
            get { return this.falloff; }

            set { this.falloff = value; }
        }

        /// <summary>
        /// Gets the number of vertices in a row that form the grid.
        /// </summary>
        public int GridSizeX
        {
            get { return this.gridSizeX; }
        }

        /// <summary>
        /// Gets the number of vertices in a column that form the grid.
        /// </summary>
        public int GridSizeY
        {
            get { return this.gridSizeY; }
        }

        /// <summary>
        /// Gets the number of pixels in the normal- and heightmap in horizontal dimension.
        /// </summary>
        public int NormalMapSizeX
        {
            get { return this.normalMapSizeX; }
        }

        /// <summary>
        /// Gets the number of pixels in the normal- and heightmap in vertical dimension.
        /// </summary>
        public int NormalMapSizeY
        {
            get { return this.normalMapSizeY; }
        }

        /// <summary>
        /// Gets or sets the shift of reflection and refraction textures based on the wave's height.
        /// </summary>
        public float ReflectionRefractionOffset
        {
            get { return this.reflectionRefractionOffset; }

            set { this.reflectionRefractionOffset = value; }
        }

        /// <summary>
        /// Gets the collection of objects to be drawn in the reflection render pass.
        /// </summary>
        public List<DrawObjectNode> ReflectionObjects
        {
            get { return this.reflectionObjects; }
        }

        /// <summary>
        /// Gets the collection of objects to be drawn in the refraction render pass.
        /// </summary>
        public List<DrawObjectNode> RefractionObjects
        {
            get { return this.refractionObjects; }
        }

        /// <summary>
        /// Gets or sets the user-configurable time multiplicator to adjust the waves' animation speed.
        /// </summary>
        public float TimeMultiplicator
        {
            get { return this.timeMultiplicator; }

            set { this.timeMultiplicator = value; }
        }

        /// <summary>
        /// Gets or sets the temporary color of the water surface.
        /// </summary>
        public Vector4 WaterColor
        {
            get { return this.waterColor; }

            set { this.waterColor = value; }
        }

        /// <summary>
        /// Gets or sets the factor by which the wave scale will be scaled to generate the noise maps.
        /// </summary>
        public float WaveScale
        {
            get { return this.waveScale; }

            set { this.waveScale = value; }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Draws the projected water surface.
        /// </summary>
        /// <param name="frameCounter">The number of currently rendered frames.</param>
        /// <param name="elapsedTime">The time in milliseconds it took to render one frame.</param>
        public override void Draw(long frameCounter = 0, long elapsedTime = 0)
        {
            // The whole pass, including noise animation, runs only while some part of the wave
            // volume is visible.
            if (this.CalculateBoundaryVertices())
            {
                // The order matters: noise must be advanced before the grid samples heights from
                // it, and uploaded before GenerateNormalMap reads the noise textures.
                this.noiseGenerator.CalculateNoise(elapsedTime);
                this.UpdateVertexGrid();
                this.noiseGenerator.UploadNoise();

                this.GenerateNormalMap();

                this.RenderReflection(frameCounter, elapsedTime);
                this.RenderRefraction(frameCounter, elapsedTime);

                // The clear color is set to the water color with alpha 0 and is reset to black
                // after the draw, so later passes do not inherit it.
                GL.ClearColor(this.waterColor.X, this.waterColor.Y, this.waterColor.Z, 0.0f);

                // Projects the far corner of the grid to find its screen-space height, which the
                // shader uses as the horizon line.
                var pos = Vector4.Transform(this.corners[3], this.objectCollection.ActiveCamera.ViewProjectionMatrix);
                pos = pos / pos.W;

                this.waterSurfaceShader.Bind();
                this.objectCollection.ActiveCamera.BindViewProjectionMatrix(ShaderType.VertexShader, this.waterSurfaceShader, "viewProjectionMatrix");
                this.waterSurfaceShader.Set(ShaderType.FragmentShader, "eyePosition", this.objectCollection.ActiveCamera.Origin);
                this.waterSurfaceShader.Set(ShaderType.FragmentShader, "screenSpaceHorizon", pos.Y);
                this.refractionMap.Bind(TextureUnit.Texture0);
                this.reflectionMap.Bind(TextureUnit.Texture1);
                this.normalMap.Bind(TextureUnit.Texture2);
                this.waterFresnelMap.Bind(TextureUnit.Texture3);
                this.waterSurfaceShader.Unbind();

                this.waterSurfaceShader.Bind();
                this.Framebuffer.Bind(this.FramebufferBehavior);
                GL.DrawBuffer(DrawBufferMode.ColorAttachment0);

                // Front culling is used while the surface grid is drawn; the culling and blend
                // state are restored to back culling and blending off afterwards, which other
                // draws rely on.
                GL.CullFace(CullFaceMode.Front);
                GL.Enable(EnableCap.Blend);
                GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

                this.grid.Draw(this.waterSurfaceShader);

                GL.BlendFunc(BlendingFactorSrc.One, BlendingFactorDest.OneMinusSrcAlpha);
                GL.Disable(EnableCap.Blend);
                GL.CullFace(CullFaceMode.Back);

                this.Framebuffer.Unbind();

                this.waterFresnelMap.Unbind();
                this.normalMap.Unbind();
                this.reflectionMap.Unbind();
                this.refractionMap.Unbind();
                this.waterSurfaceShader.Unbind();

                GL.ClearColor(0.0f, 0.0f, 0.0f, 0.0f);
            }
        }

        /// <summary>
        /// Loads required resources.
        /// </summary>
        public override void Load()
        {
            this.waterSurfaceShader = new Shader(this.window.CgContext);
            this.waterSurfaceShader.VertexShaderSource = Properties.ShaderResources.WaterSurfaceShader;
            this.waterSurfaceShader.VertexShaderEntryFunction = "WaterSurfaceVertexShader";
            this.waterSurfaceShader.FragmentShaderSource = Properties.ShaderResources.WaterSurfaceShader;
            this.waterSurfaceShader.FragmentShaderEntryFunction = "WaterSurfaceFragmentShader";
            this.waterSurfaceShader.Load();

            this.grid = new Grid3D(this.gridSizeX, this.gridSizeY, this.textureScaleFactor);
            this.grid.Shader = this.waterSurfaceShader;
            this.grid.Load();

            // Created after the grid because the generator receives it. The noise settings are
            // copied only here, so changing AnimationSpeed, Falloff or TimeMultiplicator after
            // Load does not reach the generator.
            this.noiseGenerator = new NoiseGenerator(this.objectCollection, this.window, this.gridSizeX, this.gridSizeY, this.octaves, this.grid);
            this.noiseGenerator.AnimationSpeed = this.animationSpeed;
            this.noiseGenerator.Falloff = this.Falloff;
            this.noiseGenerator.TimeMultiplicator = this.timeMultiplicator;

            this.waterFresnelMap = this.window.TextureManager.GetTexture1D(@".\Resources\Textures\fresnel.png", "Water fresnel lookup", generateMipmaps: true, internalformat: PixelInternalFormat.Rgba16, format: PixelFormat.Bgra, type: PixelType.UnsignedByte);

            this.reflectionMap = this.window.TextureManager.GetTexture2D(width: this.intermediateTextureSizeX, height: this.intermediateTextureSizeY, setParameters: true, internalformat: PixelInternalFormat.Rgba16, format: PixelFormat.Bgra, name: "Water reflection");
            this.refractionMap = this.window.TextureManager.GetTexture2D(width: this.intermediateTextureSizeX, height: this.intermediateTextureSizeY, setParameters: true, internalformat: PixelInternalFormat.Rgba16, format: PixelFormat.Bgra, name: "Water refraction");
            this.depthMap = this.window.TextureManager.GetTexture2D(width: this.intermediateTextureSizeX, height: this.intermediateTextureSizeY, setParameters: true, internalformat: PixelInternalFormat.DepthComponent32f, format: PixelFormat.DepthComponent, type: PixelType.Float, name: "Water depth");
            this.temporaryFramebuffer = this.window.FramebufferManager.GetFramebuffer("ProjectedGridWaterTempFramebuffer");
            this.temporaryFramebuffer.Load();
            // Reflection and refraction share one depth attachment; each pass clears depth before
            // drawing.
            this.temporaryFramebuffer.Bind(FramebufferBehavior.ClearColor | FramebufferBehavior.ClearDepth);
            this.temporaryFramebuffer.AttachTexture(this.reflectionMap, FramebufferAttachment.ColorAttachment0);
            this.temporaryFramebuffer.AttachTexture(this.refractionMap, FramebufferAttachment.ColorAttachment1);
            this.temporaryFramebuffer.AttachTexture(this.depthMap, FramebufferAttachment.DepthAttachment);
            this.temporaryFramebuffer.Unbind();

            this.heightMap = this.window.TextureManager.GetTexture2D(null, "Water heightmap", this.normalMapSizeX, this.normalMapSizeY, true, false, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, true, 0);
            this.normalMap = this.window.TextureManager.GetTexture2D(null, "Water normalmap", this.normalMapSizeX, this.normalMapSizeY, true, false, true, PixelInternalFormat.Rgba16, PixelFormat.Bgra, PixelType.UnsignedByte, false, true, 0);
            this.generatorFramebuffer = this.window.FramebufferManager.GetFramebuffer("Generator framebuffer");
            this.generatorFramebuffer.Load();
            this.generatorFramebuffer.Bind();
            this.generatorFramebuffer.AttachTexture(this.heightMap, FramebufferAttachment.ColorAttachment0);
            this.generatorFramebuffer.AttachTexture(this.normalMap, FramebufferAttachment.ColorAttachment1);
            this.generatorFramebuffer.Unbind();

            this.heightMapGenerationShader = new Shader(this.window.CgContext);
            this.heightMapGenerationShader.VertexShaderSource = Properties.ShaderResources.GeneratorShaders;
            this.heightMapGenerationShader.VertexShaderEntryFunction = "GenerateHeightMapVertexShader";
            this.heightMapGenerationShader.FragmentShaderSource = Properties.ShaderResources.GeneratorShaders;
            this.heightMapGenerationShader.FragmentShaderEntryFunction = "GenerateHeightMapFragmentShader";
            this.heightMapGenerationShader.Load();
            this.heightMapGenerationShader.Bind();
            // Wave scale, amplitude and the texel offsets are uploaded once, so these properties
            // must be set before Load to take effect in the shaders.
            this.heightMapGenerationShader.Set(ShaderType.VertexShader, "scale", this.waveScale);
            this.heightMapGenerationShader.SetTexture(ShaderType.FragmentShader, "noiseMap0", this.noiseGenerator.NoiseTextures[0].TextureIndex);
            this.heightMapGenerationShader.SetTexture(ShaderType.FragmentShader, "noiseMap1", this.noiseGenerator.NoiseTextures[1].TextureIndex);
            this.heightMapGenerationShader.SetPointer4f(ShaderType.VertexShader, "inPosition");
            this.heightMapGenerationShader.SetPointer2f(ShaderType.VertexShader, "inTexCoord");
            this.heightMapGenerationShader.Unbind();

            this.normalMapGenerationShader = new Shader(this.window.CgContext);
            this.normalMapGenerationShader.VertexShaderSource = Properties.ShaderResources.GeneratorShaders;
            this.normalMapGenerationShader.VertexShaderEntryFunction = "GenerateNormalMapVertexShader";
            this.normalMapGenerationShader.FragmentShaderSource = Properties.ShaderResources.GeneratorShaders;
            this.normalMapGenerationShader.FragmentShaderEntryFunction = "GenerateNormalMapFragmentShader";
            this.normalMapGenerationShader.Load();
            this.normalMapGenerationShader.Bind();
            // Texel sizes of the normal map, used to take neighbouring height samples, for example
            // 1/256 for a 256-pixel map.
            this.normalMapGenerationShader.Set(ShaderType.VertexShader, "inverseHeight", 1.0f / Convert.ToSingle(this.normalMapSizeY));
            this.normalMapGenerationShader.Set(ShaderType.VertexShader, "inverseWidth", 1.0f / Convert.ToSingle(this.normalMapSizeX));
            // The full wave height (twice the amplitude delta) scales the height differences into
            // normals.
            this.normalMapGenerationShader.Set(ShaderType.FragmentShader, "amplitude", 2.0f * this.amplitudeStrength);
            this.normalMapGenerationShader.Set(ShaderType.FragmentShader, "offsetX", new Vector2(1.0f / Convert.ToSingle(this.normalMapSizeX), 0));
            this.normalMapGenerationShader.Set(ShaderType.FragmentShader, "offsetY", new Vector2(0, 1.0f / Convert.ToSingle(this.normalMapSizeY)));
            this.normalMapGenerationShader.SetTexture(ShaderType.FragmentShader, "heightMap", this.heightMap.TextureIndex);
            this.normalMapGenerationShader.SetPointer4f(ShaderType.VertexShader, "inPosition");
            this.normalMapGenerationShader.SetPointer2f(ShaderType.VertexShader, "inTexCoord");
            this.normalMapGenerationShader.Unbind();

            this.waterSurfaceShader.Bind();
            // Also set only at Load; later changes to ReflectionRefractionOffset are not seen by
            // the shader.
            this.waterSurfaceShader.Set(ShaderType.FragmentShader, "reflectionRefractionOffset", this.reflectionRefractionOffset);
            this.waterSurfaceShader.Set(ShaderType.FragmentShader, "textureHeight", Convert.ToSingle(this.intermediateTextureSizeY));
            this.waterSurfaceShader.SetTexture(ShaderType.FragmentShader, "fresnelMap", this.waterFresnelMap.TextureIndex);
            this.waterSurfaceShader.SetTexture(ShaderType.FragmentShader, "normalMap", this.normalMap.TextureIndex);
            this.waterSurfaceShader.SetTexture(ShaderType.FragmentShader, "reflectionMap", this.reflectionMap.TextureIndex);
            this.waterSurfaceShader.SetTexture(ShaderType.FragmentShader, "refractionMap", this.refractionMap.TextureIndex);
            this.waterSurfaceShader.Unbind();
        }

        /// <summary>
        /// Resizes the effect.
        /// </summary>
        /// <param name="width">The physical width of the client area.</param>
        /// <param name="height">The physical height of the client area.</param>
        public override void Resize(int width, int height)
        {
            // Only the output framebuffer follows the window size; the intermediate and generator
            // textures keep their size from construction.
            if (this.framebuffer != null)
            {
                this.framebuffer.Resize(width, height);
            }
        }

        /// <summary>
        /// Unloads all resources.
        /// </summary>
        public override void Unload()
        {
            this.window.FramebufferManager.Remove(this.generatorFramebuffer);
            this.window.FramebufferManager.Remove(this.temporaryFramebuffer);

            this.grid.Unload();
            this.noiseGenerator.Unload();
            this.heightMapGenerationShader.Unload();
            this.normalMapGenerationShader.Unload();
            this.waterSurfaceShader.Unload();

            this.window.TextureManager.Remove(this.waterFresnelMap);
            this.window.TextureManager.Remove(this.depthMap);
            this.window.TextureManager.Remove(this.heightMap);
            this.window.TextureManager.Remove(this.normalMap);
            this.window.TextureManager.Remove(this.reflectionMap);
            this.window.TextureManager.Remove(this.refractionMap);
        }

        /// <summary>
        /// Updates the scene.
        /// </summary>
        /// <param name="e">Not used.</param>
        public override void Update(FrameEventArgs e)
        {
        }

        /// <summary>
        /// Finds the boundary vertices of the screenspace surface.
        /// </summary>
        /// <returns>True if at least one vertex could be found, false otherwise.</returns>
        private bool CalculateBoundaryVertices()
        {
            var camera = this.objectCollection.ActiveCamera;
            // The view-projection is a struct copy, so inverting it leaves the camera's matrix
            // unchanged.
            var inverseViewProjectionMatrix = this.objectCollection.ActiveCamera.ViewProjectionMatrix;
            inverseViewProjectionMatrix.Invert();

            // Calculate cubic points in worldspace.
            var transformedCubicPoints = new Vector3[8];
            // Corners of the clip-space cube; after inverse projection they are the eight corners
            // of the view frustum in world space.
            var cubicPoints = new Vector3[]
            { 
                new Vector3(-1.0f, -1.0f, -1.0f),
                new Vector3(-1.0f, -1.0f, 1.0f),
                new Vector3(-1.0f, 1.0f, -1.0f),
                new Vector3(-1.0f, 1.0f, 1.0f),
                new Vector3(1.0f, -1.0f, -1.0f),
                new Vector3(1.0f, -1.0f, 1.0f),
                new Vector3(1.0f, 1.0f, -1.0f),
                new Vector3(1.0f, 1.0f, 1.0f)
            };

            for (int i = 0; i < 8; i++)
            {
                Vector3.TransformPerspective(ref cubicPoints[i], ref inverseViewProjectionMatrix, out transformedCubicPoints[i]);
            }

            var cubeEdgeStarts = new Vector3[]
            {
                // 3 edges that start at point 0.
                transformedCubicPoints[0], transformedCubicPoints[0], transformedCubicPoints[0],
                // 3 edges that start at point 6.
                transformedCubicPoints[6], transformedCubicPoints[6], transformedCubicPoints[6],
                transformedCubicPoints[2], transformedCubicPoints[1], transformedCubicPoints[7],
                transformedCubicPoints[7], transformedCubicPoints[1], transformedCubicPoints[4]
            };

            var cubeEdgeEnds = new Vector3[]
            {
                transformedCubicPoints[2], transformedCubicPoints[1], transformedCubicPoints[4],
                transformedCubicPoints[2], transformedCubicPoints[7], transformedCubicPoints[4],
                // 3 edges that end at point 3.
                transformedCubicPoints[3], transformedCubicPoints[3], transformedCubicPoints[3],
                // 3 edges that end at point 5.
                transformedCubicPoints[5], transformedCubicPoints[5], transformedCubicPoints[5],
            };

            var intersectionPoint = Vector3.Zero;
            var verticalIntersectionPoints = new List<Vector3>();

            // Collects where the 12 frustum edges cross the upper and lower wave planes. Only X
            // and Z are kept, with Y flattened to 0, so the points describe the visible part of
            // the wave slab on the base plane.
            for (int i = 0; i < 12; i++)
            {
                if (this.LinePlaneIntersection(cubeEdgeStarts[i], cubeEdgeEnds[i], this.upperLevel, out intersectionPoint))
                {
                    verticalIntersectionPoints.Add(new Vector3(intersectionPoint.X, 0, intersectionPoint.Z));
                }

                if (this.LinePlaneIntersection(cubeEdgeStarts[i], cubeEdgeEnds[i], this.lowerLevel, out intersectionPoint))
                {
                    verticalIntersectionPoints.Add(new Vector3(intersectionPoint.X, 0, intersectionPoint.Z));
                }
            }

            // Frustum corners lying strictly inside the slab also bound the visible region.
            for (int i = 0; i < 8; i++)
            {
                if (transformedCubicPoints[i].Y < this.upperLevel && transformedCubicPoints[i].Y > this.lowerLevel)
                {
                    var vec = new Vector3(transformedCubicPoints[i].X, 0, transformedCubicPoints[i].Z);
                    verticalIntersectionPoints.Add(vec);
                }
            }

            // Nothing of the wave slab is in view, so the whole water pass is skipped for this
            // frame.
            if (verticalIntersectionPoints.Count == 0)
            {
                return false;
            }

            Vector4 correctedOrigin = camera.Origin;
            var correctedPitch = camera.Pitch;
            var correctedYaw = camera.Yaw;

            // When the camera is below ten times the amplitude, the projector is lifted to that
            // height and pitched down to 0.3 radians so the projected grid still covers the plane
            // from above. With amplitude 0.5 a camera at Y = 2 is moved to Y = 5. The real camera
            // is left untouched; only the projection used for the corners changes.
            if (camera.Origin.Y < 10 * amplitudeStrength)
            {
                correctedOrigin = new Vector4(camera.Origin.X, 10 * amplitudeStrength, camera.Origin.Z, camera.Origin.W);
                correctedPitch = 0.3f;
            }

            var viewMatrix = Matrix4.Mult(Matrix4.CreateRotationY(correctedYaw), Matrix4.CreateRotationX(correctedPitch));
            var matTrans = Matrix4.CreateTranslation(-correctedOrigin.Xyz);
            Matrix4.Mult(ref matTrans, ref viewMatrix, out viewMatrix);
            var newViewProjectionMatrix = Matrix4.Mult(viewMatrix, camera.ProjectionMatrix);
            
            var verticalScreenspacePoints = new Vector3[verticalIntersectionPoints.Count];
            // Element 0 is read without a check because the count-zero case has already returned
            // false.
            verticalScreenspacePoints[0] = this.TransformVector(verticalIntersectionPoints[0], ref newViewProjectionMatrix);
            var minX = verticalScreenspacePoints[0].X;
            var minY = verticalScreenspacePoints[0].Y;
            var maxX = minX;
            var maxY = minY;

            for (int i = 1; i < verticalIntersectionPoints.Count; i++)
            {
                verticalScreenspacePoints[i] = this.TransformVector(verticalIntersectionPoints[i], ref newViewProjectionMatrix);

                // The else-if is safe here because min and max start at the same point, so one
                // value cannot be both a new minimum and a new maximum.
                if (verticalScreenspacePoints[i].X < minX)
                {
                    minX = verticalScreenspacePoints[i].X;
                }
                else if (verticalScreenspacePoints[i].X > maxX)
                {
                    maxX = verticalScreenspacePoints[i].X;
                }

                if (verticalScreenspacePoints[i].Y < minY)
                {
                    minY = verticalScreenspacePoints[i].Y;
                }
                else if (verticalScreenspacePoints[i].Y > maxY)
                {
                    maxY = verticalScreenspacePoints[i].Y;
                }
            }

            // The inverse is transposed because TransformPerspective multiplies by matrix rows,
            // while OpenTK stores row-vector matrices; transposing makes that routine apply the
            // inverse view-projection.
            var diffMatrix = newViewProjectionMatrix;
            diffMatrix.Invert();
            diffMatrix.Transpose();

            // This matrix scales the screenspace so that the grid equals the screenspace surface more closely.
            var scaleMatrix = new Matrix4(maxX - minX, 0, 0, minX,
                0, maxY - minY, 0, minY,
                0, 0, 1, 0,
                0, 0, 0, 1);

            var helper = diffMatrix * scaleMatrix;

            this.corners[0] = this.TransformToWorld(new Vector2(0, 0), helper);
            this.corners[1] = this.TransformToWorld(new Vector2(1, 0), helper);
            this.corners[2] = this.TransformToWorld(new Vector2(0, 1), helper);
            this.corners[3] = this.TransformToWorld(new Vector2(1, 1), helper);
            return true;
        }

        /// <summary>
        /// Generates the normal map that is used during the actual water surface rendering.
        /// </summary>
        private void GenerateNormalMap()
        {
            this.generatorFramebuffer.Bind();

            this.heightMapGenerationShader.Bind();
            this.noiseGenerator.NoiseTextures[0].Bind(TextureUnit.Texture0);
            this.noiseGenerator.NoiseTextures[1].Bind(TextureUnit.Texture1);
            // The height pass writes attachment 0, which the normal pass then samples as a texture
            // while writing attachment 1. The two must not target the same attachment.
            GL.DrawBuffer(DrawBufferMode.ColorAttachment0);
            this.generatorFramebuffer.Clear(FramebufferBehavior.ClearColor);
            // Depth testing is off for the generator passes because there is no depth attachment
            // to test against. It is turned back on afterwards.
            GL.Disable(EnableCap.DepthTest);

            this.grid.Draw(this.heightMapGenerationShader);

            this.noiseGenerator.NoiseTextures[0].Unbind();
            this.noiseGenerator.NoiseTextures[1].Unbind();
            this.heightMapGenerationShader.Unbind();

            this.normalMapGenerationShader.Bind();
            // Corners are uploaded every frame because CalculateBoundaryVertices recomputes them
            // before this call.
            this.normalMapGenerationShader.Set(ShaderType.VertexShader, "corner0", corners[0]);
            this.normalMapGenerationShader.Set(ShaderType.VertexShader, "corner1", corners[1]);
            this.normalMapGenerationShader.Set(ShaderType.VertexShader, "corner2", corners[2]);
            this.normalMapGenerationShader.Set(ShaderType.VertexShader, "corner3", corners[3]);

            GL.DrawBuffer(DrawBufferMode.ColorAttachment1);
            this.heightMap.Bind(TextureUnit.Texture0);
            this.generatorFramebuffer.Clear(FramebufferBehavior.ClearColor);
            this.grid.Draw(this.normalMapGenerationShader);
            this.normalMapGenerationShader.Unbind();

            GL.Enable(EnableCap.DepthTest);

            this.generatorFramebuffer.Unbind();

            // Clears the buffer bindings left by the grid draws so later raw GL calls do not pick
            // them up.
            GL.BindBuffer(BufferTarget.ElementArrayBuffer, 0);
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);
        }

        /// <summary>
        /// Checks if a line intersects a plane.
        /// </summary>
        /// <param name="startPoint">The line start point.</param>
        /// <param name="endPoint">The line end point.</param>
        /// <param name="planeDistance">The planes distance from Y=0.</param>
        /// <param name="intersectionPoint">The intersection point if it could be found, </param>
        /// <returns>True if the line intersects the plane, false otherwise.</returns>
        private bool LinePlaneIntersection(Vector3 startPoint, Vector3 endPoint, float planeDistance, out Vector3 intersectionPoint)
        {
            var distanceY = planeDistance - startPoint.Y;
            // A start point lying exactly on the plane counts as a hit, even for an edge that runs
            // parallel to the plane.
            if (distanceY == 0)
            {
                intersectionPoint = startPoint;
                return true;
            }

            var diff = endPoint - startPoint;
            // Accepts only crossings within the segment: the plane's offset must have the same
            // sign as the edge's Y change and be no larger in magnitude. This also makes lambda
            // lie in (0, 1] and excludes diff.Y = 0.
            if ((distanceY > 0 && distanceY <= diff.Y) || (distanceY < 0 && distanceY >= diff.Y))
            {
                var lambda = distanceY / diff.Y;
                intersectionPoint = lambda * diff + startPoint;
                return true;
            }

            intersectionPoint = Vector3.Zero;
            return false;
        }

        /// <summary>
        /// Renders the scene reflection.
        /// </summary>
        /// <param name="frameCounter">The number of currently rendered frames.</param>
        /// <param name="elapsedTime">The time in milliseconds it took to render one frame.</param>
        private void RenderReflection(long frameCounter = 0, long elapsedTime = 0)
        {
            this.temporaryFramebuffer.Bind();
            GL.DrawBuffer(DrawBufferMode.ColorAttachment0);
            this.temporaryFramebuffer.Clear(FramebufferBehavior.ClearColor | FramebufferBehavior.ClearDepth);
            // Culling is disabled because the mirror flips triangle winding.
            GL.Disable(EnableCap.CullFace);
            GL.CullFace(CullFaceMode.Front);
            GL.Enable(EnableCap.Blend);
            GL.BlendFunc(BlendingFactorSrc.SrcAlpha, BlendingFactorDest.OneMinusSrcAlpha);

            foreach (var drawObject in this.reflectionObjects)
            {
                drawObject.SurfaceObject.Mesh.Material.Shader.Bind();
                // Turns on clipping at Y = 0 in each object's own shader, which stays set after
                // the pass.
                drawObject.SurfaceObject.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "clipping", 1, true);
                drawObject.SurfaceObject.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "clippingPlane", 0.0f, true);
                drawObject.SurfaceObject.Mesh.Material.Shader.Unbind();

                // Mirrors the object across the water plane for the reflection and applies the
                // same mirror again afterwards to undo it. The two calls must stay paired.
                drawObject.SurfaceObject.Scale(new Vector3(1, -1, 1));
                drawObject.SurfaceObject.Draw(frameCounter, elapsedTime, drawObject.OverrideShader, drawObject.OverrideMaterial);
                drawObject.SurfaceObject.Scale(new Vector3(1, -1, 1));
            }
            GL.Disable(EnableCap.Blend);
            GL.CullFace(CullFaceMode.Back);
            GL.Enable(EnableCap.CullFace);

            this.temporaryFramebuffer.Unbind();
        }

        /// <summary>
        /// Renders the scene refraction.
        /// </summary>
        /// <param name="frameCounter">The number of currently rendered frames.</param>
        /// <param name="elapsedTime">The time in milliseconds it took to render one frame.</param>
        private void RenderRefraction(long frameCounter = 0, long elapsedTime = 0)
        {
            this.temporaryFramebuffer.Bind();
            GL.DrawBuffer(DrawBufferMode.ColorAttachment1);
            // The refraction target is cleared to the water color, so empty areas read as water.
            // The clear color is not restored here; Draw resets it later.
            GL.ClearColor(this.waterColor.X, this.waterColor.Y, this.waterColor.Z, 0.0f);
            this.temporaryFramebuffer.Clear(FramebufferBehavior.ClearColor | FramebufferBehavior.ClearDepth);
            GL.Enable(EnableCap.Blend);

            foreach (var drawObject in this.refractionObjects)
            {
                drawObject.SurfaceObject.Mesh.Material.Shader.Bind();
                drawObject.SurfaceObject.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "clipping", 1, true);
                drawObject.SurfaceObject.Mesh.Material.Shader.Set(ShaderType.FragmentShader, "clippingPlane", this.clippingOffset, true);
                drawObject.SurfaceObject.Mesh.Material.Shader.Unbind();

                // Squashes the object vertically for the refraction look, then scales by 4/3 to
                // restore it, since 0.75 × 4/3 = 1. Both factors must change together.
                drawObject.SurfaceObject.Scale(new Vector3(1, 0.75f, 1));
                drawObject.SurfaceObject.Draw(frameCounter, elapsedTime, drawObject.OverrideShader, drawObject.OverrideMaterial);
                drawObject.SurfaceObject.Scale(new Vector3(1, 4.0f / 3.0f, 1));
            }

            GL.Disable(EnableCap.Blend);
            this.temporaryFramebuffer.Unbind();
        }

        /// <summary>
        /// Transforms the vector under the perspective projection matrix.
        /// </summary>
        /// <param name="vec">A vector to perspectively project.</param>
        /// <param name="mat">The matrix to apply the transformation.</param>
        /// <returns>The transformed vector.</returns>
        private Vector4 TransformPerspective(Vector4 vec, Matrix4 mat)
        {
            Vector4 result = Vector4.Zero;

            // Row-major multiply (matrix times column vector) with vec.W assumed to be 1. The
            // input W is ignored.
            result.X = vec.X * mat.M11 + vec.Y * mat.M12 + vec.Z * mat.M13 + mat.M14;
            result.Y = vec.X * mat.M21 + vec.Y * mat.M22 + vec.Z * mat.M23 + mat.M24;
            result.Z = vec.X * mat.M31 + vec.Y * mat.M32 + vec.Z * mat.M33 + mat.M34;
            result.W = vec.X * mat.M41 + vec.Y * mat.M42 + vec.Z * mat.M43 + mat.M44;

            return result;
        }

        /// <summary>
        /// Transforms a vector to world space.
        /// </summary>
        /// <param name="point">A point in normalized device coordinates.</param>
        /// <param name="projection">The view projection matrix.</param>
        /// <returns>The vector transformed into world space.</returns>
        private Vector4 TransformToWorld(Vector2 point, Matrix4 projection)
        {
            var v1 = new Vector4(point.X, point.Y, -1.0f, 1.0f);
            var v2 = new Vector4(point.X, point.Y, 1.0f, 1.0f);

            v1 = this.TransformPerspective(v1, projection);
            v2 = this.TransformPerspective(v2, projection);

            v2 = v2 - v1;

            // Intersects the ray through the near point (z = -1) and the far point (z = 1) with
            // the plane Y = 0 in homogeneous space. The result keeps its W, so the caller must
            // divide by W afterwards. If the ray is parallel to the plane, v2.Y is zero and the
            // result is infinite or NaN.
            return v1 + v2 * (-v1.Y / v2.Y);
        }

        /// <summary>
        /// Transforms a vector using the given matrix.
        /// </summary>
        /// <param name="vec">A vector to transform.</param>
        /// <param name="mat">A matrix transformation.</param>
        /// <returns>The transformed vector.</returns>
        private Vector3 TransformVector(Vector3 vec, ref Matrix4 mat)
        {
            Vector3 result = Vector3.Zero;

            // Treats mat as a row-vector matrix, as OpenTK builds it, so the column M14..M44 gives
            // w. The result is divided by w, so a point on the camera plane (w = 0) yields
            // infinities.
            float w = vec.X * mat.M14 + vec.Y * mat.M24 + vec.Z * mat.M34 + mat.M44;

            result.X = (vec.X * mat.M11 + vec.Y * mat.M21 + vec.Z * mat.M31 + mat.M41) / w;
            result.Y = (vec.X * mat.M12 + vec.Y * mat.M22 + vec.Z * mat.M32 + mat.M42) / w;
            result.Z = (vec.X * mat.M13 + vec.Y * mat.M23 + vec.Z * mat.M33 + mat.M43) / w;

            return result;
        }

        /// <summary>
        /// Projects the grid onto the water plane and offsets it using the height map.
        /// </summary>
        private void UpdateVertexGrid()
        {
            var heightScaleFactor = 4096.0f * this.waveScale;
            // Step between vertices in the 0..1 parameter range; a grid of 4 cells gives 5
            // vertices and a step of 0.25. A gridWidth or gridHeight of zero makes this divide by
            // zero.
            var gridXStep = 1.0f / Convert.ToSingle(this.gridSizeX - 1);
            var gridZStep = 1.0f / Convert.ToSingle(this.gridSizeY - 1);
            var gridX = 0.0f;
            var gridZ = 0.0f;
            var screenVertex = new Vector4();
            var gridVertices = this.grid.Vertices;
            int currentVertex = 0;

            for (int i = 0; i < this.gridSizeY; i++)
            {
                gridX = 0.0f;

                for (int j = 0; j < this.gridSizeX; j++)
                {
                    // Bilinear blend of the four homogeneous corners. X, Z and W are interpolated
                    // before the divide so the grid is perspective-correct on the plane. Y is not
                    // interpolated because the corners lie on Y = 0.
                    screenVertex.X = (1.0f - gridZ) * ((1.0f - gridX) * this.corners[0].X + gridX * this.corners[1].X) + gridZ * ((1.0f - gridX) * this.corners[2].X + gridX * this.corners[3].X);
                    screenVertex.Z = (1.0f - gridZ) * ((1.0f - gridX) * this.corners[0].Z + gridX * this.corners[1].Z) + gridZ * ((1.0f - gridX) * this.corners[2].Z + gridX * this.corners[3].Z);
                    screenVertex.W = (1.0f - gridZ) * ((1.0f - gridX) * this.corners[0].W + gridX * this.corners[1].W) + gridZ * ((1.0f - gridX) * this.corners[2].W + gridX * this.corners[3].W);

                    // Normalize homogenous coordinate.
                    var tmp = 1.0f / screenVertex.W;
                    screenVertex.X = screenVertex.X * tmp;
                    screenVertex.Z = screenVertex.Z * tmp;

                    gridVertices[currentVertex].X = screenVertex.X;
                    gridVertices[currentVertex].Z = screenVertex.Z;
                    // Samples noise at integer coordinates: the world X and Z are scaled by 4096
                    // times the wave scale and rounded to long, then multiplied by the amplitude.
                    // With wave scale 0.01 a vertex at X = 2.5 reads noise column
                    // Convert.ToInt64(40.96 * 2.5) = 102.
                    gridVertices[currentVertex].Y = this.amplitudeStrength * this.noiseGenerator.GetHeightDual(Convert.ToInt64(heightScaleFactor * screenVertex.X), Convert.ToInt64(heightScaleFactor * screenVertex.Z));
                    ++currentVertex;

                    gridX = gridX + gridXStep;
                }

                gridZ = gridZ + gridZStep;
            }

            // Smooth grid inner fields
            for (int i = 1; i < this.gridSizeY - 1; ++i)
            {
                for (int j = 1; j < this.gridSizeX - 1; ++j)
                {
                    // Writes the averaged height to the centre vertex j, and does so in place, so
                    // later cells in the same row read values already smoothed in this pass. The
                    // loop bounds keep every read index inside the grid: j + 1 reaches at most
                    // gridSizeX - 1 and i + 1 at most gridSizeY - 1.
                    gridVertices[i * this.gridSizeX + j].Y = 0.2f * (gridVertices[i * this.gridSizeX + j].Y + gridVertices[i * this.gridSizeX + j + 1].Y + gridVertices[i * this.gridSizeX + j - 1].Y + gridVertices[(i + 1) * this.gridSizeX + j].Y + gridVertices[(i - 1) * this.gridSizeX + j].Y);
                }
            }

            this.grid.UpdateVertices(gridVertices);
        }

        #endregion
    }
}
