using Microsoft.Xna.Framework;

namespace Drizzle_Xbox_360
{
    /// <summary>
    /// The 2D particle systems shared by the whole game: tree growth, tree maturity and level unlocks.
    /// </summary>
    public static class ParticleManager2D
    {
        /// <summary>
        /// Each system is created and initialised by initialise; update and render assume it has
        /// already run.
        /// </summary>
        public static TreeLeafParticleSystem treeParticles;
        public static MaturityParticleSystem maturityParticles;
        public static UpgradeParticleSystem upgradeParticles;

        // Called once the content is loaded
        public static void initialise()
        {
            // Each system holds at most 100 particles, so a burst asked for while all are live
            // emits nothing until some expire.
            treeParticles = new TreeLeafParticleSystem(100);
            maturityParticles = new MaturityParticleSystem(100);
            upgradeParticles = new UpgradeParticleSystem(100);

            treeParticles.Initialize();
            maturityParticles.Initialize();
            upgradeParticles.Initialize();
        }

        public static void update(GameTime gameTime)
        {
            treeParticles.Update(gameTime);
            maturityParticles.Update(gameTime);
            upgradeParticles.Update(gameTime);
        }

        public static void render()
        {
            // Each Draw opens its own batch, so this order sets layering: upgrade particles over
            // maturity, maturity over tree leaves.
            treeParticles.Draw();
            maturityParticles.Draw();
            upgradeParticles.Draw();
        }
    }
}
