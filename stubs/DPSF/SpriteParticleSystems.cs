// Stands in for the DPSF particle framework (Dynamic Particle System Framework): the two ready-made sprite particle
// systems the game's particle systems derive from, written from the game's callers.
using Microsoft.Xna.Framework;

namespace DPSF
{
    public class DefaultSpriteParticleSystem : DPSFDefaultSpriteParticleSystem<DefaultSpriteParticle, DefaultSpriteParticleVertex>
    {
        public DefaultSpriteParticleSystem(Game cGame) : base(cGame) { }
    }

    /// <summary>
    /// Draws each particle from the texture rectangle its TextureCoordinates select.
    /// </summary>
    public class DefaultSpriteTextureCoordinatesParticleSystem : DPSFDefaultSpriteParticleSystem<DefaultSpriteTextureCoordinatesParticle, DefaultSpriteParticleVertex>
    {
        public DefaultSpriteTextureCoordinatesParticleSystem(Game cGame) : base(cGame) { }
    }
}
