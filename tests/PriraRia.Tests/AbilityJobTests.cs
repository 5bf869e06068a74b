// The player's abilities (jobs 7, 11-14, 25): walking and jumping, grav- and anti-wells, the shield, gold objects and words
// moved by wells; then the rules they rest on. Mouse buttons are the real pointer's (xdotool under xvfb-run).
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Xunit;

namespace PriraRia.Tests
{
    [Collection("PlatformerGame")]
    public class AbilityJobTests
    {
        /// <summary>
        /// The pointer button numbers xdotool uses. Left makes a grav well and Right makes an
        /// anti-well, as the tests below show.
        /// </summary>
        const int Left = 1, Right = 3;

        /// <summary>
        /// Starts a fresh game and plays it from the title through the intro to the hub, which is
        /// level 0.
        /// </summary>
        static GameDriver Hub()
        {
            var d = new GameDriver();
            d.ToHub();
            return d;
        }

        // Level n straight from the title, its intro story not shown.
        static GameDriver At(int n)
        {
            var d = new GameDriver();
            d.Tap(Keys.X);
            // Clearing the flag first keeps the level's story screen from holding up levelIsReady.
            d.Game.showingPlot = false;
            // LoadNextLevel loads levelIndex + 1, so At(2) sets 1 here and level 2 loads.
            d.Game.levelIndex = n - 1;
            // LoadNextLevel is private, so it is reached by reflection.
            typeof(PlatformerGame).GetMethod("LoadNextLevel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(d.Game, null);
            d.Until(() => d.Level.levelIsReady);
            // Ten more frames let the player settle onto the floor before the test acts.
            d.Step(10);
            return d;
        }

        // Points the mouse at a spot beside the player, holds the button for some frames, then lets go.
        static void Fire(GameDriver d, int button, Vector2 fromPlayer, int frames = 12)
        {
            // AimAt already steps three frames, so the pointer is in place before the button goes
            // down.
            d.AimAt(fromPlayer);
            d.Xdotool("mousedown " + button);
            // The mouseup sits in finally, so a failing Step cannot leave the real button held
            // down on the shared display for the next test.
            try { d.Step(frames); }
            finally { d.Xdotool("mouseup " + button); }
            // Twenty more frames after release give the well time to form and act before the
            // caller asserts.
            d.Step(20);
        }

        [Fact]
        public void WalkJumpAndOneDoubleJumpPerFreshPress()
        {
            using (var d = Hub())
            {
                var p = d.Level.Player;
                float x0 = p.Position.X;
                d.Press(Keys.D);
                d.Seconds(1);
                // One second is 60 frames with D held, which must carry the player more than 100
                // px.
                Assert.True(p.Position.X > x0 + 100);
                d.Press(Keys.Space);
                d.Step(20);
                Assert.False(p.IsOnGround);
                d.Step(20);
                // After the ground jump and 40 frames in the air, one jump is left.
                Assert.Equal(1, p.jumpsRemaining);
                // Releasing Space for a frame makes the next press a fresh one, which the double
                // jump needs.
                d.Press();
                d.Step();
                d.Press(Keys.Space);
                d.Step();
                Assert.Equal(0, p.jumpsRemaining);
                // Negative Y is upward, so the second jump spent the last jump and lifted the
                // player.
                Assert.True(p.Velocity.Y < 0);
                d.Press();
                d.Step();
                float v = p.Velocity.Y;
                d.Press(Keys.W);
                d.Step(3);
                // W is held for three frames, yet the count stays 0 and the player gets no new
                // upward push.
                Assert.True(p.Velocity.Y > v);
                Assert.Equal(0, p.jumpsRemaining);
                d.Press();
                d.Until(() => p.IsOnGround);
                // Landing brings the count back to 1.
                Assert.Equal(1, p.jumpsRemaining);
            }
        }

        [Fact]
        public void GravWellPullsThePlayerAndQRemovesIt()
        {
            using (var d = At(2))
            {
                var p = d.Level.Player;
                float x0 = p.Position.X;
                Fire(d, Left, new Vector2(250, -40));
                // Single also asserts that the click made exactly one well.
                var well = d.Level.gravWells.Single();
                // Waits up to 3 s for the well to take over the player's motion.
                d.Until(() => well.wellPhysicsTakeOver, 3);
                Assert.True(p.Position.X > x0 + 30);
                d.Step(40);
                float x = p.Position.X;
                d.Press(Keys.D);
                d.Step(20);
                // Once trapped, holding D for 20 frames moves the player by less than 10 px.
                Assert.InRange(p.Position.X, x - 10, x + 10);
                d.Tap(Keys.Q);
                Assert.Empty(d.Level.gravWells);
                d.Press(Keys.D);
                d.Step(20);
                // With the well gone, the same 20 frames of D carry the player more than 30 px.
                Assert.True(p.Position.X > x + 30);
            }
        }

        [Fact]
        public void AntiWellPushesThePlayerAndERemovesIt()
        {
            using (var d = Hub())
            {
                var p = d.Level.Player;
                d.Level.Player.Position += new Vector2(200, 0);
                d.Step(10);
                float x0 = p.Position.X;
                // The button is held for only 6 frames, and the player must end up pushed left by
                // more than 20 px.
                Fire(d, Right, new Vector2(150, -40), 6);
                Assert.Single(d.Level.antiWells);
                Assert.True(p.Position.X < x0 - 20);
                d.Tap(Keys.E);
                Assert.Empty(d.Level.antiWells);
            }
        }

        [Fact]
        public void ShieldHeldWithShiftAndToggledWithS()
        {
            using (var d = Hub())
            {
                var p = d.Level.Player;
                d.Press(Keys.LeftShift);
                d.Step(3);
                Assert.True(p.wellImmunityEngaged);
                d.Press();
                d.Step(3);
                Assert.False(p.wellImmunityEngaged);
                d.Tap(Keys.S);
                // Each S tap flips the shield, and it stays as set with no key held.
                Assert.True(p.wellImmunityEngaged);
                d.Tap(Keys.S);
                Assert.False(p.wellImmunityEngaged);
            }
        }

        [Fact]
        public void GravWellSteersTheGoldPlatform()
        {
            using (var d = At(10))
            {
                var gold = d.Level.obstacles.First(o => o.type == "gravityplatform");
                int x0 = gold.boundingRectangle.Center.X;
                // The well lands 400 px right of and 80 px above the player, on the platform's
                // right. The platform is checked 70 frames after release, counting Fire's own 20
                // frames.
                Fire(d, Left, new Vector2(400, -80), 20);
                d.Step(30);
                Assert.True(gold.boundingRectangle.Center.X > x0 + 50);
            }
        }

        [Fact]
        public void CreditWordsDriftUnderAnAntiWell()
        {
            using (var d = At(25))
            {
                var words = d.Level.obstacles.OfType<Words>().ToList();
                var before = words.Select(w => w.boundingRectangle.Center).ToList();
                // Level 25 holds 18 word obstacles.
                Assert.Equal(18, words.Count);
                Fire(d, Right, new Vector2(150, -250));
                // Each word is compared with its own starting centre by index. The range below
                // means the push reaches some words but not all of them.
                int moved = words.Where((w, i) => w.boundingRectangle.Center != before[i]).Count();
                Assert.InRange(moved, 1, words.Count - 1);
            }
        }

        // Rules: two shots of a kind in the air, then empty clicks; the third click gives the one-time message; landing reloads.
        [Fact]
        public void AirShotsRunOutThenClicksGiveTheMessageOnceAndLandingReloads()
        {
            using (var d = Hub())
            {
                var p = d.Level.Player;
                // Ten frames of jump, then release, so every shot below is fired in the air.
                d.Press(Keys.Space);
                d.Step(10);
                d.Press();
                // Each shot is aimed 200 px below the player.
                Fire(d, Right, new Vector2(0, 200), 2);
                Fire(d, Right, new Vector2(0, 200), 2);
                Assert.False(p.IsOnGround);
                // Two shots empty the air supply.
                Assert.Equal(0, p.antiWellsLoaded);
                Fire(d, Right, new Vector2(0, 200), 2);
                Fire(d, Right, new Vector2(0, 200), 2);
                // The third and fourth clicks are empty and give no message yet.
                Assert.False(p.clickMessageAnti);
                Fire(d, Right, new Vector2(0, 200), 2);
                // The fifth click, the third empty one, sets the flag.
                Assert.True(p.clickMessageAnti);
                Assert.StartsWith("You are out of Anti-Wells.", d.Game.Message);
                d.Until(() => p.IsOnGround);
                d.Step();
                // One frame after landing, two anti-wells are loaded again.
                Assert.Equal(2, p.antiWellsLoaded);
                d.Seconds(4);
                Assert.True(p.clickMessageAnti);
                // Four seconds on, the flag is still set and messageFade is back to 0.
                Assert.Equal(0, d.Level.messageFade);
            }
        }

        // Rules: the shield keeps a well's pull off the player; a new well over the cap removes the oldest.
        [Fact]
        public void ShieldBlocksThePullAndANewWellRemovesTheOldest()
        {
            using (var d = At(2))
            {
                var p = d.Level.Player;
                // Shift stays held through both shots.
                d.Press(Keys.LeftShift);
                float x0 = p.Position.X;
                Fire(d, Left, new Vector2(200, -40));
                var first = d.Level.gravWells.Single();
                // Exact equality: the well did not move the player at all.
                Assert.Equal(x0, p.Position.X);
                Fire(d, Left, new Vector2(-100, -200));
                // The list still holds one well, but a different object from the first.
                Assert.NotSame(first, d.Level.gravWells.Single());
                Assert.Equal(x0, p.Position.X);
            }
        }

        // Rules: where the shield is stuck on (level 4) S and Shift leave it on; before level 1 unlocks it, Shift is ignored.
        [Fact]
        public void ShieldIgnoredWhereStuckOnOrNotYetUnlocked()
        {
            using (var d = At(4))
            {
                // Level 4 starts with the shield already on.
                Assert.True(d.Level.Player.wellImmunityEngaged);
                d.Tap(Keys.S);
                d.Tap(Keys.LeftShift);
                Assert.True(d.Level.Player.wellImmunityEngaged);
                // Index 0 makes LoadNextLevel load level 1, where Shift must not engage the
                // shield.
                d.Game.levelIndex = 0;
                typeof(PlatformerGame).GetMethod("LoadNextLevel", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(d.Game, null);
                d.Until(() => d.Level.levelIsReady);
                d.Press(Keys.LeftShift);
                d.Step(3);
                Assert.False(d.Level.Player.wellImmunityEngaged);
            }
        }

        // Rules: a well whose centre lies inside the player's box traps him at once.
        [Fact]
        public void AWellInsideThePlayersBoxTrapsHim()
        {
            using (var d = At(2))
            {
                Rectangle box = d.Level.Player.BoundingRectangle;
                // The well is made through the player's own grav well and placed 10 px below the
                // box centre. It is added straight to the list, with no mouse involved.
                var well = d.Level.Player.playerGravWell1.Fire(new Vector2(box.Center.X, box.Center.Y + 10));
                d.Level.gravWells.Add(well);
                // A single frame is enough for the takeover.
                d.Step();
                Assert.True(well.wellPhysicsTakeOver);
            }
        }

        // Rules: a gold platform (10), a gun's gold platform (14) and a credit word (25) stop at an attracting well's centre.
        [Theory]
        [InlineData(10)]
        [InlineData(14)]
        [InlineData(25)]
        public void GoldObjectsStopAtAGravWellsCentre(int n)
        {
            using (var d = At(n))
            {
                // On level 14 the gun fires a gold platform at speed 200. The other levels take
                // their first gold platform or word.
                BaseObstacle o = n == 14 ? d.Level.enemyGuns.OfType<BulletBillGun>().First().Fire(4, 200)
                    : d.Level.obstacles.First(x => x.type == "gravityplatform" || x is Words);
                d.Step();
                Vector2 centre = o.boundingRectangle.Center.ToVector2();
                // An attracting enemy well is placed exactly on the object's centre.
                d.Level.enemyGravWells.Add(new GravWell(d.Level, centre, 1, true).Fire(centre));
                // The private PlatformVelocity is set by reflection, giving the object a sideways
                // push of 200 to X that the well must cancel.
                o.GetType().GetField("PlatformVelocity", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(o, new Vector2(200, 0));
                d.Step(2);
                Vector2 at = o.boundingRectangle.Center.ToVector2();
                d.Step(10);
                // Two frames after the push, the centre is within 5 px of the well's centre.
                Assert.InRange(Vector2.Distance(at, centre), 0, 5);
                // Over the next 10 frames it moves at most 1 px, so it is held there.
                Assert.InRange(Vector2.Distance(o.boundingRectangle.Center.ToVector2(), at), 0, 1);
            }
        }

        // Rules: an enemy rocket's well over the enemy cap sets the oldest enemy well going at once.
        [Fact]
        public void EnemyWellOverTheCapRemovesTheOldestEnemyWell()
        {
            using (var d = At(9))
            {
                Level l = d.Level;
                // Fires rockets until the list holds one more well than the cap. The three rockets
                // are used in turn.
                for (int i = 0; l.enemyGravWells.Count <= l.enemySettings.enemyWellLimit; i++)
                {
                    // Targets are 80 px apart along X, so no two wells share a spot.
                    Rocket r = l.levelGravRockets[i % 3].Fire(l.Player.Position + new Vector2(200 + 80 * i, -150), 0);
                    l.enemyGravRockets.Add(r);
                    r.Detonate();
                }
                // The oldest well is flagged for removal rather than taken out of the list.
                Assert.True(l.enemyGravWells[0].removeThisWell);
            }
        }

        // A gun's platform flies at the speed it is fired with, along the gun's rotation (here to the left).
        [Fact]
        public void PlatformFliesAtItsGivenSpeedAlongTheGun()
        {
            using (var d = At(15))
            {
                var gun = d.Level.enemyGuns.OfType<BulletBillGun>().First();
                // A rotation of Pi points the gun along negative X.
                gun.rotation = MathHelper.Pi;
                BaseObstacle plat = gun.Fire(3, 90f);
                d.Step();
                Vector2 start = plat.boundingRectangle.Center.ToVector2();
                d.Step(60);
                Vector2 moved = plat.boundingRectangle.Center.ToVector2() - start;
                // At 90 speed for 60 frames, one second, the platform travels about -90 in X, give
                // or take 5, with no drift in Y.
                Assert.InRange(moved.X, -95, -85);
                Assert.InRange(moved.Y, -1, 1);
            }
        }

        // A gun's bullet bill flies along the gun's rotation, kills the player it touches, and goes once it leaves the level.
        [Fact]
        public void BulletBillFliesKillsThePlayerAndLeavesTheLevel()
        {
            using (var d = At(8))
            {
                var gun = d.Level.enemyGuns[0];
                var bill = gun.Fire(1);
                Assert.IsType<BulletBill>(bill);
                Vector2 start = bill.boundingRectangle.Center.ToVector2();
                d.Step(30);
                Vector2 moved = bill.boundingRectangle.Center.ToVector2() - start;
                Assert.True(moved.Length() > 50);
                // The dot product with the gun's unit direction must exceed 0.99, which allows an
                // angle of roughly 8 degrees.
                Assert.True(Vector2.Dot(Vector2.Normalize(moved), new Vector2((float)System.Math.Cos(gun.rotation), (float)System.Math.Sin(gun.rotation))) > 0.99f);
                // Waits up to 60 s for the bill to leave the obstacle list.
                d.Until(() => !d.Level.obstacles.Contains(bill), 60);
                var p = d.Level.Player;
                // A new bill is placed 40 px above the player's position so that it touches him.
                gun.Fire(1).Create(p.Position - new Vector2(0, 40), 0);
                d.Step(5);
                Assert.False(p.IsAlive);
            }
        }
    }
}
