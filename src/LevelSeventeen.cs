/*
 * Runs this level's scripted gun barrages as the player moves right. LoadLevel must run first: it
 * collects the level's BulletBillGun instances, splits them into five fire groups and turns them
 * all to the same angle. Update then compares the player's X position with fixed thresholds, each
 * guarded by a flag so its stage starts once. Each stage fires its group at once and starts a
 * timer whose callback fires it again; later stages stop the earlier timers, and stages two to
 * four raise the game's save point.
 */
#region Using Statements
using System.Collections.Generic;
using Microsoft.Xna.Framework;
#endregion

namespace PriraRia
{
    /// <summary>
    /// Script to control a specific levels events
    /// </summary>
    class LevelSeventeen : LevelEvents
    {

		public LevelSeventeen( Level level ) : base( level )
		{

		}

		/// <summary>
		/// Every exact BulletBillGun found in the level, in the order level.enemyGuns lists them;
		/// the groups below are filled from its indices.
		/// </summary>
		List<GunEnemy> realGuns = new List<GunEnemy>();
		List<GunEnemy> gravPlatformGuns = new List<GunEnemy>();
		List<GunEnemy> pt1Guns = new List<GunEnemy>();
		List<GunEnemy> pt1Guns2 = new List<GunEnemy>();
		List<GunEnemy> pt2Guns = new List<GunEnemy>();
		List<GunEnemy> pt3Guns = new List<GunEnemy>();
		List<GunEnemy> pt4Guns = new List<GunEnemy>();
		public List<BaseObstacle> lasers = new List<BaseObstacle>();
		public List<BaseObstacle> pt3platforms2 = new List<BaseObstacle>();
		public List<BaseObstacle> pt3platforms3 = new List<BaseObstacle>();
		public List<BaseObstacle> platforms = new List<BaseObstacle>();

		bool distanceTrigger1 = false, distanceTrigger2 = false, distanceTrigger3 = false, distanceTrigger4 = false, distanceTrigger5 = false, first = true;
		bool stopFiring = false;
		Utility.Timer firstBarrage, secondBarrage, thirdBarrage, fourthBarrage;

		public override void Update( GameTime gameTime )
		{
			if( first )
			{
				first = false;
			}
			// Any X above 0 starts the first stage: the pt1Guns pair fires at once, then the
			// 2.7-second timer alternates between the two pairs.
			if( level.Player.Position.X > 0 && !distanceTrigger1 )
			{
				// Captured by the timer callback, so its value persists from one tick to the next.
				int i = 0;
				pt1Guns[ 0 ].Fire( 1 );
				pt1Guns[ 1 ].Fire( 1 );
				firstBarrage = level.game.timers.Create( 2.7f, true, delegate( Utility.Timer a )
				{
					i += 1;
					// Resetting 3 back to 1 makes the ticks run 1, 2, 1, 2, so the first tick
					// fires pt1Guns2 and the next fires pt1Guns again.
					if( i == 3 )
					{
						i = 1;
					}
					if( i == 1 )
					{
						pt1Guns2[ 0 ].Fire( 1 );
						pt1Guns2[ 1 ].Fire( 1 );
					}
					if( i == 2 )
					{
						pt1Guns[ 0 ].Fire( 1 );
						pt1Guns[ 1 ].Fire( 1 );
					}
				} );
				distanceTrigger1 = true;
			}
			if( level.Player.Position.X > 1856 && !distanceTrigger2 )
			{
				pt2Guns[ 0 ].Fire( 1 );
				pt2Guns[ 1 ].Fire( 1 );
				pt2Guns[ 2 ].Fire( 1 );
				pt2Guns[ 3 ].Fire( 1 );
				pt2Guns[ 4 ].Fire( 1 );
				pt2Guns[ 5 ].Fire( 1 );
				secondBarrage = level.game.timers.Create( 2.7f, true, delegate( Utility.Timer a )
				{
					pt2Guns[ 0 ].Fire( 1 );
					pt2Guns[ 1 ].Fire( 1 );
					pt2Guns[ 2 ].Fire( 1 );
					pt2Guns[ 3 ].Fire( 1 );
					pt2Guns[ 4 ].Fire( 1 );
					pt2Guns[ 5 ].Fire( 1 );
				} );
				distanceTrigger2 = true;
				// Only ever raises the save point, so a save point already set higher is kept.
				if( level.game.savePoint < 1 )
				{
					level.game.savePoint = 1;
				}
			}
			if( level.Player.Position.X > 4672 && !distanceTrigger3 )
			{
				// Both timers exist here: the checks run in order in one Update, and any X above
				// 4672 also passes the earlier thresholds, so triggers 1 and 2 have run by now, at
				// the latest earlier in this same call.
				firstBarrage.Stop();
				secondBarrage.Stop();
				pt3Guns[ 0 ].Fire( 1 );
				pt3Guns[ 1 ].Fire( 1 );
				pt3Guns[ 2 ].Fire( 1 );
				thirdBarrage = level.game.timers.Create( 2.7f, true, delegate( Utility.Timer a )
				{
					pt3Guns[ 0 ].Fire( 1 );
					pt3Guns[ 1 ].Fire( 1 );
					pt3Guns[ 2 ].Fire( 1 );
				} );
				distanceTrigger3 = true;
				if( level.game.savePoint < 2 )
				{
					level.game.savePoint = 2;
				}
			}
			if( level.Player.Position.X > 7424 && !distanceTrigger4 )
			{
				distanceTrigger4 = true;
				// thirdBarrage exists for the same reason, since X above 7424 has also passed the
				// 4672 check.
				thirdBarrage.Stop();
				pt4Guns[ 0 ].Fire( 1 );
				pt4Guns[ 1 ].Fire( 1 );
				pt4Guns[ 2 ].Fire( 1 );
				pt4Guns[ 3 ].Fire( 1 );
				// The last stage uses a 2.5-second timer instead of 2.7.
				fourthBarrage = level.game.timers.Create( 2.5f, true, delegate( Utility.Timer a )
				{
					pt4Guns[ 0 ].Fire( 1 );
					pt4Guns[ 1 ].Fire( 1 );
					pt4Guns[ 2 ].Fire( 1 );
					pt4Guns[ 3 ].Fire( 1 );
				} );
				if( level.game.savePoint < 3 )
				{
					level.game.savePoint = 3;
				}
			}
			if( level.Player.Position.X > 1619 && level.Player.Position.Y < 1153 && !distanceTrigger5 )
			{
				distanceTrigger5 = true;
			}
		}

        public override void LoadLevel()
        {
			foreach( GunEnemy gun in level.enemyGuns )
			{
				// Exact type comparison, so subclasses of BulletBillGun are left out; at least 17
				// such guns must exist or the indexing below throws.
				if( gun.GetType() == typeof( BulletBillGun ) )
				{
					realGuns.Add( gun );
				}
			}
			// Pairs are interleaved: indices 0 and 2 form the first pair, 1 and 3 the alternate
			// pair; 4 to 9, 10 to 12 and 13 to 16 fill the later stages.
			pt1Guns.Add( realGuns[ 0 ] );
			pt1Guns.Add( realGuns[ 2 ] );
			pt1Guns2.Add( realGuns[ 1 ] );
			pt1Guns2.Add( realGuns[ 3 ] );
			pt2Guns.Add( realGuns[ 4 ] );
			pt2Guns.Add( realGuns[ 5 ] );
			pt2Guns.Add( realGuns[ 6 ] );
			pt2Guns.Add( realGuns[ 7 ] );
			pt2Guns.Add( realGuns[ 8 ] );
			pt2Guns.Add( realGuns[ 9 ] );
			pt3Guns.Add( realGuns[ 10 ] );
			pt3Guns.Add( realGuns[ 11 ] );
			pt3Guns.Add( realGuns[ 12 ] );
			pt4Guns.Add( realGuns[ 13 ] );
			pt4Guns.Add( realGuns[ 14 ] );
			pt4Guns.Add( realGuns[ 15 ] );
			pt4Guns.Add( realGuns[ 16 ] );
			// Every grouped gun is set to -π/2 radians, a quarter turn back from the +X axis.
			pt1Guns[ 0 ].rotation = MathHelper.Pi * -0.5f;
			pt1Guns[ 1 ].rotation = MathHelper.Pi * -0.5f;
			pt1Guns2[ 0 ].rotation = MathHelper.Pi * -0.5f;
			pt1Guns2[ 1 ].rotation = MathHelper.Pi * -0.5f;
			pt2Guns[ 0 ].rotation = MathHelper.Pi * -0.5f;
			pt2Guns[ 1 ].rotation = MathHelper.Pi * -0.5f;
			pt2Guns[ 2 ].rotation = MathHelper.Pi * -0.5f;
			pt2Guns[ 3 ].rotation = MathHelper.Pi * -0.5f;
			pt2Guns[ 4 ].rotation = MathHelper.Pi * -0.5f;
			pt2Guns[ 5 ].rotation = MathHelper.Pi * -0.5f;
			pt3Guns[ 0 ].rotation = MathHelper.Pi * -0.5f;
			pt3Guns[ 1 ].rotation = MathHelper.Pi * -0.5f;
			pt3Guns[ 2 ].rotation = MathHelper.Pi * -0.5f;
			pt4Guns[ 0 ].rotation = MathHelper.Pi * -0.5f;
			pt4Guns[ 1 ].rotation = MathHelper.Pi * -0.5f;
			pt4Guns[ 2 ].rotation = MathHelper.Pi * -0.5f;
			pt4Guns[ 3 ].rotation = MathHelper.Pi * -0.5f;
			// Cleared here so this branch runs only on the first play of a level.
			if( level.game.firstTimePlayingLevel )
			{
				level.game.firstTimePlayingLevel = false;
				level.game.timers.Create( 0.8f, false, delegate( Utility.Timer a )
				{
					
				} );
			}
		}
    }
}
