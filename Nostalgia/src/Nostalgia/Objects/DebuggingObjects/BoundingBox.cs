using System.Collections.Generic;
using OpenTK;
using Nostalgia.Drawing;

namespace Nostalgia.Objects.DebuggingObjects
{
    /// <summary>
    /// Axis-aligned box around a vertex list, drawn as its twelve edges. The empty box has no
    /// edges and draws nothing.
    /// </summary>
    public class BoundingBox
    {
        private Vector4 color = new Vector4(1, 1, 0, 1);
        private List<Line> edges = new List<Line>();

        public BoundingBox()
        {
        }

        public BoundingBox(ref Vector4[] vertices)
        {
            if (vertices.Length == 0)
            {
                return;
            }

            Vector3 min = vertices[0].Xyz;
            Vector3 max = vertices[0].Xyz;
            foreach (Vector4 vertex in vertices)
            {
                min = Vector3.ComponentMin(min, vertex.Xyz);
                max = Vector3.ComponentMax(max, vertex.Xyz);
            }

            // Corner i takes max on X for bit 0, on Y for bit 1 and on Z for bit 2; an edge joins
            // two corners that differ in one bit.
            Vector4[] corners = new Vector4[8];
            for (int i = 0; i < 8; i++)
            {
                corners[i] = new Vector4((i & 1) == 0 ? min.X : max.X, (i & 2) == 0 ? min.Y : max.Y, (i & 4) == 0 ? min.Z : max.Z, 1);
            }
            for (int i = 0; i < 8; i++)
            {
                for (int bit = 1; bit < 8; bit <<= 1)
                {
                    if ((i & bit) == 0)
                    {
                        edges.Add(new Line(corners[i], corners[i | bit]) { Color = color });
                    }
                }
            }
        }

        public void Draw(ref Matrix4 modelViewProjectionMatrix)
        {
            foreach (Line edge in edges)
            {
                edge.Draw(ref modelViewProjectionMatrix);
            }
        }
    }
}
