/*
 * Turns a heightmap file into a textured, lit triangle grid and answers height and ray queries
 * against it. Each of the two load methods fills heightData, tracks the lowest and highest sample,
 * and stores the device and grid spacing. Each then calls updateVertices and then updateIndices,
 * in that order, because the second adds face normals into the vertices the first built and then
 * uploads both buffers. Rendering, getHeight and pick all read those buffers or heightData, so a
 * load must come first. Position, rotation and scale feed the world matrix, and getHeight and pick
 * use position and scale but not rotation; changing any of them rebuilds nothing.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Storage;
using System.IO;


namespace SynoRel
{
    public class cTerrain
    {
        /// <summary>
        /// Created by updateIndices with WIDTH*HEIGHT vertices and two triangles per grid cell;
        /// both render methods draw from them.
        /// </summary>
        private VertexBuffer vb;
        private IndexBuffer ib;

        private Int32 WIDTH;
        private Int32 HEIGHT;

        /// <summary>
        /// Integer heights indexed [x, y], the order updateVertices and getHeight use; each load
        /// flips the file's rows into it.
        /// </summary>
        private Int32[,] heightData;

        private VertexMultitextured[] vertices;
        private GraphicsDevice device;

        /// <summary>
        /// Lowest and highest loaded sample; they start at 0 and 255 and no load resets them, so a
        /// second load keeps the extremes of the first. MaximumHeight places the texture bands, and
        /// both bound the box pick searches.
        /// </summary>
        private Int32 MaximumHeight;
        private Int32 MinimumHeight = 255;

        private Vector3 vPosition;
        private Vector3 vScale;
        private Vector3 vRotation;
        /// <summary>
        /// World units between neighbouring samples before scale; used by updateVertices, getHeight
        /// and pick.
        /// </summary>
        private Int32 iGridSpacing = 1;
     
        private Texture2D tBaseTexture;

        /// <summary>
        /// Four band textures, bound in this order to the sand, grass, rock and snow parameters of
        /// the multitexture effect.
        /// </summary>
        private Texture2D tLowTexture;
        private Texture2D tMidLowTexture;
        private Texture2D tMidHighTexture;
        private Texture2D tHighTexture;
   
        public cTerrain()
        {
            vPosition = Vector3.Zero;
            vScale = Vector3.One;
            vRotation = Vector3.Zero;

            tBaseTexture = null;
        }

        ~cTerrain()
        {
          
        }

        /// <summary>
        /// Reads sizey rows of sizex bytes, one byte per sample, with no header. Integer division
        /// by 50 squeezes 0..255 into 0..5, so byte 149 gives height 2. A file shorter than
        /// sizex*sizey bytes makes ReadByte throw before any vertex is built.
        /// </summary>
        public void loadHeightmapFromRaw(Int32 sizex,Int32 sizey, String filename, GraphicsDevice device, Int32 gridspacing)
        {
            this.device = device;

            this.WIDTH = sizex;
            this.HEIGHT = sizey;

            this.heightData = new Int32[WIDTH, HEIGHT]; 


           FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
           using BinaryReader reader = new BinaryReader(stream);

           for (var y = 0; y < HEIGHT; y++)
           {
              for (var x = 0; x < WIDTH; x++)
              { 

                   Int32 height = reader.ReadByte()/50;
                   // File row 0 goes to the last y, so the file's first row lands at the far edge
                   // of the grid.
                   heightData[x, (HEIGHT-1)-y] = height;

                   if (height < MinimumHeight) MinimumHeight = height;
                   if (height > MaximumHeight) MaximumHeight = height;

                    
                   
                }
            }

            reader.Close();
            // Spacing is stored before updateVertices because vertex positions are multiplied by
            // it.
            this.iGridSpacing = gridspacing;

     
            updateVertices();
            updateIndices();
        }

        /// <summary>
        /// Takes width, height and the pixel data offset from the bitmap header, then reads three
        /// bytes per pixel with nothing skipped between rows.
        /// </summary>
        public void loadHeightmapFromBitmap(String filename, GraphicsDevice device, Int32 gridspacing)
        {
            this.device = device;

            Int32 size;

            FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read);
            using BinaryReader Reader = new BinaryReader(stream);

            // From the file start this skips to byte 10 and reads the pixel data offset, skips the
            // next four-byte field, and reads width and height at bytes 18 and 22. The reader then
            // sits at byte 26, so seeking size - 26 lands on the first pixel.
            Reader.BaseStream.Seek(10, SeekOrigin.Current);
            size = (Int32)Reader.ReadUInt32();
            Reader.BaseStream.Seek(4, SeekOrigin.Current);
            WIDTH = (Int32)Reader.ReadUInt32();
            HEIGHT = (Int32)Reader.ReadUInt32();
            Reader.BaseStream.Seek(size - 26, SeekOrigin.Current);

            this.heightData = new Int32[WIDTH, HEIGHT];

            for (var y = 0; y < HEIGHT; y++)
            {
                for (var x = 0; x < WIDTH; x++)
                {
                    Int32 height = Reader.ReadByte();
                    height += Reader.ReadByte();
                    height += Reader.ReadByte();
                    // The three channel bytes are summed and divided by 8, so heights range 0..95;
                    // a pixel of 100, 120, 140 gives 360 / 8 = 45.
                    height /= 8;

                    // Both axes are mirrored: the first pixel read goes to [WIDTH-1, HEIGHT-1].
                    heightData[WIDTH-1-x, HEIGHT-1-y] = height;

                    if (height < MinimumHeight) MinimumHeight = height;
                    if (height > MaximumHeight) MaximumHeight = height;
                }
            }
            Reader.Close();
            this.iGridSpacing = gridspacing;

            updateVertices();
            updateIndices();
        }

        public void setTexture(Texture2D texture)
        {
            this.tBaseTexture = texture; 
        }
      
        public void setMultiTextures(Texture2D low, Texture2D midlow, Texture2D midhigh, Texture2D high)
        {
            tLowTexture = low;
            tMidLowTexture = midlow;
            tMidHighTexture = midhigh;
            tHighTexture = high;
        }

        /// <summary>
        /// Returns a new array on each call, in the same order setMultiTextures takes.
        /// </summary>
        public Texture2D[] getMultiTextures() 
        {
            return new Texture2D[] { tLowTexture, tMidLowTexture, tMidHighTexture, tHighTexture };
        }

        public Texture2D getTexture()
        {
            return tBaseTexture;
        } 

        /// <summary>
        /// Rebuilds the vertex array from heightData at index x + y*WIDTH, the layout updateIndices
        /// indexes into, so the GPU buffers only reflect it once updateIndices runs afterwards.
        /// </summary>
        public void updateVertices()
        {
           this.vertices = new VertexMultitextured[WIDTH * HEIGHT]; 

            for (var x = 0; x < WIDTH; x++)
            {
                for (var y = 0; y < HEIGHT; y++)
                {
                    vertices[x + (y * WIDTH)].Position = new Vector3(x * iGridSpacing, heightData[x, y], y * iGridSpacing);
                    // The upward normal is not cleared later: updateIndices adds face normals on
                    // top of it before normalizing, so it stays part of every sum.
                    vertices[x + (y * WIDTH)].Normal = new Vector3(0, 1, 0);
                    // Texture coordinates grow by 1 every 30 samples, so one span of the texture
                    // covers 30 cells.
                    vertices[x + (y * WIDTH)].TextureCoordinate.X = x / 30.0f;
                    vertices[x + (y * WIDTH)].TextureCoordinate.Y = y / 30.0f;
                    // Each weight is a tent that is 1 at its band centre and falls to 0 at the
                    // given distance: X at height 0 over 24, Y at 0.4 of MaximumHeight over 10, Z
                    // at 0.6 over 18, W at 0.8 over 14. With MaximumHeight 95, a height of 38
                    // gives Y = 1 and the rest 0. A height of 50 gives only Z = 1 - 7/18, about
                    // 0.61, which normalizes to 1.
                    vertices[x + (y * WIDTH)].TexWeights.X = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y]) / 24.0f, 0, 1);
                    vertices[x + (y * WIDTH)].TexWeights.Y = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - MaximumHeight * 0.4f) / 10.0f, 0, 1);
                    vertices[x + (y * WIDTH)].TexWeights.Z = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - MaximumHeight * 0.6f) / 18.0f, 0, 1);
                    vertices[x + (y * WIDTH)].TexWeights.W = MathHelper.Clamp(1.0f - Math.Abs(heightData[x, y] - MaximumHeight * 0.8f) / 14.0f, 0, 1);
       
                    // Normalize the values so they sum to 1
                    float total = vertices[x + (y * WIDTH)].TexWeights.X;
                    total += vertices[x + (y * WIDTH)].TexWeights.Y;
                    total += vertices[x + (y * WIDTH)].TexWeights.Z;
                    total += vertices[x + (y * WIDTH)].TexWeights.W;
                    if (total == 0) total = 1; // a height between the bands keeps no weight
      
                    vertices[x + (y * WIDTH)].TexWeights.X /= total;
                    vertices[x + (y * WIDTH)].TexWeights.Y /= total;
                    vertices[x + (y * WIDTH)].TexWeights.Z /= total;
                    vertices[x + (y * WIDTH)].TexWeights.W /= total;
                }
            }
        }

        /// <summary>
        /// Builds two triangles per cell, six indices at (x + y*(WIDTH-1))*6, then averages face
        /// normals into the vertices and uploads the vertex and index buffers. A grid needs at
        /// least 2 samples on each axis to give any triangles.
        /// </summary>
        public void updateIndices()
        {
            // Create a triangle index for the heightmap terrain.
            Int32[] triangles = new Int32[(WIDTH - 1) * (HEIGHT - 1) * 6];
            for (var x = 0; x < WIDTH - 1; x++) 
            {
                for (var y = 0; y < HEIGHT - 1; y++)
                {
                    // The first triangle is (x+1,y), (x+1,y+1), (x,y) and the second is (x,y),
                    // (x+1,y+1), (x,y+1); both share the diagonal from (x,y) to (x+1,y+1), the
                    // same split getHeight interpolates on.
                    triangles[(x + y * (WIDTH - 1)) * 6 + 1] = (x + 1) + (y + 1) * WIDTH;
                    triangles[(x + y * (WIDTH - 1)) * 6 + 0] = (x + 1) + y * WIDTH;
                    triangles[(x + y * (WIDTH - 1)) * 6 + 2] = x + y * WIDTH;
           
                    triangles[(x + y * (WIDTH - 1)) * 6 + 4] = (x + 1) + (y + 1) * WIDTH;
                    triangles[(x + y * (WIDTH - 1)) * 6 + 3] = x + y * WIDTH;
                    triangles[(x + y * (WIDTH - 1)) * 6 + 5] = x + (y + 1) * WIDTH;
                }
            }

            // Calculate the normals
            for (var i = 0; i < triangles.Length / 3; i++) 
            {
                // The cross product of these two edges gives one face normal per triangle. It is
                // normalized so large and small triangles count equally before it is added to its
                // three corners.
                Vector3 d1 = vertices[triangles[i*3+1]].Position - vertices[triangles[i*3]].Position;
                Vector3 d2 = vertices[triangles[i*3]].Position - vertices[triangles[i*3+2]].Position;

                Vector3 normal = Vector3.Cross(d1, d2);
                normal.Normalize();
            
                vertices[triangles[i*3+0]].Normal += normal;
                vertices[triangles[i*3+1]].Normal += normal;
                vertices[triangles[i*3+2]].Normal += normal;
            }
       
            // Normalizing each sum turns it into the mean direction of the faces around the
            // vertex, plus the initial up vector.
            for (var i = 0; i < vertices.Length; i++) 
            {
                vertices[i].Normal.Normalize();
            }

            vb = new VertexBuffer(device, new VertexDeclaration(VertexMultitextured.VertexElements), WIDTH * HEIGHT, BufferUsage.WriteOnly);
            vb.SetData<VertexMultitextured>(vertices);

            // 32-bit indices let large grids be addressed; a 300 by 300 grid has 90000 vertices,
            // more than 16-bit indices can reach.
            ib = new IndexBuffer(device, IndexElementSize.ThirtyTwoBits, (WIDTH - 1) * (HEIGHT - 1) * 6, BufferUsage.WriteOnly);
            ib.SetData<Int32>(triangles);
        }

        public void setScale(Vector3 scale)
        {
            vScale = scale;
        }
    
        public void setPosition(Vector3 pos)
        {
            vPosition = pos;
        }


        public void setRotation(Vector3 rot)
        {
            vRotation = rot;
        }

        /// <summary>
        /// Scales first, then rotates with yaw from Y, pitch from X and roll from Z, then
        /// translates.
        /// </summary>
        public Matrix getWorld()
        {
            return Matrix.CreateScale(vScale) * Matrix.CreateFromYawPitchRoll(vRotation.Y, vRotation.X, vRotation.Z) * Matrix.CreateTranslation(vPosition);
        }

        /// <summary>
        /// Draws with the caller's effect, which must already hold view and projection; the world
        /// matrix and, when set, the base texture are filled here. With no texture, TextureEnabled
        /// is left as the caller had it. A 3 by 3 grid draws 9 vertices and (2*2)*2 = 8 triangles.
        /// </summary>
        public void render(BasicEffect effect)
        {
            
            foreach (EffectPass pass in effect.CurrentTechnique.Passes)
            {
                effect.World = this.getWorld();
                
                if (getTexture() != null)
                {
                         effect.Texture = getTexture();
                         effect.TextureEnabled = true;
                }
                
                device.SetVertexBuffer(vb);
                device.Indices = ib;
                pass.Apply();
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, WIDTH * HEIGHT, 0, (WIDTH - 1) * (HEIGHT - 1) * 2);
            }
        }


        /// <summary>
        /// Sets up the effect's MultiTextured technique with the four band textures, the world
        /// matrix, the camera's view and projection, and a fixed light from (-0.5, -0.5, -1) with
        /// 0.2 ambient. Each named technique and parameter must exist in the effect.
        /// </summary>
        public void renderMultiTextured(Effect multiTexture, BaseCamera cam)
        {
            multiTexture.CurrentTechnique = multiTexture.Techniques["MultiTextured"];
            multiTexture.Parameters["xSandTexture"].SetValue(tLowTexture);
            multiTexture.Parameters["xGrassTexture"].SetValue(tMidLowTexture);
            multiTexture.Parameters["xRockTexture"].SetValue(tMidHighTexture);
            multiTexture.Parameters["xSnowTexture"].SetValue(tHighTexture);
            multiTexture.Parameters["xWorld"].SetValue(getWorld());
            multiTexture.Parameters["xView"].SetValue(cam.getView());
            multiTexture.Parameters["xProjection"].SetValue(cam.getProjection());
            multiTexture.Parameters["xEnableLighting"].SetValue(true);
            multiTexture.Parameters["xLightDirection"].SetValue(new Vector3(-0.5f, -0.5f, -1));
            multiTexture.Parameters["xAmbient"].SetValue(0.2f); 
         
            
            foreach (EffectPass pass in multiTexture.CurrentTechnique.Passes)
            {
                device.SetVertexBuffer(vb);
                device.Indices = ib;
                pass.Apply();
                device.DrawIndexedPrimitives(PrimitiveType.TriangleList, 0, 0, WIDTH * HEIGHT, 0, (WIDTH - 1) * (HEIGHT - 1) * 2);
            }
        }


        /// <summary>
        /// Takes world x and z and returns a world height, with rotation not applied. Example with
        /// position 0, scale 1 and spacing 2 at x 3, z 1: grid point 1.5, 0.5, cell 1, 0, and fx =
        /// fy = 0.5. The first branch then gives h[1,0] + 0.5*(h[2,0] - h[1,0]) + 0.5*(h[2,1] -
        /// h[2,0]).
        /// </summary>
        public float getHeight(float x, float y)
        {
            //world x/z to grid position, off the terrain has no height
            x = (x - vPosition.X) / (vScale.X * iGridSpacing);
            y = (y - vPosition.Z) / (vScale.Z * iGridSpacing);
            if (x < 0 || y < 0 || x > WIDTH - 1 || y > HEIGHT - 1)
                return 0.0f;

            //interpolate on the triangle of the cell the point is in
            Int32 ix = Math.Min((Int32)x, WIDTH - 2);
            Int32 iy = Math.Min((Int32)y, HEIGHT - 2);
            float fx = x - ix, fy = y - iy;
            float height;
            // fx >= fy selects the triangle holding (x+1,y), otherwise the one holding (x,y+1),
            // matching the diagonal updateIndices draws.
            if (fx >= fy)
                height = heightData[ix, iy] + fx * (heightData[ix + 1, iy] - heightData[ix, iy]) + fy * (heightData[ix + 1, iy + 1] - heightData[ix + 1, iy]);
            else
                height = heightData[ix, iy] + fy * (heightData[ix, iy + 1] - heightData[ix, iy]) + fx * (heightData[ix + 1, iy + 1] - heightData[ix, iy + 1]);
            return height * vScale.Y + vPosition.Y;
        }

        /// <summary>
        /// Returns the first ground point the ray reaches inside the terrain's box, or Vector3.Zero
        /// when the ray misses the box or never gets below the surface.
        /// </summary>
        public Vector3 pick(Ray collisionRay)
        {
            //walk the ray through the terrain's box in half cell steps until it goes below the ground
            BoundingBox bounds = new BoundingBox(new Vector3(vPosition.X, vPosition.Y + MinimumHeight * vScale.Y, vPosition.Z),
                vPosition + new Vector3((WIDTH - 1) * iGridSpacing, MaximumHeight, (HEIGHT - 1) * iGridSpacing) * vScale);
            // Normalizing the direction makes the entry distance and every step a length in world
            // units.
            Ray ray = new Ray(collisionRay.Position, Vector3.Normalize(collisionRay.Direction));
            float? entry = ray.Intersects(bounds);
            if (entry == null)
                return Vector3.Zero;

            // Half the smaller horizontal cell size, so the ray moves at most half a cell sideways
            // between samples.
            float fStep = iGridSpacing * Math.Min(vScale.X, vScale.Z) * 0.5f;
            // Marching the box diagonal plus one step past the entry covers every point of the ray
            // inside the box.
            float fEnd = entry.Value + (bounds.Max - bounds.Min).Length() + fStep;
            for (float fDistance = entry.Value; fDistance <= fEnd; fDistance += fStep)
            {
                Vector3 vPoint = ray.Position + ray.Direction * fDistance;
                // Samples outside the grid's x/z range or still above the surface are skipped.
                if (vPoint.X < bounds.Min.X || vPoint.Z < bounds.Min.Z || vPoint.X > bounds.Max.X || vPoint.Z > bounds.Max.Z || vPoint.Y > getHeight(vPoint.X, vPoint.Z))
                    continue;

                //halve the last step until the point is on the ground
                float fLow = Math.Max(fDistance - fStep, entry.Value);
                for (int i = 0; i < 16; i++)
                {
                    vPoint = ray.Position + ray.Direction * ((fLow + fDistance) / 2);
                    if (vPoint.Y <= getHeight(vPoint.X, vPoint.Z))
                        fDistance = (fLow + fDistance) / 2;
                    else
                        fLow = (fLow + fDistance) / 2;
                }
                return ray.Position + ray.Direction * fDistance;
            }
            return Vector3.Zero;
        }

    }
}
