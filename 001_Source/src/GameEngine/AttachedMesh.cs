/*
 * Pairs a Mesh with the integer id of the bone it is attached to.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
   public struct AttachedMesh
   {
       public Mesh mMesh;
       public Int32 iBoneId;
   }
}
