/*
 * Creates device resources and records each one so Dispose can release them all together. Resource
 * wrappers (textures, geometry, effects, render targets, fonts and sprites) go into Resources. Raw
 * SlimDX objects (compiled vertex shaders and render-target depth surfaces) go into
 * slimDXResources. The back buffer is registered first, so UnloadAllResources, ReloadAllResources
 * and Dispose include it. Meshes and offscreen surfaces are returned without being recorded, so
 * the caller disposes them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using SlimDX.Direct3D9;
using SlimEngine.Resources;
using SlimEngine.Renderables;
using System.IO;

namespace SlimEngine {
    /// <summary>
    /// Handles graphics resources.
    /// </summary>
    public class ResourcePool : IDisposable {

        private Renderer renderer;
        /// <summary>
        /// Read through the renderer on every access, with no separate copy held.
        /// </summary>
        private MyDevice device => renderer.Device;
        /// <summary>
        /// The device capabilities give the largest texture width and height.
        /// </summary>
        public Size MaxTextureSize => new Size(device.Capabilities.MaxTextureWidth, device.Capabilities.MaxTextureHeight);

        // contains references to all allocated slimdx resources (textures, buffers, surfaces,..)
        private List<ComObject> slimDXResources = new List<ComObject>();

        private List<Resource> Resources = new List<Resource>();

        public ResourcePool(Renderer renderer) {
            this.renderer = renderer;
            // Registered so the unload, reload and dispose passes cover the back buffer.
            Resources.Add(renderer.Device.BackBuffer);
        }

        public Geometry<VertexType> CreateGeometry<VertexType>(
            int numVertices, Usage usage, PrimitiveType primitiveType)
            where VertexType : struct, IVertexType {

            // Static buffers go to the managed pool. Dynamic usage switches to the default pool,
            // since Direct3D 9 does not accept dynamic buffers in the managed pool.
            Pool pool = Pool.Managed;
            if ((usage & Usage.Dynamic) == Usage.Dynamic) {
                pool = Pool.Default;
            }
            Geometry<VertexType> geo = new Geometry<VertexType>(device, numVertices, primitiveType, usage, pool);
            // Running out of video memory returns null, and the geometry is not registered.
            if (geo.AllocationResult == ResultCode.OutOfVideoMemory) {
                return null;
            }

            Resources.Add(geo);
            return geo;
        }

        public void RegisterResource(Resource res) {
            Resources.Add(res);
        }

        public VertexShader CompileVertexShader(string code, string entryPoint,
            string profile, out string compilationErrors) {

            compilationErrors = "";
            // Any exception, from compiling or from creating the shader, returns null. Only a
            // shader that was actually created is tracked for disposal.
            try {
                ShaderBytecode bytecode = CompileShader(code, entryPoint, profile, out compilationErrors);
                if (bytecode == null) return null;
                var vs = new VertexShader(device, bytecode);
                if (vs != null) {
                    slimDXResources.Add(vs);
                }
                return vs;
            }
            catch (Exception) {
                return null;
            }

        }

        private ShaderBytecode CompileShader(string code, string entryPoint, string profile, out string compilationErrors) {
            // Compiles with no macros, no include handler and no flags.
            return ShaderBytecode.Compile(code, null, null, entryPoint, profile, ShaderFlags.None, out compilationErrors);
        }

        private ShaderBytecode CompileShaderFromFile(string fileName, string entryPoint,
                string profile, out string compilationErrors) {
            string code = File.ReadAllText(fileName);
            return CompileShader(code, entryPoint, profile, out compilationErrors);
        }

        /// <summary>
        /// Loads a texture from file.
        /// </summary>
        public DXTexture LoadTexture(string file) {
            return LoadTexture(file, false);
        }

        public DXTexture LoadTexture(string filename, bool mipMapping) {
            // Format.Unknown lets the loader take the format from the file.
            return LoadTexture(filename, mipMapping, Format.Unknown);
        }

        public DXTexture LoadTexture(string filename, bool mipMapping, Format format) {
            // A missing path throws FileNotFoundException before the device is touched.
            FileCheck(filename);

            var t = new FileTexture(device, filename, mipMapping, format);
            Resources.Add(t);
            return t;
        }

        public DXTexture LoadTexture(byte[] data, bool mipMapping, Format format) {
            // Width and height 0 take the image's own size. A mip count of 0 builds the full chain
            // and 1 keeps a single level. Point filtering applies to the image and triangle
            // filtering to the mips, and a colour key of 0 turns keying off.
            var tex = Texture.FromMemory(device, data, 0, 0,
                mipMapping ? 0 : 1, Usage.None, format,
                Pool.Managed, Filter.Point, Filter.Triangle, 0);
            DXTexture result = new DXTexture(device, "Texture from memory", tex);
            Resources.Add(result);
            return result;
        }

        public DXTexture CreateEmptyTexture(int width, int height, Usage usage, Format format, Pool pool) {
            var texture = new EmptyTexture(device, "Empty Texture", width, height, usage, format, pool);
            Resources.Add(texture);
            return texture;
        }

        private void AddResource(ComObject resource) {
            slimDXResources.Add(resource);
        }

        private void FileCheck(string filename) {
            if (!File.Exists(filename)) {
                throw new FileNotFoundException(filename);
            }
        }

        public void Dispose() {
            // Wrappers are disposed first, then raw objects that are not already disposed.
            foreach (Resource res in Resources) {
                if (res != null) res.Dispose();
            }
            foreach (ComObject obj in slimDXResources) {
                if (obj != null && !obj.Disposed) {
                    obj.Dispose();
                }
            }
        }

        /// <summary>
        /// Creates a rendertarget.
        /// </summary>
        public RenderTarget CreateRenderTarget(int width, int height,
                bool depth, MultisampleType multisampling, int msQuality) {
            // The target uses the back-buffer format. An optional D24S8 depth surface is created
            // at the same size and multisample settings, with discard enabled.
            Format renderTargetFormat = device.BackBufferFormat;
            Surface newDepthBuffer = null;
            if (depth) {
                newDepthBuffer = Surface.CreateDepthStencil(device, width, height, Format.D24S8,
                multisampling, msQuality, true);
            }

            var rt = new RenderTarget(device, width, height, Usage.RenderTarget,
                renderTargetFormat, Pool.Default, newDepthBuffer);
            if (newDepthBuffer != null) {
                // The depth surface goes into the raw list so Dispose releases it alongside the
                // target.
                slimDXResources.Add(newDepthBuffer); // dispose manually (could be in resources list as well)
            }

            Resources.Add(rt);
            return rt;
        }

        /// <summary>
        /// Creates a post processor.
        /// </summary>
        public PostProcessor CreatePostProcessor(GeometryFactory factory) {
            return new PostProcessor(this, renderer, factory);
        }

        public EffectShader CompileEffectFromMemory(string code, string name,
                IList<Macro> preprocessorDirectives) {
            Macro[] directives = null;
            if (preprocessorDirectives != null) {
                directives = SlimUtility.ToArray(preprocessorDirectives);
            }
            var s = new EffectFromMemoryShader(device, code, name, directives);
            Resources.Add(s);
            return s;
        }

        public void ReloadAllResources() {
            // Each registered resource, the back buffer included, is loaded again against the
            // current device.
            foreach (Resource res in Resources) {
                res.Load(device);
            }
        }

        internal void UnloadAllResources() {
            foreach (Resource res in Resources) {
                res.Dispose();
            }
        }

        internal Surface CreateOffscreenPlainSurface(Size currentWindowSize, Format format) {
            return Surface.CreateOffscreenPlain(device, currentWindowSize.Width,
                currentWindowSize.Height, format, Pool.Default);
        }

        public T Create<T>() where T : Resource, new() {
            // The resource is loaded right away, before it is registered.
            var resource = new T();
            resource.Load(device);
            Resources.Add(resource);
            return resource;
        }

        public FontResource CreateFont(string face, int height) {
            var font = new FontResource(device, face, height);
            font.Load(device);
            Resources.Add(font);
            return font;
        }

        public RenderableText CreateText(string sysFont, int height) {
            // Each call creates a new sprite and a new font, and both are registered.
            var sprite = Create<SpriteResource>(); 
            return new RenderableText(sprite, CreateFont(sysFont, height));
        }

        internal Geometry<T> CreateGeometry<T>(T[] vertices, Usage usage,
                PrimitiveType primitiveType) where T : struct, IVertexType {
            // The vertex count is the array's length.
            var geo = CreateGeometry<T>(vertices.Length, usage, primitiveType);
            geo.SetData(vertices);
            return geo;
        }

        public MeshResource CreateMesh(int numFaces, int numVertices, MeshFlags flags,
            VertexFormat vertexFormat) {
            var mesh = new Mesh(device, numFaces, numVertices, flags, vertexFormat);
            // The mesh is wrapped but not added to Resources, so Dispose does not release it.
            return new MeshResource(mesh);
        }
    }
}
