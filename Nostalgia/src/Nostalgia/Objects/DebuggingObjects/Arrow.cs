/*
 * Builds a debug arrow as nine colored line segments: a shaft from the start point to the end
 * point and a four-sided pyramid head whose base corners sit 15% of the shaft back from the tip.
 * The constructor computes all geometry once and creates the lines. Setting Color pushes the new
 * color into every existing line, and Draw renders them all with one shared matrix.
 */
using System.Collections.Generic;
using OpenTK.Graphics;
using OpenTK;
using OpenTK.Graphics.OpenGL;
using Nostalgia.Resources;
using Nostalgia.Drawing;

namespace Nostalgia.Objects.DebuggingObjects
{
    public class Arrow
    {
        private Vector4 endPoint;
        private Vector4 startPoint;

        /// <summary>
        /// The setters only store the point; the lines built in the constructor keep the endpoints
        /// they were given.
        /// </summary>
        public Vector4 EndPoint
        {
            get { return endPoint; }
            set { endPoint = value; }
        }
        public Vector4 StartPoint
        {
            get { return startPoint; }
            set { startPoint = value; }
        }
        /// <summary>
        /// Base corners of the head, each with w set to 1.
        /// </summary>
        private Vector4[] corners;

        private Vector4 color = new Vector4(0, 0, 1, 1);
        public Vector4 Color
        {
            get { return color; }
            set
            {
                color = value;
                foreach (Line line in lines)
                {
                    line.Color = value;
                }
            }
        }

        /// <summary>
        /// Filled once by the constructor; the Color setter and Draw both walk it.
        /// </summary>
        private List<Line> lines = new List<Line>();

        public Arrow(Vector4 startPoint, Vector3 direction, float scale)
        {
            StartPoint = startPoint;
            // new Vector4(direction) has w 0, so only x, y and z move and EndPoint keeps the start
            // point's w; the shaft length is the direction's length times scale. Example: start
            // (0,0,0,1), direction (1,0,0) and scale 10 give (10,0,0,1).
            EndPoint = startPoint + new Vector4(direction) * scale;

            corners = new Vector4[4];
            // Each corner is EndPoint minus 0.15 of the shaft vector, plus or minus 0.04 of the
            // shaft's other two components in a cyclic pattern. For the shaft (10,0,0) the corners
            // are (8.5,-0.4,-0.4), (8.5,-0.4,0.4), (8.5,0.4,-0.4) and (8.5,0.4,0.4), a square of
            // side 0.8 around the shaft.
            corners[0] = new Vector4(EndPoint.X - 0.15f * (EndPoint.X - StartPoint.X) - 0.04f * (EndPoint.Y - StartPoint.Y) - 0.04f * (EndPoint.Z - StartPoint.Z), EndPoint.Y - 0.15f * (EndPoint.Y - StartPoint.Y) - 0.04f * (EndPoint.Z - StartPoint.Z) - 0.04f * (EndPoint.X - StartPoint.X), EndPoint.Z - 0.15f * (EndPoint.Z - StartPoint.Z) - 0.04f * (EndPoint.X - StartPoint.X) - 0.04f * (EndPoint.Y - StartPoint.Y), 1);
            corners[1] = new Vector4(EndPoint.X - 0.15f * (EndPoint.X - StartPoint.X) + 0.04f * (EndPoint.Y - StartPoint.Y) - 0.04f * (EndPoint.Z - StartPoint.Z), EndPoint.Y - 0.15f * (EndPoint.Y - StartPoint.Y) + 0.04f * (EndPoint.Z - StartPoint.Z) - 0.04f * (EndPoint.X - StartPoint.X), EndPoint.Z - 0.15f * (EndPoint.Z - StartPoint.Z) + 0.04f * (EndPoint.X - StartPoint.X) - 0.04f * (EndPoint.Y - StartPoint.Y), 1);
            corners[2] = new Vector4(EndPoint.X - 0.15f * (EndPoint.X - StartPoint.X) - 0.04f * (EndPoint.Y - StartPoint.Y) + 0.04f * (EndPoint.Z - StartPoint.Z), EndPoint.Y - 0.15f * (EndPoint.Y - StartPoint.Y) - 0.04f * (EndPoint.Z - StartPoint.Z) + 0.04f * (EndPoint.X - StartPoint.X), EndPoint.Z - 0.15f * (EndPoint.Z - StartPoint.Z) - 0.04f * (EndPoint.X - StartPoint.X) + 0.04f * (EndPoint.Y - StartPoint.Y), 1);
            corners[3] = new Vector4(EndPoint.X - 0.15f * (EndPoint.X - StartPoint.X) + 0.04f * (EndPoint.Y - StartPoint.Y) + 0.04f * (EndPoint.Z - StartPoint.Z), EndPoint.Y - 0.15f * (EndPoint.Y - StartPoint.Y) + 0.04f * (EndPoint.Z - StartPoint.Z) + 0.04f * (EndPoint.X - StartPoint.X), EndPoint.Z - 0.15f * (EndPoint.Z - StartPoint.Z) + 0.04f * (EndPoint.X - StartPoint.X) + 0.04f * (EndPoint.Y - StartPoint.Y), 1);

            // Each line takes the current color, blue (0,0,1,1) unless changed, since the field
            // initializer has run before this body.
            lines.Add(new Line(StartPoint, EndPoint) { Color = this.Color});
            lines.Add(new Line(EndPoint, corners[0]) { Color = this.Color });
            lines.Add(new Line(EndPoint, corners[1]) { Color = this.Color });
            lines.Add(new Line(EndPoint, corners[2]) { Color = this.Color });
            lines.Add(new Line(EndPoint, corners[3]) { Color = this.Color });
            // These four join corners 0-1, 0-2, 2-3 and 1-3, closing the square base of the head.
            lines.Add(new Line(corners[1], corners[0]) { Color = this.Color });
            lines.Add(new Line(corners[2], corners[0]) { Color = this.Color });
            lines.Add(new Line(corners[3], corners[2]) { Color = this.Color });
            lines.Add(new Line(corners[1], corners[3]) { Color = this.Color });
        }

        /// <summary>
        /// Lines draw in list order, each given the same matrix by reference.
        /// </summary>
        public void Draw(ref Matrix4 modelViewProjectionMatrix)
        {
            foreach (Line line in lines)
            {
                line.Draw(ref modelViewProjectionMatrix);
            }
        }

    }
}
