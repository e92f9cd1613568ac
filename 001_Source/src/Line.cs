/*
 * Stores a polyline as coloured vertices and draws it as a line strip on the graphics device.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public class Line
    {
        /// <summary>
        /// Vertices start with the default colour, with all channels zero, until setColour is
        /// called.
        /// </summary>
        private VertexPositionColor[] points;

        public Line(Vector3 startpos, Vector3 endpos)
        {
            points = new VertexPositionColor[2];
            points[0].Position = startpos;
            points[1].Position = endpos;
        }

        public Line(Vector3[] pointlist)
        {
            points = new VertexPositionColor[pointlist.Length];
            for (int a = 0; a < points.Length; a++)
            {
                points[a].Position = pointlist[a];
            }


        }

        public void setColour(Color colour)
        {
            for (int a = 0; a < points.Length; a++)
            {
                points[a].Color = colour;
            }
        }

        public void render(GraphicsDevice device,BaseCamera cam)
        {
            // A line strip of N points is N - 1 segments, which is where the primitive count comes
            // from.
            device.DrawUserPrimitives<VertexPositionColor>(PrimitiveType.LineStrip, points, 0, points.Length - 1);
        }
    }
}
