namespace Drizzle_Xbox_360
{
    // The robots' dust: the leaf system with the dust texture
    public class DustParticleSystem : LeafParticleSystem
    {
        public DustParticleSystem(int particleLimit)
            : base(particleLimit)
        {
        }

        protected override void InitializeConstants()
        {
            base.InitializeConstants();
            // Called after the base constants so this texture replaces the base one.
            setTexture("particle-dust");
        }
    }
}
