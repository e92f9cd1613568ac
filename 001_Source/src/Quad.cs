using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    /// <summary>
    /// Class for creating and rendering quads
    /// </summary>
    public class Quad
    {
        Vector3 vPosition;      // The position of the quad
        Vector3 vScale;         // How much to stretch the quad
        Vector3 vRotation;      // The rotation angle of the quad
        Texture2D tTexture;     // The texture of the quad
        VertexBuffer vbVertices;
        IndexBuffer ibIndices;
        VertexPositionNormalTexture[] vertices;
        int[] indices;

        #region constructor
        /// <summary>
        /// The default constructor
        /// </summary>
        public Quad()
        {
            vPosition = Vector3.Zero;       // Set up the quad at 0,0,0
            vRotation = Vector3.Zero;       // Apply no rotation
            vScale = Vector3.One;           // Scale by 1
            vertices = new VertexPositionNormalTexture[4];
            indices = new int[6];
        }
        #endregion

        #region quad equation methods
        /// <summary>
        /// Sets the texture of the quad
        /// </summary>
        /// <param name="texture">The texture of the quad.</param>
        public void setTexture(Texture2D texture)
        {
            tTexture = texture;
        }

        /// <summary>
        /// Returns the texture of the quad
        /// </summary>
        /// <returns>The texture of the quad.</returns>
        public Texture2D getTexture()
        {
            return tTexture;
        }

        /// <summary>
        /// Sets the position of the quad
        /// </summary>
        /// <param name="pos">The new position of the quad.</param>
        public void setPosition(Vector3 pos)
        {
            vPosition = pos;
        }

        /// <summary>
        /// Sets the scale of the quad
        /// </summary>
        /// <param name="scale">The new scale.</param>
        public void setScale(Vector3 scale)
        {
            vScale = scale;
        }
        
        /// <summary>
        /// Set the rotation of the quad
        /// </summary>
        /// <param name="rot">The new rotation.</param>
        public void setRotation(Vector3 rot)
        {
            vRotation = rot;
        }
        #endregion

        #region calculation methods
        /// <summary>
        /// Gets the world of the quad
        /// </summary>
        /// <returns>The world of the quad.</returns>
        public Matrix getWorld()
        {
            // XNA multiplies row vectors, so the quad is scaled first, then rotated about its own
            // origin, then moved. vRotation holds degrees: Y is yaw, X is pitch and Z is roll.
            return Matrix.CreateScale(vScale) * Matrix.CreateFromYawPitchRoll(MathHelper.ToRadians(vRotation.Y), MathHelper.ToRadians(vRotation.X), MathHelper.ToRadians(vRotation.Z)) * Matrix.CreateTranslation(vPosition);
        }
        #endregion

        #region initialisation methods
        /// <summary>
        /// Initialises the quad.
        /// </summary>
        /// <param name="width">The width in units of the quad</param>
        /// <param name="height">The height in units of the quad</param>
        /// <param name="texture">The texture of the quad</param>
        public void initialise(int width, int height, Texture2D texture)
        {
            // The quad lies flat in the XZ plane at y = 0 with its normal along +Y. It spans from
            // the origin to (width, 0, height), so vPosition places a corner, not the centre. For
            // example, width 4 and height 2 give corners (0,0,0) and (4,0,2).
            vertices[0].Position = new Vector3(0, 0, 0);
            vertices[0].Normal = new Vector3(0, 1, 0);
            vertices[0].TextureCoordinate = new Vector2(0, 0);
            vertices[1].Position = new Vector3(width, 0, 0);
            vertices[1].Normal = new Vector3(0, 1, 0);
            vertices[1].TextureCoordinate = new Vector2(1, 0);
            vertices[2].Position = new Vector3(width, 0, height);
            vertices[2].Normal = new Vector3(0, 1, 0);
            vertices[2].TextureCoordinate = new Vector2(1, 1);
            vertices[3].Position = new Vector3(0, 0, height);
            vertices[3].Normal = new Vector3(0, 1, 0);
            vertices[3].TextureCoordinate = new Vector2(0, 1);
            // Two triangles, 0-1-2 and 0-2-3, share the diagonal from vertex 0 to vertex 2 and
            // cover the four corners with six indices.
            indices[0] = 0;
            indices[1] = 1;
            indices[2] = 2;
            indices[3] = 0;
            indices[4] = 2;
            indices[5] = 3;
            // render uploads these arrays, so this must run first. Until then, every vertex is at
            // the origin.
            setTexture(texture);
        }
        #endregion

        #region rendering methods
        /// <summary>
        /// Renders the quad.
        /// </summary>
        /// <param name="device">The current graphics device.</param>
        /// <param name="cam">The current camera.</param>
        /// <param name="effect">The current BasicEffect.</param>
        public void render(GraphicsDevice device, BaseCamera cam, BasicEffect effect)
        {
            effect.Projection = cam.getProjection();
            effect.View = cam.getView();
            effect.World = getWorld();
            // The effect is passed in by the caller and keeps its state, so texturing is turned
            // off here; otherwise the last texture set on it would still be drawn.
            if (tTexture != null)
            {
                effect.Texture = tTexture;
                effect.TextureEnabled = true;
            }
            else
            {
                effect.TextureEnabled = false;
            }
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                // Each pass and each call builds a new buffer pair. The previous pair is disposed
                // first, so a quad holds at most one pair at a time.
                if (vbVertices != null) vbVertices.Dispose();
                if (ibIndices != null) ibIndices.Dispose();
                vbVertices = new VertexBuffer(device, VertexPositionNormalTexture.VertexDeclaration, 4, BufferUsage.WriteOnly);
                vbVertices.SetData(vertices);
                // ThirtyTwoBits matches the int[] index array. A sixteen-bit buffer would need
                // short indices.
                ibIndices = new IndexBuffer(device, IndexElementSize.ThirtyTwoBits, 6, BufferUsage.WriteOnly);
                ibIndices.SetData(indices);
                device.SetVertexBuffer(vbVertices);
                device.Indices = ibIndices;
                pass.Apply();
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 6, 0, 2);
            }
        }
        /// <summary>
        /// Renders the quad.
        /// </summary>
        /// <param name="device">The current graphics device.</param>
        public void render(GraphicsDevice device)
        {
            // This overload applies no effect pass, so the caller must already have applied one
            // before the draw.
            if (vbVertices != null) vbVertices.Dispose();
            if (ibIndices != null) ibIndices.Dispose();
            vbVertices = new VertexBuffer(device, VertexPositionNormalTexture.VertexDeclaration, 4, BufferUsage.WriteOnly);
            vbVertices.SetData(vertices);
            ibIndices = new IndexBuffer(device, IndexElementSize.ThirtyTwoBits, 6, BufferUsage.WriteOnly);
            ibIndices.SetData(indices);
            device.SetVertexBuffer(vbVertices);
            device.Indices = ibIndices;
            device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, 6, 0, 2);
        }
        #endregion
    }
}
