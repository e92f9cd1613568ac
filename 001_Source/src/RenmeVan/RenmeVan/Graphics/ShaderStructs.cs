using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    public struct VertexPositionNormalColored
    {
        public Vector3 Position;
        public Color Color;
        public Vector3 Normal;

        public static int SizeInBytes = sizeof(float) * 7;
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0,0,VertexElementFormat.Vector3,VertexElementMethod.Default,VertexElementUsage.Position,0),
            new VertexElement(0,sizeof(float)*3,VertexElementFormat.Color,VertexElementMethod.Default,VertexElementUsage.Color,0),
            new VertexElement(0,sizeof(float)*4,VertexElementFormat.Vector3,VertexElementMethod.Default,VertexElementUsage.Normal,0),
        };
    }

    public struct VertexMultitextured
    {
        public Vector3 Position;
        public Vector3 Normal;
        public Vector4 TextureCoordinate;
        public Vector4 TexWeights;

        public static int SizeInBytes = (3 + 3 + 4 + 4) * sizeof(float);
        public static VertexElement[] VertexElements = new VertexElement[]
        {
            new VertexElement(0,0,VertexElementFormat.Vector3, VertexElementMethod.Default, VertexElementUsage.Position,0),
            new VertexElement(0,sizeof(float)*3,VertexElementFormat.Vector3, VertexElementMethod.Default,VertexElementUsage.Normal,0),
            new VertexElement(0,sizeof(float)*6,VertexElementFormat.Vector4, VertexElementMethod.Default,VertexElementUsage.TextureCoordinate,0),
            new VertexElement(0,sizeof(float)*10,VertexElementFormat.Vector4,VertexElementMethod.Default,VertexElementUsage.TextureCoordinate,1),
        };

    }
}
