/*
 * Plain data holder for cloud spawn settings, defaulting to single red clouds at half-second
 * timings.
 */
namespace Drizzle_Xbox_360
{
    public class CloudData
    {
        public float fNextSpawn;

        public CloudColour colour = CloudColour.Red;
        public int iGroupSize = 1;
        public float fSpawnTime = .5f;
        public float fSpawnDelay = .5f;

        public CloudData() { }
    }
}
