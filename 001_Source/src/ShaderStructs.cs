/*
 * Defines two custom vertex layouts, each with its byte size and an element list that tells the
 * graphics device where each field sits.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public struct VertexPositionNormalColored
    {
        public Vector3 Position;
        public Color Color;
        public Vector3 Normal;

        /// <summary>
        /// Color packs into four bytes, the size of one float, so the vertex is 7 floats or 28
        /// bytes. The colour sits at offset 12 and the normal at 16.
        /// </summary>
        public static int SizeInBytes = sizeof(float) * 7;
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0,VertexElementFormat.Vector3,VertexElementUsage.Position,0),
            new VertexElement(sizeof(float)*3,VertexElementFormat.Color,VertexElementUsage.Color,0),
            new VertexElement(sizeof(float)*4,VertexElementFormat.Vector3,VertexElementUsage.Normal,0),
        };
    }

    public struct VertexMultitextured
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector4 TextureCoordinate;
        public Vector4 TexWeights;

        /// <summary>
        /// The vertex is 14 floats, or 56 bytes. TexWeights is exposed as a second texture
        /// coordinate, with usage index 1, at offset 40.
        /// </summary>
        public static int SizeInBytes = (3 + 3 + 4 + 4) * sizeof(float);
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0,VertexElementFormat.Vector3, VertexElementUsage.Position,0),
            new VertexElement(sizeof(float)*3,VertexElementFormat.Vector3,VertexElementUsage.Normal,0),
            new VertexElement(sizeof(float)*6,VertexElementFormat.Vector4,VertexElementUsage.TextureCoordinate,0),
            new VertexElement(sizeof(float)*10,VertexElementFormat.Vector4,VertexElementUsage.TextureCoordinate,1),
        };

    }
}
