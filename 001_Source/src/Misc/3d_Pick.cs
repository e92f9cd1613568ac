using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace SynoRel
{
    static public class PickRay
    {
        static public float? PickBoundingSphere(int screenx, int screeny, BaseCamera cam, Viewport vp, BoundingSphere target)
        {
            return 0;
        }

        static public float? PickBoundingBox(int screenx, int screeny, BaseCamera cam, Viewport vp, BoundingBox target)
        {
            return 0;
        }

        static public float? PickBoundingPlane(int screenx, int screeny, BaseCamera cam, Viewport vp, Plane target)
        {
            return 0;
        }
        static public float? PickBoundingTerrain(int screenx, int screeny, BaseCamera cam, Viewport vp, cTerrain target)
        {
            return 0;
        }
    }
}
