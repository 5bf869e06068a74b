// The particle effects as the game joins them: the rockets' spheres and the wells they become, then the player's jet
// pack and death. Mouse buttons are the real pointer's (xdotool under xvfb-run).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DPSF;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PriraRia.Tests
{
    [Collection("PlatformerGame")]
    public class ParticleTests
    {
        // The live particles of a system.
        static DefaultSpriteParticle[] Live(object system)
        {
            for (Type t = system.GetType(); ; t = t.BaseType)
            {
                FieldInfo f = t.GetField("mcActiveParticles", BindingFlags.Instance | BindingFlags.NonPublic);
                if (f != null)
                    return ((IEnumerable)f.GetValue(system)).Cast<DefaultSpriteParticle>().ToArray();
            }
        }

        // Aims at a spot beside the player and holds the mouse button: the rocket flies, its spheres about it. Frame by
        // frame until the button is let go: the rocket detonates into a well.
        static Rocket Fire(GameDriver d, int button, Vector2 fromPlayer, SphereParticleSystem spheres)
        {
            Player p = d.Level.Player;
            d.AimAt(fromPlayer);
            Rocket r = button == 1 ? p.playerGravRocket : p.playerAntiRocket;
            d.Xdotool("mousedown " + button);
            Vector2 start = r.position;
            d.Step(15);
            Assert.True(Vector2.Distance(start, r.position) > 100);
            Assert.NotEmpty(Live(spheres));
            Assert.All(Live(spheres), q => Assert.InRange(Vector2.Distance(new Vector2(q.Position.X, q.Position.Y), r.position), 0, 35));
            d.Xdotool("mouseup " + button);
            d.Step();
            Assert.True(r.removeThisRocket);
            Assert.Equal(0, spheres.NumberOfActiveParticles);
            Assert.False(spheres.Visible);
            return r;
        }

        // Each swirl particle's distance from the well, frame by frame for two seconds, while its star burst dies out.
        static List<float>[] Swirl(GameDriver d, GravWell w, gravWellParticles swirl, SpriteStarParticleSystem stars)
        {
            var paths = new Dictionary<DefaultSpriteParticle, List<float>>();
            d.Step(2);
            Assert.Equal(20, stars.NumberOfActiveParticles);
            for (int i = 0; i < 120; i++)
            {
                d.Step();
                foreach (DefaultSpriteParticle q in Live(swirl))
                {
                    if (!paths.ContainsKey(q)) paths[q] = new List<float>();
                    paths[q].Add(Vector2.Distance(new Vector2(q.Position.X, q.Position.Y), w.position));
                }
            }
            Assert.Equal(0, stars.NumberOfActiveParticles);
            Assert.Equal(40, paths.Count);
            return paths.Values.ToArray();
        }

        // Relaunched after an arrival: farther by over 60 pixels from one frame to the next (after the relaunch at birth).
        static bool Relaunched(List<float> path) => path.Skip(2).Zip(path.Skip(3), (a, b) => b - a > 60).Any(j => j);

        [Fact]
        public void RocketSpheresFollowThenWellsBurstAndSwirlInOrOut()
        {
            using (var d = new GameDriver())
            {
                d.ToHub();
                d.ToLevelSelect();
                Player p = d.Level.Player;
                d.Step(30);

                // Disabled until fired: the spheres' emitter runs, yet the manager does not update them.
                Assert.False(p.playerGravRocket.gravParticles.Enabled);
                Assert.True(p.playerGravRocket.gravParticles.Emitter.EmitParticlesAutomatically);
                Assert.Equal(0, p.playerGravRocket.gravParticles.NumberOfActiveParticles);

                Fire(d, 1, new Vector2(300, -30), p.playerGravRocket.gravParticles);
                GravWell grav = p.playerGravWell1;
                List<float>[] inward = Swirl(d, grav, grav.gravParticles, grav.starParticleSystem);
                // Pulled in, and relaunched outward once arrived: none gets away.
                Assert.All(inward, path => Assert.True(Relaunched(path)));
                Assert.True(inward.SelectMany(path => path).Max() < 200);

                Fire(d, 3, new Vector2(300, -30), p.playerAntiRocket.antiGravParticles);
                GravWell anti = p.playerAntiWell1;
                List<float>[] outward = Swirl(d, anti, anti.antiParticles, anti.antiStarParticleSystem);
                // Born at its centre and pushed out, farther every frame.
                Assert.All(outward, path => Assert.True(path.Zip(path.Skip(1), (a, b) => b > a).All(x => x) && path.Last() > 200));
            }
        }

        [Fact]
        public void DoubleJumpFiresTheJetPackAndDeathBurstsIntoStarsAndBodyParts()
        {
            using (var d = new GameDriver())
            {
                d.ToHub();
                // The level's stars, added once the systems of the level before are cleared, live.
                Assert.True(d.Level.starParticleSystem.NumberOfActiveParticles > 0);
                Player p = d.Level.Player;
                d.Tap(Keys.Space, 10);
                Assert.Equal(0, p.jetPackFire.NumberOfActiveParticles);
                d.Tap(Keys.Space);
                Assert.True(p.jetPackFire.NumberOfActiveParticles > 0);
                d.Seconds(0.7f);
                Assert.Equal(0, p.jetPackFire.NumberOfActiveParticles);

                // The game's own call from every hazard.
                p.OnKilled("laser");
                d.Step(2);
                var stars = d.Get<SpriteStarParticleSystem>(p, "deathBurst");
                Assert.Equal(40, stars.NumberOfActiveParticles);
                Assert.Equal(8, p.bodyParts.NumberOfActiveParticles);
                Vector3[] from = Live(p.bodyParts).Select(q => q.Position).ToArray();
                d.Seconds(1.1f);
                Assert.Equal(0, stars.NumberOfActiveParticles);
                Assert.Equal(8, p.bodyParts.NumberOfActiveParticles);
                Assert.All(Live(p.bodyParts).Zip(from, (q, a) => Vector3.Distance(q.Position, a)), m => Assert.True(m > 100));
                d.Seconds(19);
                Assert.Equal(0, p.bodyParts.NumberOfActiveParticles);
            }
        }
    }
}
