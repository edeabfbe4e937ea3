/*
 * Builds vertex arrays for cylinders, rectangles, full-screen quads and a half skybox, and uploads
 * them through Pool.CreateGeometry into geometry objects; it also builds billboards that wrap a
 * rectangle with a material and a bounding box. Every rectangle-based builder goes through
 * CreateRectangleVertices, which lays out four vertices as a triangle strip; callers then adjust
 * texture coordinates, colours or positions before SetData. The constructor compiles one coloring
 * effect and fetches its Color parameter, and every billboard made here shares both. StripToList
 * and TransformVertices are static helpers: one writes a new array, the other changes vertex
 * positions in place.
 */
using System;
using System.Collections.Generic;

using SlimDX;
using SDX = SlimDX;
using System.Drawing;
using SlimDX.Direct3D9;
using Color4 = SlimDX.Color4;


namespace SlimEngine
{
    public class GeometryFactory
    {
        public ResourcePool Pool;
        private EffectShader coloringPS; //just used for the billboardVersion that uses colored billboards
        private ShaderParameter<Color4> colorParameter; //just used for the billboardVersion that uses colored billboards


        public GeometryFactory(ResourcePool pool, MyDevice device)
        {
            this.Pool = pool;
            //create the colored version of a vertex type (Vertex with texture)
            this.coloringPS = pool.CompileEffectFromMemory(ColoringPixelShader.Code, "Coloring PS", null);
            // GetParameter throws when the effect has no parameter named Color, so the constructor
            // fails rather than leave colorParameter unset.
            this.colorParameter = coloringPS.GetParameter<Color4>("Color");

        }

        #region primitives

        public Geometry<PositionTextured> CreateOpenCylinder(float height, float radius, int nrEdges, Matrix transformation, bool normalizedTexcoords)
        {
            // Fewer than three edges cannot enclose an area. CreateCylinderVertices does not
            // repeat this check when it is called directly.
            if (nrEdges < 3) throw new ArgumentException("cannot create a cylinder with nredges < 3");

            PositionTextured[] vertices = this.CreateCylinderVertices(height, radius, nrEdges, transformation, normalizedTexcoords);

            return Pool.CreateGeometry<PositionTextured>(vertices, Usage.None, PrimitiveType.TriangleStrip);
        }
        public PositionTextured[] CreateCylinderVertices(float height, float radius, int nrEdges, Matrix transformation, bool normalizedTexcoords)
        {
            // There are nrEdges + 1 columns because the last column repeats the first position
            // with u at its end value, which gives the seam its own vertices; for example, nrEdges
            // 4 gives 10 vertices.
            PositionTextured[] vertices = new PositionTextured[(nrEdges + 1) * 2];

            for (int i = 0; i <= nrEdges; i++)
            {
                // Step i covers i / nrEdges of a full turn. With nrEdges 4, i = 1 gives an angle
                // of π/2, so x = radius and z = 0.
                float angle = i * (1f / (nrEdges)) * (float)Math.PI * 2f;
                float x = (float)Math.Sin(angle) * radius;
                float z = (float)Math.Cos(angle) * radius;

                // When normalized, u = angle / 2π runs from 0 to 1 around the cylinder (0.25 at i
                // = 1 of 4); otherwise u = angle / 2, which runs from 0 to π.
                float u = angle / (2f * (normalizedTexcoords ? (float)Math.PI : 1f));
                // Even indices form the bottom ring at y = 0 and odd indices the top ring at y =
                // height, so the array reads as a triangle strip that goes around the wall.
                vertices[i * 2].Position = new Vector3(x, 0, z);
                vertices[i * 2].Tu = u;
                vertices[i * 2].Tv = 0;
                vertices[i * 2 + 1].Position = new Vector3(x, height, z);
                vertices[i * 2 + 1].Tu = u;
                // The top v is 1 when normalized; otherwise it is the height itself, so v grows by
                // one per unit of height.
                vertices[i * 2 + 1].Tv = normalizedTexcoords ? 1 : height;
            }
            // The cylinder is built standing on y = 0 around the y axis and only then moved by the
            // matrix; an identity matrix leaves the vertices untouched.
            TransformVertices(vertices, transformation);
            return vertices;
        }
        
        public Geometry<VertexType> CreateQuad<VertexType>(float size)
            where VertexType : struct, IVertexType, IPositionVertex, ITexturedVertex
        {
            // A square with width and height both equal to size, centered on the origin, with
            // texture coordinates from 0 to 1.
            return CreateRectangle<VertexType>(size, size, 0);
        }
        /// <summary>
        /// specifying 0 as tilingFactor will set the uv - coordinates to be between 0 and 1
        /// </summary>
        /// <param name="tileTexture">the number of times that the texture should cover the entire surface</param>
        /// <returns></returns>
        public Geometry<VertexType> CreateRectangle<VertexType>(float width, float height, float tileTexture)
            where VertexType : struct, IVertexType, IPositionVertex, ITexturedVertex
        {
            return CreateRectangle<VertexType>(width, height, tileTexture, true, true);
        }

        public Geometry<VertexType> CreateRectangle<VertexType>(float width, float height, float tilingFactor, bool centerXAtzero, bool centerYAtZero)
            where VertexType : struct, IVertexType, IPositionVertex, ITexturedVertex
        {
            // The geometry holds exactly four vertices, which matches the array that
            // CreateRectangleVertices returns.
            Geometry<VertexType> result = Pool.CreateGeometry<VertexType>(4, Usage.WriteOnly, PrimitiveType.TriangleStrip);
            result.SetData(CreateRectangleVertices<VertexType>(width, height, tilingFactor, centerXAtzero, centerYAtZero));
            return result;

        }

        public Geometry<PositionDiffuseTextured> CreateColoredRectangle(float width, float height, System.Drawing.Color color)
        {
            // A tiling of 0 gives texture coordinates from 0 to 1. Each vertex then gets the same
            // diffuse colour, converted from System.Drawing.Color to Color4.
            PositionDiffuseTextured[] vertices = CreateRectangleVertices<PositionDiffuseTextured>(width, height, 0, true, true);
            for (int i = 0; i < vertices.Length; i++)
            {
                vertices[i].Diffuse = (Color4)color;
            }
            Geometry<PositionDiffuseTextured> result = Pool.CreateGeometry<PositionDiffuseTextured>(4, Usage.WriteOnly, PrimitiveType.TriangleStrip);
            result.SetData(vertices);
            return result;

        }


        /// <summary>
        /// specifying 0 as tilingFactor will set the uv - coordinates to be between 0 and 1
        /// </summary>
        /// <typeparam name="VertexType"></typeparam>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="tilingFactor">the amount of times that the texture should be repeated on the entire surface</param>
        /// <param name="centerXATZero">x-coordinates can go from -width/2 to width/2 if true, 0 to width if false</param>
        /// <param name="centerYAtZero">y-coordinates can go from -height/2 to height/2 if true, 0 to height if false</param>
        /// <returns></returns>
        public VertexType[] CreateRectangleVertices<VertexType>(float width, float height, float tilingFactor, bool centerXATZero, bool centerYAtZero)
            where VertexType : struct, IVertexType, IPositionVertex, ITexturedVertex
        {
            // A tilingFactor of 0 or below falls back to 1, so texture coordinates span 0 to 1; a
            // factor of 3 makes them span 0 to 3 on both axes.
            float tilingFactorU, tilingFactorV;
            if (tilingFactor > 0)
            {
                tilingFactorU = tilingFactor;
                tilingFactorV = tilingFactor;
            }
            else tilingFactorU = tilingFactorV = 1;
            // A new struct array starts zeroed, so the values not set below (u of vertices 0 and
            // 1, v of vertices 1 and 3, and every z) stay 0.
            VertexType[] vertices = new VertexType[4];

            float xRight;
            float xLeft = 0; //if centerXAtZero, it will be width/2 * -1, otherwise 0
            float yUp; //if centerYAtZero, it will be height/2;
            float yDown = 0; //will be -height/2 if centerYAtZero
            // When centered, a width of 4 gives x from -2 to 2; when not centered, x runs from 0
            // to 4. The same rule applies to y with height.
            if (centerXATZero)
            {
                xRight = width / 2;
                xLeft = xRight * -1;
            }
            else xRight = width;

            if (centerYAtZero)
            {
                yUp = height / 2;
                yDown = -yUp;
            }
            else yUp = height;

            // The order is bottom-left, top-left, bottom-right, top-right, which as a triangle
            // strip gives the triangles 0-1-2 and 1-2-3 covering the rectangle. The top edge has v
            // = 0 and the bottom edge v = tilingFactorV, so the image is upright with its top at
            // yUp.
            vertices[0].Position = new Vector3(xLeft, yDown, 0);
            vertices[0].Tv = tilingFactorV;

            vertices[1].Position = new Vector3(xLeft, yUp, 0);

            vertices[2].Position = new Vector3(xRight, yDown, 0);
            vertices[2].Tv = tilingFactorV;
            vertices[2].Tu = tilingFactorU;

            vertices[3].Position = new Vector3(xRight, yUp, 0);
            vertices[3].Tu = tilingFactorU;

            return vertices;
        }


        public Geometry<VertexType> CreateRectangle<VertexType>(float width, Size textureSize, out float height)
              where VertexType : struct, IVertexType, IPositionVertex, ITexturedVertex
        {
            // Height follows the texture's aspect ratio: a width of 2 with a 256x128 texture gives
            // a height of 1. The rectangle is then built with tiling 1, so the texture appears
            // exactly once.
            height = width * ((float)textureSize.Height / textureSize.Width);

            return CreateRectangle<VertexType>(width, height, 1);

        }

        /// <summary>
        /// Sets the diffuse color of a VertexColored array
        /// </summary>
        /// <param name="vertices"></param>
        /// <param name="diffuseColor"></param>
        public static void SetDiffuseColor<VertexType>(IList<VertexType> vertices, Color4 diffuseColor)
            where VertexType : IDiffuseVertex
        {
            // Each vertex is copied to a local, changed and written back, because when VertexType
            // is a struct, a change made straight through the indexer would only affect a copy.
            for (int i = 0; i < vertices.Count; i++)
            {
                VertexType vert = vertices[i];
                vert.Diffuse = diffuseColor;
                vertices[i] = vert;
            } 

        }


        #endregion

        #region ScreenQuads

        public ScreenQuad CreateScreenQuad(Size rtSize) { return CreateScreenQuad(1f, 1f, rtSize); }
        public ScreenQuad CreateScreenQuad(float widthNormalized, float heightNormalized, Size renderTargetSize)
        {
            // A centered 2x2 rectangle spans -1 to 1 in x and y, the full clip-space range, so at
            // scale 1 the quad covers the whole target.
            PositionTextured[] vertices = CreateRectangleVertices<PositionTextured>(2, 2, 0, true, true);
            for (int i = 0; i < vertices.Length; i++)
            {
                // v is flipped (1 becomes 0 and 0 becomes 1) and y is negated below, so the two
                // flips cancel and the texture still appears upright.
                vertices[i].Tv = Math.Abs(1f - vertices[i].Tv);
                // One pixel covers 2 / width units of clip space, so 1 / width is half a pixel;
                // for an 800-pixel-wide target, x shifts by 0.00125. Under Direct3D 9 this offset
                // lines texel centers up with pixel centers. z is fixed at 1.
                vertices[i].Position = new Vector3(
                    widthNormalized * vertices[i].Position.X - 1f / renderTargetSize.Width, //shrink and move half a pixel to the left
                    heightNormalized * -vertices[i].Position.Y + 1f / renderTargetSize.Height, //shrink and move half a pixel down
                    1);
            }
            Geometry<PositionTextured> result = Pool.CreateGeometry<PositionTextured>(vertices.Length, Usage.WriteOnly, PrimitiveType.TriangleStrip);
            result.SetData(vertices);

            // renderTargetSize is stored on the quad, and PostProcessor uses it as its cache key.
            return new ScreenQuad(result, renderTargetSize);
        }
        #endregion

        #region Billboards

        /// <summary>
        /// creates a new billboard with the specified 3D-width, shared texture and a perfect 
        /// 3D - representation of the texture height.
        /// </summary>
        /// <param name="texture"></param>
        /// <param name="geo"></param>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="alpha"></param>
        /// <param name="initialColor"></param>
        /// <returns></returns>
        public Billboard CreateBillboard(DXTexture texture, IRenderable geo, float width, float height, AlphaBlendState alpha, Color initialColor)
        {
            // The box is centered on the origin with the given width and height and a depth of
            // only 0.02, which matches the centered rectangle that CreateRectangle builds.
            BoundingBox bb = new BoundingBox(
            new Vector3(-width / 2, -height / 2, -.01f), new Vector3(width * .5f, height * .5f, .01f));

            // Every billboard gets the same coloringPS and colorParameter that the constructor
            // created.
            return new Billboard(
                geo, //now a quadstrip
                new ComplexMaterial(texture, alpha),
                initialColor,
                coloringPS, colorParameter, bb);
        }


        public Billboard CreateBillboard(string textureFilename, float width, AlphaBlendState alpha, Color initialColor)
        {
            float height;

            DXTexture tex = Pool.LoadTexture(textureFilename, true);

            // The rectangle's height is derived from the texture's aspect ratio, and that same
            // height sizes the bounding box.
            IRenderable geo = CreateRectangle<PositionTextured>(width, tex.Size, out height);

            return CreateBillboard(tex, geo, width, height, alpha, initialColor);
        }

        public Billboard CreateBillboard(DXTexture texture, float width, AlphaBlendState alpha)
        {
            float height;
            IRenderable geo = CreateRectangle<PositionTextured>(width, texture.Size, out height);
            // Works like the filename overload, but takes a texture that is already loaded and
            // uses white as the initial colour.
            return CreateBillboard(texture, geo, width, height, alpha, Color.White);
        }

        #endregion

        #region Geometric Primitives


        public Geometry<PositionTextured> CreateSkyboxHalf(float scaling, float yOffset, float lowerAmount)
        {
            // The 30 vertices form 10 triangles as a list: two per side for four sides (24
            // vertices) and two for the top (6 vertices). There is no bottom face.
            int numVerticesNeeded = 30;
            // Each face's u range sits on sixths of the texture width (for example 2/3 to 5/6).
            // This value pulls each range 0.001 inward, so sampling at a face edge stays within
            // that face's strip.
            float skyFixCorrection = 0.001f;
            Geometry<PositionTextured> skybox = Pool.CreateGeometry<PositionTextured>(numVerticesNeeded, Usage.None, PrimitiveType.TriangleList);
            PositionTextured[] verts = new PositionTextured[numVerticesNeeded];

            // Side walls run from y = -lowerAmount up to 0.5, with v running from 0.5 +
            // lowerAmount down to 0, so y and v change one for one. For example, a lowerAmount of
            // 0.1 gives a wall from -0.1 to 0.5 with v from 0.6 to 0.
            verts[0] = new PositionTextured(-0.5f, 0 - lowerAmount, 0.5f, 2f / 3f + skyFixCorrection, 0.5f + lowerAmount);
            verts[1] = new PositionTextured(-0.5f, 0.5f, 0.5f, 2f / 3f + skyFixCorrection, 0f);
            verts[2] = new PositionTextured(0.5f, 0 - lowerAmount, 0.5f, 5f / 6f - skyFixCorrection, 0.5f + lowerAmount);
            verts[3] = new PositionTextured(0.5f, 0 - lowerAmount, 0.5f, 5f / 6f - skyFixCorrection, 0.5f + lowerAmount);
            verts[4] = new PositionTextured(-0.5f, 0.5f, 0.5f, 2f / 3f + skyFixCorrection, 0f);
            verts[5] = new PositionTextured(0.5f, 0.5f, 0.5f, 5f / 6f - skyFixCorrection, 0f);
            verts[6] = new PositionTextured(-0.5f, 0 - lowerAmount, 0.5f, 1f / 3f - skyFixCorrection, 0.5f + lowerAmount);
            verts[7] = new PositionTextured(-0.5f, 0.5f, 0.5f, 1f / 3f - skyFixCorrection, 0f);
            verts[8] = new PositionTextured(-0.5f, 0 - lowerAmount, -0.5f, 1f / 6f + skyFixCorrection, 0.5f + lowerAmount);
            verts[9] = new PositionTextured(-0.5f, 0 - lowerAmount, -0.5f, 1f / 6f + skyFixCorrection, 0.5f + lowerAmount);
            verts[10] = new PositionTextured(-0.5f, 0.5f, 0.5f, 1f / 3f - skyFixCorrection, 0f);
            verts[11] = new PositionTextured(-0.5f, 0.5f, -0.5f, 1f / 6f + skyFixCorrection, 0f);
            verts[12] = new PositionTextured(0.5f, 0 - lowerAmount, 0.5f, 0f + skyFixCorrection, 0.5f + lowerAmount);
            verts[13] = new PositionTextured(0.5f, 0.5f, 0.5f, 0f + skyFixCorrection, 0f);
            verts[14] = new PositionTextured(0.5f, 0 - lowerAmount, -0.5f, 1f / 6f - skyFixCorrection, 0.5f + lowerAmount);
            verts[15] = new PositionTextured(0.5f, 0 - lowerAmount, -0.5f, 1f / 6f - skyFixCorrection, 0.5f + lowerAmount);
            verts[16] = new PositionTextured(0.5f, 0.5f, 0.5f, 0f + skyFixCorrection, 0f);
            verts[17] = new PositionTextured(0.5f, 0.5f, -0.5f, 1f / 6f - skyFixCorrection, 0f);
            verts[18] = new PositionTextured(-0.5f, 0 - lowerAmount, -0.5f, 1f - skyFixCorrection, 0.5f + lowerAmount);
            verts[19] = new PositionTextured(-0.5f, 0.5f, -0.5f, 1f - skyFixCorrection, 0f);
            verts[20] = new PositionTextured(0.5f, 0 - lowerAmount, -0.5f, 5f / 6f + skyFixCorrection, 0.5f + lowerAmount);
            verts[21] = new PositionTextured(0.5f, 0 - lowerAmount, -0.5f, 5f / 6f + skyFixCorrection, 0.5f + lowerAmount);
            verts[22] = new PositionTextured(-0.5f, 0.5f, -0.5f, 1f - skyFixCorrection, 0f);
            verts[23] = new PositionTextured(0.5f, 0.5f, -0.5f, 5f / 6f + skyFixCorrection, 0f);
            // The top face at y = 0.5 uses u from 1/3 to 1/2 and the whole v range, inset at both
            // ends.
            verts[24] = new PositionTextured(-0.5f, 0.5f, -0.5f, 1f / 3f + skyFixCorrection, 0f + skyFixCorrection);
            verts[25] = new PositionTextured(-0.5f, 0.5f, 0.5f, 1f / 3f + skyFixCorrection, 1.0f - skyFixCorrection);
            verts[26] = new PositionTextured(0.5f, 0.5f, -0.5f, 1f / 2f - skyFixCorrection, 0f + skyFixCorrection);
            verts[27] = new PositionTextured(0.5f, 0.5f, -0.5f, 1f / 2f - skyFixCorrection, 0f + skyFixCorrection);
            verts[28] = new PositionTextured(-0.5f, 0.5f, 0.5f, 1 / 3f + skyFixCorrection, 1.0f - skyFixCorrection);
            verts[29] = new PositionTextured(0.5f, 0.5f, 0.5f, 1 / 2f - skyFixCorrection, 1.0f - skyFixCorrection);


            // The translation comes first in the product, so with SlimDX row vectors yOffset is
            // applied before the scaling matrix and is scaled together with the box.
            TransformVertices(verts, Matrix.Translation(0, yOffset, 0) * MyMath.ScalingMatrix(scaling));
            skybox.SetData(verts);
            return skybox;
        }

        #endregion



        #region static Geometry Functions

        //expects a TriangleStrip of size vertices, and puts the result as a triangle list, stored in result
        public static void StripToList<T>(T[] vertices, out T[] result) where T : struct
        {
            // A strip of n vertices gives n - 2 triangles: 4 vertices give 2 triangles and 6 list
            // entries, and 2 vertices give an empty result. Fewer than 2 vertices make the array
            // size negative, which throws.
            int resultSize = vertices.Length - 2;
            result = new T[resultSize * 3];

            //for triangles 0_i-3, take vertices (i+i+1+i+2)/3 in the result;
            //every odd triangle swaps its last two, so all keep the strip's winding
            for (int i = 0; i < result.Length; i += 3)
            {
                // With a 4-vertex strip, triangle 0 takes vertices 0, 1, 2, and triangle 1 (odd =
                // 1) takes vertices 1, 3, 2.
                int odd = (i / 3) % 2;
                result[i] = vertices[i / 3];
                result[i + 1] = vertices[i / 3 + 1 + odd];
                result[i + 2] = vertices[i / 3 + 2 - odd];
            }
        }

        public static void TransformVertices(PositionTextured[] rect, Matrix matrix)
        {
            // An identity matrix returns at once and leaves the array as it is.
            if (matrix.Equals(SDX.Matrix.Identity)) return;

            for (int i = 0; i < rect.Length; i++)
            {
                // The array is changed in place. TransformCoordinate divides by w, so projective
                // matrices also give correct positions.
                rect[i].Position = Vector3.TransformCoordinate(rect[i].Position, matrix);
            }
        }
        #endregion
    }
}
