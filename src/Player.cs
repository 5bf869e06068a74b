/*
 * Runs the player character of a tile-based platformer. Each frame, Update reads gamepad or
 * keyboard-and-mouse input, applies walking, jumping and gravity, resolves contacts with wells,
 * tiles and obstacles, and picks the leg animation; Draw then renders the legs, an aim-dependent
 * body and tank, and the reticle. GetInput must run before ApplyPhysics, because ApplyPhysics
 * stores the current input as the "old" state that the next GetInput compares against for press
 * and release edges. Firing adds rockets to the level's lists, and the player later only detonates
 * or counts them. Killing, exiting and control prompts start timers and interpolators that change
 * shared fade, message and prompt fields over later frames.
 */
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using DPSF;

using Utility;

namespace PriraRia
{
	/// <summary>
	/// Each instance is bound to the Level passed to its constructor and reaches game-wide input
	/// snapshots, sounds, timers and interpolators through level.game.
	/// </summary>
	class Player
	{
		// Constants for control horizontal movement
		private const float MoveAcceleration = 1400.0f;
		private const float MaxMoveSpeed = 295f;
		/// <summary>
		/// Horizontal velocity is multiplied by one of these every physics step, after acceleration
		/// is added. With full input at 60 fps the speed settles near 210 px/s on the ground (v =
		/// 0.9v + 21) and near 268 px/s in the air (v = 0.92v + 21.5), both below
		/// MaxHorizontalSpeed.
		/// </summary>
		private const float GroundDragFactor = 0.90f;
		private const float AirDragFactor = 0.92f;


		// Constants for controlling vertical movement
		private const float MaxJumpTime = 0.18f;
		private const float MaxMultiJumpTime = 0.18f;
        private const float MultiJumpLaunchVelocity = -275.0f;
		/// <summary>
		/// Used as a clamp in both directions, so neither falling nor rising can exceed 485 px/s.
		/// </summary>
		private const float MaxFallSpeed = 485;
		/// <summary>
		/// Hard clamp on horizontal speed, applied after drag in ApplyPhysics.
		/// </summary>
		private const float MaxHorizontalSpeed = 375f;
		/// <summary>
		/// An air jump keeps only this share of horizontal velocity; for example, 200 px/s drops to
		/// 30 px/s.
		/// </summary>
		private const float MultiJumpFriction = .15f;
		/// <summary>
		/// Air jumps restored on landing; jumpsRemaining counts down from this, and the recharge
		/// timer gives back one jump.
		/// </summary>
		private const int totalJumps = 1;

		private const float MoveStickScale = 1.0f;
		private const Buttons JumpButton = Buttons.A;
		/// <summary>
		/// Scale a control prompt reaches when interpolationState is 1.
		/// </summary>
		private const float maxButtonScale = 0.75f;


    	private Animation idleAnimation;
		private Animation runAnimation;
		private Animation jumpAnimation;

		/// <summary>
		/// Star burst shown on death; it stays disabled until OnKilled enables it and calls
		/// Explode.
		/// </summary>
		private SpriteStarParticleSystem deathBurst;

		/// <summary>
		/// Body sprites for five aim bands. The CanJump set (loaded from the LightOff images) is
		/// drawn while packLightOn is false, and the NoJump set (from the LightOn images) while it
		/// is true.
		/// </summary>
		private Texture2D BodyDownCanJump;
        private Texture2D BodyDownDiagCanJump;
        private Texture2D BodyMiddleCanJump;
        private Texture2D BodyUpCanJump;
        private Texture2D BodyUpDiagCanJump;
        private Texture2D BodyDownNoJump;
        private Texture2D BodyDownDiagNoJump;
        private Texture2D BodyMiddleNoJump;
        private Texture2D BodyUpNoJump;
        private Texture2D BodyUpDiagNoJump;

        /// <summary>
        /// Tank overlays for the same five aim bands; getBodyPosition stores the chosen one in
        /// tank.
        /// </summary>
        private Texture2D TankDown;
        private Texture2D TankUp;
        private Texture2D TankMiddle;
        private Texture2D TankUpDiag;
        private Texture2D TankDownDiag;


        /// <summary>
        /// Throttles dry-fire clicks for both weapons: while true, further empty pulls neither
        /// click nor count, until a refireTimer-long timer clears it.
        /// </summary>
        private bool clickTimer=false;

        /// <summary>
        /// Tank chosen by the most recent getBodyPosition call. bodyHitBoxRectangle compares
        /// against it, and it stays null until the first Draw, which sends that property to its
        /// final branch.
        /// </summary>
        private Texture2D tank;


		public Texture2D jumpTex;
		public Texture2D fallTex;

        /// <summary>
        /// Set in Draw from the reticle direction. The collision and hit boxes read it, so physics
        /// uses the value from the last Draw.
        /// </summary>
        SpriteEffects flip;
		
		/// <summary>
		/// Leg animation player; its Origin anchors every world-space rectangle this class builds.
		/// </summary>
		private AnimationPlayer sprite;
		/// <summary>
		/// Set while grounded. It lets one grav shot go even when gravWellsLoaded is zero, and that
		/// shot clears it.
		/// </summary>
		private bool canFireGrav = false;	//player loaded with grav
		private bool canFireAnti = false;	//player loaded with anti

		/// <summary>
		/// True when a well held the player last frame. On the first free frame, GetInput sets
		/// velocity.Y to -100, a small upward kick.
		/// </summary>
		private bool hadWellMotionControl=false;

		/// <summary>
		/// Seconds of cooldown used for both the dry-fire throttle and the refire block after a
		/// detonation.
		/// </summary>
		private float refireTimer =0.3f;

		/// <summary>
		/// True while the jetpack has no air jumps left. It is set 0.25 s after the last air jump
		/// and cleared on landing or recharge, and it selects the lit body sprites.
		/// </summary>
		public bool packLightOn;

		public JetPackFire jetPackFire;

		public SquaresParticleSystem blood;

		public Texture2D antiGravSuitSprite;
		/// <summary>
		/// Scale of the immunity bubble; interpolators move it between 0 and 1 over 0.2 s whenever
		/// immunity changes.
		/// </summary>
		public float antiSuitScale;

		/// <summary>
		/// Recomputed each Update as half the scaled frame height upward; for example, a 200 px
		/// frame at playerScale 0.4 gives (0, -40).
		/// </summary>
		public Vector2 playerCenter; // distance from position (location of bottom center) to center of character

		/// <summary>
		/// Centre of the reticle texture, used as its draw origin and in the normal-mouse aiming
		/// offset.
		/// </summary>
		private Vector2 reticleOrigin;
		private Texture2D reticle;
		/// <summary>
		/// Current reticle direction in radians, counterclockwise with y up. It eases toward
		/// aimingAngle and is kept near 0..2π by GetInput.
		/// </summary>
		private double reticleAngle;
		/// <summary>
		/// Reticle offset from the player centre in screen space (y down): 80 px along
		/// reticleAngle, plus 8 px down.
		/// </summary>
		private Vector2 reticleRelativePosition;

		/// <summary>
		/// Target direction read from the stick or mouse, normalised to 0..2π; reticleAngle chases
		/// it.
		/// </summary>
		private double aimingAngle;
		private float reticleScale = 0.8f;
		private float reticleDistance = 80f;
		/// <summary>
		/// 5π rad/s is 900°/s, which is 15° per frame at 60 fps.
		/// </summary>
		private float rotationSpeed = MathHelper.Pi * 5;

		/// <summary>
		/// Mouse movement since the last re-centre, used only in relative mouse mode.
		/// </summary>
		int mouseChangeX;
		int mouseChangeY;

		SoundEffect killedSound;
		SoundEffect fallSound;

		/// <summary>
		/// Width of localBounds, recomputed each Update and reused by the hit-box properties.
		/// </summary>
		private int width;
		/// <summary>
		/// Colour of the full-screen overlay drawn while exiting or loading. OnReachedExit fades it
		/// to opaque black, and OnKilled raises its alpha to 0.6 while keeping its RGB.
		/// </summary>
		public Color fade;
		

		/// <summary>
		/// Depths of the last overlapping tile HandleCollisions found; both are zeroed at the start
		/// of each pass.
		/// </summary>
		private float Xintersection;
		private float Yintersection;

		/// <summary>
		/// Recounted from the level's rocket and well lists only while grounded; in the air, firing
		/// just increments them.
		/// </summary>
		public int gravWellsInUse = 0;
		public int antiWellsInUse = 0;
		/// <summary>
		/// Air shots left: refilled each grounded frame (grav to 2, or 3 in hard mode; anti to 2)
		/// and reduced by one per shot fired in the air.
		/// </summary>
		public int gravWellsLoaded = 0;
		public int antiWellsLoaded = 0;

		/// <summary>
		/// When set, Update forces immunity on every frame and the hold and toggle controls leave
		/// it alone.
		/// </summary>
		public bool hasPermanentWellImmunity = false;

		/// <summary>
		/// Messages picked in order by getDeathMessage as game.deathCount cycles through 19 values.
		/// </summary>
		private string Died1 = "\n\n\nPress jump to try again.";
        private string Died2 = "\n\n\nPress jump to try again.";
        private string Died3 = "\n\n\nPress jump to try again.";
        private string Died4 = "\n\n\nPress jump to try again.";
        private string Died5 = "\n\n\nPress jump to try again.";
        private string Died6 = "\n\n\nPress jump to try again.";
        private string Died7 = "\n\n\nPress jump to try again.";
        private string Died8 = "\n\n\nPress jump to try again.";
        private string Died9 = "\n\n\nPress jump to try again.";
        private string Died10 = "\n\n\nPress jump to try again.";
        private string Died11 = "\n\n\nPress jump to try again.";
        private string Died12 = "\n\n\nPress jump to try again.";
        private string Died13 = "\n\n\nPress jump to try again.";
        private string Died14 = "\n\n\nPress jump to try again.";
        private string Died15 = "\n\n\nPress jump to try again.";
        private string Died16 = "\n\n\nPress jump to try again.";
        private string Died17 = "\n\n\nPress jump to try again.";
        private string Died18 = "\n\n\nPress jump to try again.";
        private string Died19 = "\n\n\nPress jump to try again.";

        


		/// <summary>
		/// Raised after more than two consecutive dry clicks. Any successful shot resets the shared
		/// clicks counter.
		/// </summary>
		public bool clickMessageGrav = false;
		public bool clickMessageAnti = false;
		private int clicks = 0;

		/// <summary>
		/// Latch that makes OnReachedExit start its fade once, and that keeps the fade overlay
		/// drawn afterwards.
		/// </summary>
		private bool startExitProceedings = false;

		private bool isPressingWellImmunity = false;
		/// <summary>
		/// Engaged state of the well-immunity suit, changed by the hold and toggle controls in
		/// GetInput and by the pause branch.
		/// </summary>
		public bool wellImmunityEngaged = false;
		/// <summary>
		/// Copy taken at the end of Update; GetInput plays the engage sound only when this was
		/// still false.
		/// </summary>
		public bool lastWellImmunityEngaged = false;

		/// <summary>
		/// Frame index returned by PlayRunAnimation, so the walk cycle resumes (forward or
		/// backward) where it was; reset to 0 when idle.
		/// </summary>
		int runFrame = 0;

		private Level level;
		public Level Level
		{
			get { return level; }
		}

		private bool isAlive;
		public bool IsAlive
		{
			get { return isAlive; }
		}

		private Vector2 position;
		public Vector2 Position
		{
			get { return position; }
			set { position = value; }
		}

		Vector2 reticlePosition; // in game world
		public Vector2 ReticlePosition
		{
			get { return reticlePosition; }
			set { reticlePosition = value; }
		}

		/// <summary>
		/// Bottom of the bounds after the last collision pass. A tile counts as ground only if this
		/// was at or above the tile's top, which lets platforms be passed from below.
		/// </summary>
		public float previousBottom;

		private Vector2 velocity;
		public Vector2 Velocity
		{
			get { return velocity; }
			set { velocity = value; }
		}


		//jumpRecharge timer
		private float JetpackTime = 0f;
        /// <summary>
        /// Seconds spent with no air jumps before one returns; JetpackTime accumulates toward it in
        /// Update.
        /// </summary>
        public float JetpackRechargeTime = 1.2f;

		//freeze player movement
		public bool pausePlayerMovement=false;
		public bool stuckInWell=false;
		public bool pausingDisabled=false;

		/// <summary>
		/// -1 when the reticle points right (sprite unflipped) and 1 when it points left; set in
		/// Draw.
		/// </summary>
		private int directionFacing = -1;

		private bool isOnGround;
		public bool IsOnGround
		{
			get { return isOnGround; }
			set { isOnGround = value; }
		}
		public bool isOnPlatform;

		/// <summary>
		/// Horizontal input in -1..1 for this frame; reset at the start of GetInput and zeroed
		/// inside the 0.5 dead zone.
		/// </summary>
		private float movement;
		//
		private bool isJumping;
		/// <summary>
		/// Jump input seen by the previous DoJump call, used to detect a fresh press.
		/// </summary>
		private bool wasJumping;
		/// <summary>
		/// Set when a ground or air jump starts and cleared only once jump input is released, so
		/// holding the button never chains a second jump.
		/// </summary>
		private bool jumped = false;
		/// <summary>
		/// Seconds into the sustained launch phase; it is non-zero only while jump is held and the
		/// phase has not passed MaxJumpTime.
		/// </summary>
		public float jumpTime;

		/// <summary>
		/// Air jumps left; an air jump needs this above zero and hasDoubleJump set.
		/// </summary>
		public int jumpsRemaining = totalJumps;

		private bool isMultiJumping;

		/// <summary>
		/// Upward speed held during the sustained phase; reset to NormalJumpLaunchVelocity on every
		/// grounded DoJump call.
		/// </summary>
		public float JumpLaunchVelocity=-285.0f;
		public float NormalJumpLaunchVelocity = -285.0f;

		/// <summary>
		/// GravityAcceleration applies when |velocity.Y| is at least 1. NoYGravityAcceleration
		/// applies when it is below 1, as after a collision zeroes it, so a resting player is
		/// pulled into the tile below harder.
		/// </summary>
		public float GravityAcceleration = 890.0f;
		public float NoYGravityAcceleration = 1820.0f;

		/// <summary>
		/// Latches so that holding the detonate key removes only one well per press.
		/// </summary>
		private bool killGravWell = false;
		private bool killAntiWell = false;

		/// <summary>
		/// Key state; hadKey holds the previous frame's value, copied at the end of Update. Locked
		/// exits open only with hasKey.
		/// </summary>
		public bool hasKey = false;
		public bool hadKey = false;

		/// <summary>
		/// Ability flags; each gates the controls that use that ability in GetInput and DoJump.
		/// </summary>
		public bool hasWellImmunity = true;
		public bool hasAntiRockets = true;
		public bool hasGravRockets = true;
		public bool hasDoubleJump = true;
		public bool hasRechargeJump = true;

		/// <summary>
		/// GravInAir is true from firing until the trigger or mouse button is released, when the
		/// rocket detonates. A second grav shot is blocked meanwhile.
		/// </summary>
		bool GravFiring = false;
		bool GravDetonating = false;
		public bool GravInAir = false;
		
		bool AntiFiring = false;
		bool AntiDetonating = false;
		public bool AntiInAir = false;

		/// <summary>
		/// Each is false for refireTimer seconds after its rocket is detonated on release.
		/// </summary>
		private bool canFireGravTimer = true;
		private bool canFireAntiTimer = true;
		/// <summary>
		/// Reused launchers: Fire returns the rocket that is added to the level's list, and
		/// Detonate is called on release.
		/// </summary>
		public Rocket playerGravRocket;
		public Rocket playerAntiRocket;

		/// <summary>
		/// Well objects created in LoadContent with types 1 and 2, matching the types given to the
		/// two rockets.
		/// </summary>
		public GravWell playerGravWell1;
		public GravWell playerGravWell2;
		public GravWell playerAntiWell1;
		public GravWell playerAntiWell2;

		/// <summary>
		/// Raised to 2 by the constructor in hard mode.
		/// </summary>
		public int gravWellLimit = 1;
		public int antiWellLimit = 1;

		public Rectangle LegsHitBoxRectangle;
		public Rectangle BodyHitBoxRectangle;
		

		//xbox buttons and controls
		Texture2D AButton;
		/// <summary>
		/// Prompt icons that drawButtons draws above the player's head.
		/// </summary>
		Texture2D XButton;
		Texture2D RTrigger;
		Texture2D RBumper;

		Texture2D LTrigger;
		Texture2D LBumper;
		Texture2D LThumb;
		Texture2D LThumbL; //left stick animations
		Texture2D LThumbR; //right stick animations

		/// <summary>
		/// Reticle offset built from mouse motion in relative mouse mode, kept within 80 px of the
		/// player.
		/// </summary>
		Vector2 reticleRelativePositionMouse = new Vector2(80.0f, 0);

		/// <summary>
		/// Progress of the prompt animation from 0 to 1; drives both the icon's spin and its scale.
		/// </summary>
		float interpolationState = 0;

		/// <summary>
		/// Takes "Summon", "AnimateL", "AnimateR" or "unSummon" to choose which stick image
		/// drawButtons shows.
		/// </summary>
		string LStickState = "none";

		/// <summary>
		/// Name of the prompt to draw, or "none".
		/// </summary>
		string buttonShowing = "none";

		/// <summary>
		/// Repeating timer created by showLThumb that alternates the stick image; hideLThumb stops
		/// it.
		/// </summary>
		Utility.Timer stickTimer;

		/// <summary>
		/// Collision box relative to the sprite's top-left, rebuilt each Update from the idle frame
		/// size and the facing.
		/// </summary>
		Rectangle localBounds;
		//MULTI PARTICLE SYSTEM CUBES
		public MultipleParticleImagesParticleSystem bodyParts;

		/// <summary>
		/// Hard mode allows a second grav well. The old input states are captured first, so the
		/// first frame's edge checks compare against current input and a button held at spawn is
		/// not seen as a fresh press or release. LoadContent must precede Reset because Reset plays
		/// idleAnimation.
		/// </summary>
		public Player(Level level, Vector2 position)
		{
			if(level.game.hardMode){
				gravWellLimit = 2;
			}


			level.game.oldGamePadState = GamePad.GetState(level.game.controllingPlayer);
			level.game.oldKeyboardState = Keyboard.GetState();
			level.game.oldMouseState = Mouse.GetState();
			this.level = level;

			LoadContent();

			Reset(position);
		}

		/// <summary>
		/// Loads every texture and registers the blood, death-burst, body-part and jetpack particle
		/// systems with the game's manager. Blood and body parts emit only on explicit bursts, and
		/// the death burst stays disabled until OnKilled. It also builds the rockets and wells the
		/// player reuses.
		/// </summary>
		public void LoadContent()
		{
			// Load animated textures.
			jumpAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Legs/jump"), 0.1f, false);
			idleAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Legs/IdleLegs"), 0.1f, false);
			runAnimation = new Animation(Level.Content.Load<Texture2D>("Sprites/Player/Legs/Walk"), 0.089f, true);

			//body textures
			BodyUpNoJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/UpLightOn");
			BodyUpDiagNoJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/UpDiagLightOn");
			BodyMiddleNoJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/MiddleLightOn");
			BodyDownDiagNoJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/DownDiagLightOn");
			BodyDownNoJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/DownLightOn");

			TankDown = Level.Content.Load<Texture2D>("Sprites/Player/Body/DownTank");
			TankDownDiag = Level.Content.Load<Texture2D>("Sprites/Player/Body/DownDiagTank");
			TankMiddle = Level.Content.Load<Texture2D>("Sprites/Player/Body/MiddleTank");
			TankUp = Level.Content.Load<Texture2D>("Sprites/Player/Body/UpTank");
			TankUpDiag = Level.Content.Load<Texture2D>("Sprites/Player/Body/UpDiagTank");

			BodyUpCanJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/UpLightOff");
			BodyUpDiagCanJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/UpDiagLightOff");
			BodyMiddleCanJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/MiddleLightOff");
			BodyDownDiagCanJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/DownDiagLightOff");
			BodyDownCanJump = Level.Content.Load<Texture2D>("Sprites/Player/Body/DownLightOff");

			fallTex = Level.Content.Load<Texture2D>("Sprites/Player/Legs/fall");
			jumpTex = Level.Content.Load<Texture2D>("Sprites/Player/Legs/jump");

			AButton = Level.Content.Load<Texture2D>("Sprites/Buttons/Abutton");
			XButton= Level.Content.Load<Texture2D>("Sprites/Buttons/Xbutton");
			RBumper = Level.Content.Load<Texture2D>("Sprites/Buttons/Rbumper");
			RTrigger = Level.Content.Load<Texture2D>("Sprites/Buttons/Rtrigger");
			LBumper = Level.Content.Load<Texture2D>("Sprites/Buttons/Lbumper");
			LTrigger = Level.Content.Load<Texture2D>("Sprites/Buttons/Ltrigger");
			LThumb = Level.Content.Load<Texture2D>("Sprites/Buttons/lthumb");
			LThumbL = Level.Content.Load<Texture2D>("Sprites/Buttons/lthumbl");
			LThumbR = Level.Content.Load<Texture2D>("Sprites/Buttons/lthumbr");




			blood = new SquaresParticleSystem(level.game);
			blood.AutoInitialize(level.game.GraphicsDevice, level.Content, level);
			blood.Emitter.EmitParticlesAutomatically = false;
			level.game.particleSystemManager.AddParticleSystem(blood);

			deathBurst = new SpriteStarParticleSystem(level.game);
			deathBurst.AutoInitialize(level.game.GraphicsDevice, level.Content, level, Color.White, Color.White);
			deathBurst.Emitter.Enabled = false;
			deathBurst.Enabled = false;
			level.game.particleSystemManager.AddParticleSystem(deathBurst);





			//INITIALIZE PARTICLE CUBE SYSTEMS
			bodyParts = new MultipleParticleImagesParticleSystem(level.game);
			bodyParts.AutoInitialize(level.game.GraphicsDevice, level.Content, level);
			bodyParts.Emitter.EmitParticlesAutomatically = false;
			level.game.particleSystemManager.AddParticleSystem(bodyParts);

			antiGravSuitSprite = Level.Content.Load<Texture2D>("Sprites/Effects/antiGravBubble");

			
			//jetPackFire
			jetPackFire = new JetPackFire(level.game);
			jetPackFire.AutoInitialize(level.game.GraphicsDevice, level.Content, level);
			level.game.particleSystemManager.AddParticleSystem(jetPackFire);

			reticle = Level.Content.Load<Texture2D>("Sprites/Gui/reticle");

			playerGravRocket = new Rocket(level, 1);
			playerAntiRocket = new Rocket(level, 2);

			playerAntiWell1 = new GravWell(level, Vector2.Zero, 2);
			playerAntiWell2 = new GravWell(level, Vector2.Zero, 2);

			playerGravWell1 = new GravWell(level, Vector2.Zero, 1);
			playerGravWell2 = new GravWell(level, Vector2.Zero, 1);
		}

		/// <summary>
		/// Puts the player back at position: alive, at rest, reticle pointing right, idle
		/// animation. It also detonates every rocket and well in the level's four player lists.
		/// </summary>
		public void Reset(Vector2 position)
		{
			Position = position;
			reticleRelativePosition = new Vector2(reticleDistance, 0.0f);
			reticleAngle = 0;

			Velocity = Vector2.Zero;
			isAlive = true;
			sprite.PlayAnimation(idleAnimation);

			foreach (Rocket r in level.gravRockets)
			{
				r.Detonate();
			}
			foreach (Rocket r in level.antiRockets)
			{
				r.Detonate();
			}
			foreach (GravWell w in level.gravWells)
			{
				w.Detonate();
			}
			foreach (GravWell w in level.antiWells)
			{
				w.Detonate();
			}
		}

		/// <summary>
		/// Per-frame entry point. It rebuilds the collision box, then either runs the exit sequence
		/// or processes input, physics, the leg animation and the jetpack recharge. hadKey and
		/// lastWellImmunityEngaged are copied last so the next frame can compare against this one.
		/// </summary>
		public void Update(GameTime gameTime)
		{
			//localbounds
			width = (int)(idleAnimation.FrameWidth * 0.35f - 25);	
			// For a 200 px wide idle frame, width = (int)(70 - 25) = 45 and left = (200 - 45) / 2
			// - 5 = 72 with integer division. top seats the box at the bottom of the frame, and a
			// flipped sprite shifts it 10 px right.
			int left = (idleAnimation.FrameWidth - width) / 2 - 5;
			int height = (int)(idleAnimation.FrameWidth * 0.4 * 0.9);
			int top = this.idleAnimation.FrameHeight - height;
			if(flip ==SpriteEffects.FlipHorizontally){left+=10;}
			localBounds = new Rectangle(left, top, width, height);
			



			//reticleBitmap
			reticleOrigin = new Vector2(reticle.Width / 2.0f, reticle.Height / 2.0f);
			playerCenter = new Vector2(0, -(this.idleAnimation.FrameHeight * playerScale) * 0.5f);

			//win
			if(level.reachedExit){
				// While the level reports the exit reached, input and physics are skipped.
				// OnReachedExit is called on each such frame but starts its fade only once.
				OnReachedExit();
			}else{
				
				// GetInput fills movement and isJumping before ApplyPhysics consumes them;
				// ApplyPhysics then saves the input snapshot used for the next frame's edge tests.
				GetInput(gameTime);
				ApplyPhysics(gameTime);
				jetPackFire.jetPackEmitterLocation(position, directionFacing);

				//check list gravwell size > allowed
				checkGravWellCount();

				//set permanent field immunity
				if(hasPermanentWellImmunity){
					// Permanent immunity is re-forced here each frame, after GetInput may have
					// changed it.
					wellImmunityEngaged=true;
					antiSuitScale=(1.0f);
				}

				if (IsAlive && IsOnGround)
				{
					// Landing restores the air jump and turns the empty-pack light off.
					jumpsRemaining = totalJumps;
					packLightOn =false;

					bool backwards;

					// Speeds up to 3.45 px/s count as standing. Since directionFacing -1 means
					// facing right, moving toward the facing plays the walk forward, and moving
					// away from it plays the walk backwards.
					if(Math.Abs(Velocity.X)-3.45f > 0)
					{

						if(((Velocity.X > 0 && directionFacing==-1)||( Velocity.X < 0 && directionFacing==1)))
						{
							backwards=false;
							runFrame = sprite.PlayRunAnimation(runAnimation,runFrame,backwards);

						} else if((Velocity.X < 0 && directionFacing==-1)||( Velocity.X > 0 && directionFacing==1))
						{
							backwards=true;
							runFrame = sprite.PlayRunAnimation(runAnimation,runFrame,backwards);
						}
					}else{
						sprite.PlayAnimation(idleAnimation);
						runFrame=0;
					}
					


				}
				else if (!IsOnGround)
				{
					// Any airborne frame shows the jump animation, whatever the vertical
					// direction.
					sprite.PlayAnimation(this.jumpAnimation);
				}

				// With no air jumps left, JetpackTime counts up, and after 1.2 s (about 72 frames
				// at 60 fps) one jump returns. DoJump zeroes JetpackTime when the last jump is
				// spent, so the wait starts then.
				if (jumpsRemaining == 0 && hasRechargeJump)
				{
					JetpackTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
					if (JetpackTime >= JetpackRechargeTime)
					{
						packLightOn=false;
	 					jumpsRemaining=1;
	 					JetpackTime=0f;
					}
				}
			}
			hadKey = hasKey;
			lastWellImmunityEngaged =wellImmunityEngaged;
		}

		/// <summary>
		/// While grounded, replaces the in-use counts with the actual number of rockets plus wells
		/// in the level; in the air the counts only grow as shots are fired.
		/// </summary>
		private void checkGravWellCount(){
			if(isOnGround){
				antiWellsInUse = this.level.antiRockets.Count + this.level.antiWells.Count;
				gravWellsInUse = this.level.gravRockets.Count + this.level.gravWells.Count;
			}
		}

		/// <summary>
		/// Reads this frame's input into movement, isJumping, the weapons, well removal, immunity
		/// and the reticle angle. The input device in use (level.game.usingKeyboard) decides which
		/// controls count. Edge tests compare against the old states saved by the previous
		/// ApplyPhysics.
		/// </summary>
		private void GetInput(GameTime gameTime)
		{
			movement = 0.0f;
			isJumping = false;
			GamePadState gamePadState = level.game.gamepadState;
			KeyboardState keyboardState = level.game.keyboardState;
			MouseState ms = level.game.mouseState;
			// While movement is paused, nothing below is read. The condition holds whenever
			// immunity is engaged, so a paused player drops immunity, with the bubble shrinking
			// from 1 to 0 over 0.2 s.
			if ( pausePlayerMovement )
			{
				if ( (level.game.oldGamePadState.IsButtonDown(Buttons.X) && gamePadState.IsButtonUp(Buttons.X) && !level.game.usingKeyboard ||
					level.game.oldKeyboardState.IsKeyDown(Keys.LeftShift) && keyboardState.IsKeyUp(Keys.LeftShift) && level.game.usingKeyboard) && wellImmunityEngaged
					|| wellImmunityEngaged )
				{
					wellImmunityEngaged=false;
					level.game.interpolators.Create( 1.0f, 0.0f, 0.2f, delegate(Interpolator a)
					{
						antiSuitScale = a.Value;
					});
				}

				return;
			}

            // If any player or enemy well has taken over the player's physics, movement and
            // jumping are cut off further down. Firing, well removal and aiming, which come first,
            // still run.
            bool stopped = false;
			foreach (GravWell g in level.gravWells)
            {
				if (g.wellPhysicsTakeOver)
					stopped = true;
			}
			foreach (GravWell g in level.enemyGravWells)
			{
				if (g.wellPhysicsTakeOver)
					stopped = true;
			}

			// Grounded frames refill air shots and re-allow a free shot, so shots fired on the
			// ground never spend a load.
			if (IsOnGround)
			{
				canFireGrav = true;
				gravWellsLoaded = 2;
				if(level.game.hardMode){gravWellsLoaded = 3;}
			}


			// Only the active device counts: the right trigger with a gamepad, or the left mouse
			// button with the keyboard.
			if ((gamePadState.IsButtonDown(Buttons.RightTrigger) && hasGravRockets && !level.game.usingKeyboard) || (ms.LeftButton == ButtonState.Pressed && hasGravRockets && level.game.usingKeyboard)) {

				// A shot needs no grav rocket in flight and the post-detonation cooldown to be
				// over.
				if (!(GravInAir) && canFireGravTimer) {

					//grav weapon
					if ((gravWellsLoaded > 0) || canFireGrav) {
						// In the air each shot spends one load, so two air shots are possible
						// before landing (three in hard mode). On the ground canFireGrav lets the
						// shot through anyway.
						clicks = 0;
						level.game.gravGunFire.Play(0.4f,0f,0f);
						if(!IsOnGround){gravWellsLoaded -=1;}
						GravInAir = true;

						// The rocket starts 23 px from the player centre (lowered 8 px) along the
						// reticle direction. The angle is negated, which turns the y-up
						// reticleAngle into a y-down screen angle.
						level.gravRockets.Add(playerGravRocket.Fire(position + playerCenter + new Vector2(0f,8) + reticleRelativePosition / reticleRelativePosition.Length() * 23, -reticleAngle));
						gravWellsInUse+=1;

						canFireGrav = false;

					} else {
						// Dry pull: at most one click per refireTimer. The third throttled click
						// in a row raises the hint flag.
						if (!clickTimer) {
							clicks += 1;
							if (clicks > 2) {
								clickMessageGrav = true;
							}
							clickTimer = true;
							level.game.gravGunEmpty.Play(refireTimer,0f,0f);
							level.game.timers.Create(refireTimer, false, delegate(Utility.Timer a)
							{
								clickTimer = false;
							});
						}
					}
				}
			}

			else if ((gamePadState.IsButtonUp(Buttons.RightTrigger) && hasGravRockets && !level.game.usingKeyboard) || (ms.LeftButton != ButtonState.Pressed && hasGravRockets && level.game.usingKeyboard)) {
				// Releasing the trigger detonates the rocket in flight and blocks the next grav
				// shot for 0.3 s.
				if (GravInAir) {
					GravInAir = false;
					playerGravRocket.Detonate();
					canFireGravTimer = false;
					level.game.timers.Create(refireTimer, false, delegate(Utility.Timer a)
					{
						canFireGravTimer = true;
					});
				}
			}

			// Anti loads refill to 2 regardless of hard mode.
			if (IsOnGround) {
				canFireAnti = true;
				antiWellsLoaded=2;
			}

			// Same flow as the grav weapon, on the left trigger or the right mouse button, sharing
			// clicks and clickTimer with it.
			if ((gamePadState.IsButtonDown(Buttons.LeftTrigger) && hasAntiRockets && !level.game.usingKeyboard)|| (ms.RightButton == ButtonState.Pressed && hasAntiRockets && level.game.usingKeyboard)) {
				if (!(AntiInAir) && canFireAntiTimer) {

					//anti weapon
					if (antiWellsLoaded > 0 || canFireAnti) {
						if(!IsOnGround){antiWellsLoaded-=1;}
						clicks = 0;
						AntiInAir = true;

						level.game.gravGunFire.Play(0.4f,0f,0f);

						level.antiRockets.Add(playerAntiRocket.Fire(position + playerCenter + new Vector2(0f, 8) + reticleRelativePosition / reticleRelativePosition.Length() * 23, -reticleAngle));
						antiWellsInUse+=1;
						canFireAnti = false;
					} else {
						if (!clickTimer) {
							clicks += 1;
							if (clicks > 2) {
								clickMessageAnti = true;
							}
							clickTimer = true;

							level.game.gravGunEmpty.Play(refireTimer,0f,0f);
							level.game.timers.Create(refireTimer, false, delegate(Utility.Timer a)
							{
								clickTimer = false;
							});

						}
					}
				}
			}
			
			else if ((gamePadState.IsButtonUp(Buttons.LeftTrigger)&& hasAntiRockets && !level.game.usingKeyboard) || (ms.RightButton != ButtonState.Pressed && hasAntiRockets && level.game.usingKeyboard)) {
				if (AntiInAir) {
					AntiInAir = false;
					playerAntiRocket.Detonate();
					canFireAntiTimer = false;
					level.game.timers.Create(refireTimer, false, delegate(Utility.Timer a)
					{
						canFireAntiTimer = true;
					});
				}
			}
			
			// Right bumper or Q detonates the oldest grav well, at index 0. The && terms bind
			// before ||, so each side tests only its own device.
			if ((gamePadState.IsButtonDown(Buttons.RightShoulder) && !level.game.usingKeyboard) || keyboardState.IsKeyDown(Keys.Q) && level.game.usingKeyboard) {
				if (!killGravWell && level.gravWells.Count>0) {
					level.gravWells[0].Detonate();
					killGravWell=true;
				}
			}else if ((gamePadState.IsButtonUp(Buttons.RightShoulder) && !level.game.usingKeyboard) || keyboardState.IsKeyUp(Keys.Q) && level.game.usingKeyboard) {	
				killGravWell=false;
			}



			// Left bumper or E does the same for the oldest anti well.
			if ((gamePadState.IsButtonDown(Buttons.LeftShoulder) && !level.game.usingKeyboard)|| keyboardState.IsKeyDown(Keys.E) && level.game.usingKeyboard) {
				if (!killAntiWell && level.antiWells.Count>0) {
					level.antiWells[0].Detonate();
					killAntiWell=true;
				}
			} else if ((gamePadState.IsButtonUp(Buttons.LeftShoulder) && !level.game.usingKeyboard) || keyboardState.IsKeyUp(Keys.E) && level.game.usingKeyboard) {
				killAntiWell=false;
			}


			// Holding X or Left Shift engages immunity; this branch runs only while immunity is
			// off.
			if (((gamePadState.IsButtonDown(Buttons.X)  && !level.game.usingKeyboard) || (keyboardState.IsKeyDown(Keys.LeftShift) && level.game.usingKeyboard)) && hasWellImmunity && !hasPermanentWellImmunity && !wellImmunityEngaged) {
				wellImmunityEngaged=true;
				// The sound and the 0→1 bubble grow play only on the off-to-on transition since
				// the last Update.
				if(!lastWellImmunityEngaged && wellImmunityEngaged){
					level.game.playAntiSuitSound(true);
			
					level.game.interpolators.Create( 0.0f, 1.0f, 0.2f, delegate(Interpolator a)
					{
						antiSuitScale = a.Value;
					});
				}

			} else if ((gamePadState.IsButtonUp(Buttons.X) && level.game.oldGamePadState.IsButtonDown(Buttons.X) && !level.game.usingKeyboard && hasWellImmunity) ||(keyboardState.IsKeyUp(Keys.LeftShift) && level.game.oldKeyboardState.IsKeyDown(Keys.LeftShift) && level.game.usingKeyboard && hasWellImmunity))
			{
				// On the release edge of X or Left Shift, held immunity ends, unless it is
				// permanent.
				if(!hasPermanentWellImmunity){
					wellImmunityEngaged=false;
					level.game.playAntiSuitSound(false);
			
					level.game.interpolators.Create( 1.0f, 0.0f, 0.2f, delegate(Interpolator a)
					{
						antiSuitScale = a.Value;
					});
				}
			}
			//toggle with B, S
			if ((gamePadState.IsButtonDown(Buttons.B) && !level.game.usingKeyboard && hasWellImmunity)||(keyboardState.IsKeyDown(Keys.S) && level.game.usingKeyboard && hasWellImmunity)) {
				// B or S toggles immunity on the press edge. Toggling off is refused while X or
				// Left Shift is still held, so the hold control keeps priority.
				if(!hasPermanentWellImmunity){
					if((!level.game.oldGamePadState.IsButtonDown(Buttons.B)&& !level.game.usingKeyboard)||(!level.game.oldKeyboardState.IsKeyDown(Keys.S)&& level.game.usingKeyboard)){
						if (wellImmunityEngaged) {
							if((gamePadState.IsButtonUp(Buttons.X) && !level.game.usingKeyboard)||(keyboardState.IsKeyUp(Keys.LeftShift) && level.game.usingKeyboard)){
						
							level.game.playAntiSuitSound(false);
							wellImmunityEngaged=false;
							level.game.interpolators.Create( 1.0f, 0.0f, 0.2f, delegate(Interpolator a)
								{
									antiSuitScale = a.Value;
								});
							}
						} else if(!wellImmunityEngaged){
							level.game.playAntiSuitSound(true);
							wellImmunityEngaged=true;
							level.game.interpolators.Create( 0.0f, 1.0f, 0.2f, delegate(Interpolator a)
								{
									antiSuitScale = a.Value;
								});
						}
					}
				}
			}

			// With a gamepad, the left stick gives analog movement; with the keyboard, movement
			// stays 0 unless A or D is held.
			if(!level.game.usingKeyboard){
				movement = gamePadState.ThumbSticks.Left.X * MoveStickScale;
			}
			// The gamepad aim updates only when the right stick is pushed past half its range, so
			// a released stick leaves the reticle in place. With the keyboard, aim updates every
			// frame.
			if (gamePadState.ThumbSticks.Right.Length() > 0.5f || level.game.usingKeyboard) {
				if(!level.game.usingKeyboard)
				{aimingAngle = Math.Atan2(gamePadState.ThumbSticks.Right.Y, gamePadState.ThumbSticks.Right.X); }
				else if(level.game.usingKeyboard){
					if(level.game.normalMouseMode)
					{
					// The angle runs from a point near the body (17 px right and 11.5 px up of
					// position, in screen space after removing the camera offset) to the cursor
					// shifted by half the reticle size. y is negated to make the angle
					// counterclockwise.
					aimingAngle = Math.Atan2(-(ms.Y + reticleOrigin.Y - (position.Y  - 11.5f -  level.cameraPositionYAxis)), (ms.X + reticleOrigin.X - (position.X+17f - level.cameraPosition) )	);	}
					// Relative mode re-centres the cursor at (200, 200). ApplyPhysics then reads
					// Mouse.GetState into oldMouseState, so the next frame's difference is the
					// motion since the re-centre. The offset it builds is clamped to a radius of
					// 80.
					if(!level.game.normalMouseMode){
						Mouse.SetPosition(200,200);
						mouseChangeY = (ms.Y - level.game.oldMouseState.Y);
						mouseChangeX = (ms.X -level.game.oldMouseState.X);
						reticleRelativePositionMouse+=new Vector2(mouseChangeX,mouseChangeY);
						if (Math.Abs(reticleRelativePositionMouse.Length()) > 80f) {
							reticleRelativePositionMouse.Normalize();
							reticleRelativePositionMouse *= 80;
						}
						aimingAngle = Math.Atan2(-reticleRelativePositionMouse.Y,reticleRelativePositionMouse.X);

					}

				}
				// Both angles are brought into 0..2π before comparing; for example, an atan2
				// result of -π/2 becomes 3π/2.
				if (aimingAngle < 0) { aimingAngle += 2 * Math.PI; }
				if (reticleAngle > 2 * Math.PI) { reticleAngle -= 2 * Math.PI; }
				if (reticleAngle < 0) { reticleAngle += 2 * Math.PI; }

				// diff is the short way round. If turning counterclockwise by diff lands on the
				// target, the reticle adds; otherwise it subtracts. With the reticle at 0 and the
				// target at 3π/2, diff is π/2, sumRotation π/2 misses, so the reticle turns
				// clockwise to -15° after one 60 fps frame and wraps to 345° on the next.
				double diff = Math.Min(Math.Abs(reticleAngle - aimingAngle), 2 * Math.PI - Math.Abs(reticleAngle - aimingAngle));
				double sumRotation = reticleAngle + diff; // if to add to get to destination
				if (sumRotation >= 2 * Math.PI) { sumRotation -= 2 * Math.PI; }

				// More than 9° apart (and less than 353°, the same gap across zero), the reticle
				// turns at rotationSpeed. Closer than that, it snaps onto the target.
				if (Math.Abs(reticleAngle - aimingAngle) > MathHelper.ToRadians(9) && Math.Abs(reticleAngle - aimingAngle) < MathHelper.ToRadians(353)) {
					if (Math.Abs((sumRotation) - aimingAngle) < MathHelper.ToRadians(1)) {
						reticleAngle += rotationSpeed * gameTime.ElapsedGameTime.TotalSeconds;  //adding
					} else if (sumRotation != aimingAngle) {
						reticleAngle -= rotationSpeed * gameTime.ElapsedGameTime.TotalSeconds;
					}
					// Screen y runs down, so the sine term is negated; the result is lowered 8 px.
					reticleRelativePosition = new Vector2(reticleDistance * (float)Math.Cos(reticleAngle), -reticleDistance * (float)Math.Sin(reticleAngle));
					reticleRelativePosition += new Vector2(0, 8f);
				} else if (Math.Abs(reticleAngle - aimingAngle) < MathHelper.ToRadians(13) || Math.Abs(reticleAngle - aimingAngle) > MathHelper.ToRadians(352)) {
					reticleAngle = aimingAngle;
					reticleRelativePosition = new Vector2(reticleDistance * (float)Math.Cos(reticleAngle), -reticleDistance * (float)Math.Sin(reticleAngle));
					reticleRelativePosition += new Vector2(0, 8f);
				}
			}

			// The dead zone is applied before the d-pad and key override, so digital input always
			// gives exactly ±1.
			if (Math.Abs(movement) < 0.5f){
				movement = 0.0f;
			}

			if ((gamePadState.IsButtonDown(Buttons.DPadLeft) && !level.game.usingKeyboard) || (keyboardState.IsKeyDown(Keys.A) && level.game.usingKeyboard)){
				movement = -1.0f;
			}else if ((gamePadState.IsButtonDown(Buttons.DPadRight) && !level.game.usingKeyboard) || (keyboardState.IsKeyDown(Keys.D) && level.game.usingKeyboard)){
				movement = 1.0f;
			}
			// Inside a well's grip, horizontal input is zero and the jump button is never read.
			// The flag is stored for the release kick on the first free frame.
			if(stopped){
				movement = 0f;
				isJumping = false;
				hadWellMotionControl = stopped;
				return;
			}
			// First frame after a well lets go: upward velocity of 100 px/s.
			if(hadWellMotionControl){
				velocity.Y =-100f;
			}



			// Jump is the A button, or Space or W with the keyboard.
			if(!level.game.usingKeyboard){
				isJumping = gamePadState.IsButtonDown(JumpButton);
			}else if(level.game.usingKeyboard){
				isJumping = keyboardState.IsKeyDown(Keys.Space) || keyboardState.IsKeyDown(Keys.W);
			}
			hadWellMotionControl = stopped;
			return;
		}

		/// <summary>
		/// Integrates velocity and position for one frame, then resolves contacts in a fixed order:
		/// anti wells, grav wells, enemy wells, tiles, background obstacles, obstacles. It then
		/// stores this frame's input as the old state for the next GetInput and recomputes the
		/// world reticle position.
		/// </summary>
		public void ApplyPhysics(GameTime gameTime)
		{
			float elapsed = (float)gameTime.ElapsedGameTime.TotalSeconds;

			// Base velocity is a combination of horizontal movement control and
			// acceleration downward due to gravity.

			velocity.X += movement  * MoveAcceleration * elapsed;
			// DoJump runs before drag and gravity and sees isOnGround from the previous frame's
			// collision pass.
			velocity.Y = DoJump(velocity.Y, gameTime);

			if (IsOnGround){
				velocity.X *= GroundDragFactor;
			}else{
				
				velocity.X *= AirDragFactor;
			}

			// Clamp horizontal and vertical velocity.

			velocity.X = MathHelper.Clamp(velocity.X, -MaxHorizontalSpeed, MaxHorizontalSpeed);
			
			// At 60 fps gravity adds about 30.3 px/s per frame when vertical speed is below 1, and
			// about 14.8 px/s otherwise; the result is clamped to ±485.
			if(Math.Abs(velocity.Y) < 1){
			velocity.Y = MathHelper.Clamp(velocity.Y + NoYGravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
			}else{
			velocity.Y = MathHelper.Clamp(velocity.Y + GravityAcceleration * elapsed, -MaxFallSpeed, MaxFallSpeed);
			}

			Position += velocity * elapsed;
			// Y is kept on whole pixels while X stays fractional.
			Position = new Vector2(Position.X, (float)Math.Round(Position.Y));


			// Wells get their collision pass before tiles, so a well's effect on position is
			// corrected by the tile pass in the same frame.
			for (int i = 0; i < this.level.antiWells.Count; ++i) {
				this.level.antiWells[i].HandleCollisions(gameTime);
			}
			for (int i = 0; i < this.level.gravWells.Count; ++i) {
				this.level.gravWells[i].HandleCollisions(gameTime);
			}
			for (int i = 0; i < this.level.enemyGravWells.Count; ++i) {
				this.level.enemyGravWells[i].HandleCollisions(gameTime);
			}

			HandleCollisions();
			
			for (int i = 0; i < this.level.behindObstacles.Count; ++i) {
				this.level.behindObstacles[i].HandleCollisions();
			}
			
			for (int i = 0; i < this.level.obstacles.Count; ++i) {
				this.level.obstacles[i].HandleCollisions();
			}

			// Saving here, after GetInput has used this frame's input, makes it the next frame's
			// old state. The mouse read also captures the re-centre done in relative mode.
			level.game.oldGamePadState = GamePad.GetState(level.game.controllingPlayer);
			level.game.oldKeyboardState = Keyboard.GetState();
			level.game.oldMouseState = Mouse.GetState();
			
			// Gamepad: player centre plus the eased offset. Normal mouse: cursor plus camera.
			// Relative mouse: position plus the mouse-built offset, 30.5 px up.
			if(!level.game.usingKeyboard){
				reticlePosition = position + playerCenter + reticleRelativePosition;
			}else if(level.game.usingKeyboard){
				if(level.game.normalMouseMode){
					reticlePosition = new Vector2(	Mouse.GetState().X + level.cameraPosition, Mouse.GetState().Y + level.cameraPositionYAxis);
				} 
				if(!level.game.normalMouseMode){
					reticlePosition = new Vector2(	position.X + reticleRelativePositionMouse.X,position.Y -  30.5f + reticleRelativePositionMouse.Y);

				}
			}

		}

		/// <summary>
		/// Returns the new vertical velocity. A fresh press first tries doors the grounded player
		/// is touching; activating one stops the player and consumes the press. Otherwise a ground
		/// jump or one air jump starts, and while the button stays held the upward speed is kept at
		/// JumpLaunchVelocity for up to MaxJumpTime, so an early release gives a lower jump.
		/// </summary>
		private float DoJump(float velocityY, GameTime gameTime)
		{
			if (IsOnGround)JumpLaunchVelocity=NormalJumpLaunchVelocity;
			if (isJumping)
			{
				// Doors react only on the press edge, so holding jump does not re-activate them.
				if(!wasJumping){
					for(int i=0; i<level.levelSelectGameDoors.Count; i++){
						if(level.levelSelectGameDoors[i].isTouchingPlayer && isOnGround && level.levelSelectGameDoors[i].access){
							level.levelSelectGameDoors[i].Activated();
							velocity =Vector2.Zero;
							return 0;
						}
					}
					// On level index 0 with exactly one start door, only the new-game and continue
					// doors are checked. On other levels, locked exits are checked and need
					// hasKey.
					if(level.game.levelIndex == 0 && level.startNewGameDoors.Count==1){
						if(level.startNewGameDoors[0].isTouchingPlayer && isOnGround){
							level.startNewGameDoors[0].Activated();
							velocity =Vector2.Zero;
							return 0;
						}else if(level.continueGameDoors[0].isTouchingPlayer && isOnGround){
							level.continueGameDoors[0].Activated();
							velocity =Vector2.Zero;
							return 0;
						}
					}
					else foreach(LockedExit l in level.lockedExits){
						if(l.isTouchingPlayer && hasKey && isOnGround){
							l.Activated();
							velocity =Vector2.Zero;
							return 0;
						}
					}
				} 

				if (IsOnGround && !jumped)
				{
					// jumpTime is advanced here so the sustain block below applies on the same
					// call, setting the full launch speed. At 60 fps the hold lasts about 10
					// frames before jumpTime passes 0.18.
					jumpTime = 0.0f;
					velocityY += JumpLaunchVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds;
					jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
					isMultiJumping = false;
					level.game.Jump1.Play(.05f,0f,0f);
					jumped=true;
				}
				else if(!IsOnGround && jumpsRemaining != 0 && !isMultiJumping && hasDoubleJump && !jumped)
				{
					// An air jump needs a fresh press, and jumped false means the previous jump's
					// press was released.
					if(isJumping && !wasJumping){
						jumpTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
						
						level.game.dblJump1.Play(0.1f,0f,0f);

						jumpsRemaining -= 1;
						isMultiJumping = true;
						JumpLaunchVelocity = NormalJumpLaunchVelocity;
						jumped=true;
						// Most horizontal speed is dropped so an air jump goes mostly straight up.
						velocity.X *= MultiJumpFriction;
						// jumpTime was just made positive, so the sustain block below replaces
						// this value with JumpLaunchVelocity on this same call.
						velocityY = MultiJumpLaunchVelocity * (float)gameTime.ElapsedGameTime.TotalSeconds ;
						// Spending the last jump lights the pack after 0.25 s and restarts the
						// recharge clock from zero.
						if (jumpsRemaining == 0){  
							level.game.timers.Create(0.25f, false, delegate(Utility.Timer a) {packLightOn = true;});
							JetpackTime=0f; // set recharge time when jump pack empties
						}


						jetPackFire.fireThePack();
					}
				}
				// Sustained phase: upward speed is held constant while held. Once jumpTime passes
				// MaxJumpTime, it resets and gravity takes over.
				if (0.0f < jumpTime && jumpTime <= MaxJumpTime)
				{
					velocityY = JumpLaunchVelocity ;
					jumpTime +=  (float)gameTime.ElapsedGameTime.TotalSeconds;
				}
				else
				{
					jumpTime = 0.0f;
				}
			}
			else
			{
				// Releasing jump ends the sustain and clears the latches, so the next press can
				// start a new jump.
				jumpTime = 0.0f;
				if (isMultiJumping) isMultiJumping = false;
				jumped=false;
			}
			wasJumping = isJumping;
			return velocityY;
		}

		/// <summary>
		/// Detects and resolves all collisions between the player and his neighboring
		/// tiles. When a collision is detected, the player is pushed away along one
		/// axis to prevent overlapping. There is some special logic for the Y axis to
		/// handle platforms which behave differently depending on direction of movement.
		/// </summary>
		private void HandleCollisions()
		{
			// Get the player's bounding rectangle and find neighboring tiles.

			Rectangle bounds = BoundingRectangle;

			// Tiles are 64 px wide and 48 px tall. For bounds from x 130 to 175 and y 100 to 172,
			// columns run 2..2 and rows 2..3; Ceiling minus 1 keeps an edge lying exactly on a
			// tile border out of the next tile.
			int leftTile = (int)Math.Floor(bounds.Left / 64f);
			int rightTile = (int)Math.Ceiling(bounds.Right / 64f) - 1;
			int topTile = (int)Math.Floor(bounds.Top / 48f);
			int bottomTile = (int)Math.Ceiling(bounds.Bottom / 48f) - 1;

			// Reset flag to search for ground collision.

			isOnGround = false;
			// isOnGround and these depths are rebuilt from scratch each pass.
			Xintersection = 0f;
			Yintersection = 0f;

			// For each potentially colliding tile,
			for (int y = topTile; y <= bottomTile; ++y)
			{
				for (int x = leftTile; x <= rightTile; ++x)
				{
					// If this tile is collidable,
					TileCollision collision = Level.GetCollision(x, y);
					if (collision != TileCollision.Passable)
					{
						// Determine collision depth (with direction) and magnitude.
						Rectangle tileBounds = Level.GetBounds(x, y);
						Vector2 depth = RectangleExtensions.GetIntersectionDepth(bounds, tileBounds);
						if (depth != Vector2.Zero)
						{
							float absDepthX = Math.Abs(depth.X);
							float absDepthY = Math.Abs(depth.Y);
							// Only the last overlapping tile's depths survive the loop.
							Yintersection = absDepthY;
							Xintersection = absDepthX;
							// Resolve the collision along the shallow axis.
							if (absDepthY <= absDepthX)
							{

								// While rising faster than 5 px/s, only tiles in the top row of
								// the overlap are resolved vertically. Lower-row tiles are skipped
								// entirely for this frame.
								if((velocity.Y < -5) && y != topTile){
									continue;
								}
								velocity.Y = 0;
							}
							else if (absDepthY > absDepthX)
							{
								// A deeper vertical overlap means a side hit, so only horizontal
								// motion stops.
								velocity.X = 0;
							}
							// Perform further collisions with the new bounds.
							if (absDepthY <= absDepthX || collision == TileCollision.Platform)
							{
								// Landing counts only if the player's bottom was at or above this
								// tile's top last frame.
								if (previousBottom <= tileBounds.Top)
								isOnGround = true;
								  
                            // Impassable tiles always push out vertically; platforms do so only on
                            // a landing, which lets the player pass up through them.
                            if (collision == TileCollision.Impassable || IsOnGround) 
								{
								Position = new Vector2(Position.X, Position.Y + depth.Y);
								bounds = BoundingRectangle;
								}
							}else if(collision == TileCollision.Impassable){
								// Only impassable tiles push sideways; platforms never block
								// horizontal motion. Bounds are re-read after each push so later
								// tiles test the moved box.
								Position = new Vector2(Position.X + depth.X, Position.Y);
								bounds = BoundingRectangle;
							}
						}
					}
				}
			}

			// Save the new bounds bottom.
			previousBottom = bounds.Bottom;
		}
		/// <summary>
		/// World-space collision box: the sprite's top-left (position minus origin, rounded) plus
		/// localBounds.
		/// </summary>
		public Rectangle BoundingRectangle
		{
            get
            {

                int left = (int)Math.Round(Position.X - sprite.Origin.X) + localBounds.X;
                int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;

                return new Rectangle(left, top, localBounds.Width, localBounds.Height);
            }
		}
		/// <summary>
		/// Legs box: starts 40 px below the collision box's top and is 40 px shorter and 23 px
		/// narrower. Its left edge is recomputed from the idle frame plus 15 px (3 more when
		/// flipped) instead of using the flip shift in localBounds.
		/// </summary>
		public Rectangle legsHitBoxRectangle
		{
			get
			{
				int left2 = (idleAnimation.FrameWidth - width) / 2 - 5;
				int left = (int)Math.Round(Position.X - sprite.Origin.X) +left2+15;
				int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y +40;
				if(flip == SpriteEffects.FlipHorizontally){
					return new Rectangle(left +3, top, localBounds.Width-23, localBounds.Height-40); 
				}else{
					return new Rectangle(left, top, localBounds.Width-23, localBounds.Height-40); }
			}
		}
		/// <summary>
		/// Built from level.Player's bounding box rather than this instance's: the part from 45 px
		/// below its top down to its bottom.
		/// </summary>
		public Rectangle PlayerFeet{
			get{
				return new Rectangle(	level.Player.BoundingRectangle.Left,level.Player.BoundingRectangle.Top + 45,
											level.Player.BoundingRectangle.Width,level.Player.BoundingRectangle.Height - 45);
			}
		}
		/// <summary>
		/// Upper-body box whose offsets depend on which tank texture the last Draw chose, that is,
		/// the aim band. Before any Draw, tank is null and the final branch applies.
		/// </summary>
		public Rectangle bodyHitBoxRectangle
		{
			get
			{   
				if(tank == TankDownDiag)
				{
					int left2 = (idleAnimation.FrameWidth - width) / 2 - 5;
					int left = (int)Math.Round(Position.X - sprite.Origin.X) +left2+15;
					int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                
					if(flip == SpriteEffects.FlipHorizontally){
						return new Rectangle(left-8, top + 10, localBounds.Width-22, localBounds.Height-40); 
					}else{
						return new Rectangle(left+12, top + 10, localBounds.Width-22, localBounds.Height-40); }
				}else if(tank == TankDown)
				{
					int left2 = (idleAnimation.FrameWidth - width) / 2 - 5;
					int left = (int)Math.Round(Position.X - sprite.Origin.X) +left2+15;
					int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                
					if(flip == SpriteEffects.FlipHorizontally){
						return new Rectangle(left-15, top + 21, localBounds.Width-14, localBounds.Height-59); 
					}else{
						return new Rectangle(left+8, top + 21, localBounds.Width-14, localBounds.Height-59); }
				}else if(tank == TankMiddle)
				{
					int left2 = (idleAnimation.FrameWidth - width) / 2 - 5;
					int left = (int)Math.Round(Position.X - sprite.Origin.X) +left2+15;
					int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                
					if(flip == SpriteEffects.FlipHorizontally){
						return new Rectangle(left+4, top + 6, localBounds.Width-29, localBounds.Height-41); 
					}else{
						return new Rectangle(left+4, top + 6, localBounds.Width-29, localBounds.Height-41); }
				}else if(tank == TankUpDiag)
				{
					int left2 = (idleAnimation.FrameWidth - width) / 2 - 5;
					int left = (int)Math.Round(Position.X - sprite.Origin.X) +left2+15;
					int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                
					if(flip == SpriteEffects.FlipHorizontally){
						return new Rectangle(left+4, top + 4, localBounds.Width-29, localBounds.Height-41); 
					}else{
						return new Rectangle(left+4, top + 4, localBounds.Width-29, localBounds.Height-41); }
				}else
				{
					int left2 = (idleAnimation.FrameWidth - width) / 2 - 5;
					int left = (int)Math.Round(Position.X - sprite.Origin.X) +left2+15;
					int top = (int)Math.Round(Position.Y - sprite.Origin.Y) + localBounds.Y;
                
					if(flip == SpriteEffects.FlipHorizontally){
						return new Rectangle(left+6, top + 7, localBounds.Width-28, localBounds.Height-40); 
					}else{
						return new Rectangle(left-2, top + 7, localBounds.Width-28, localBounds.Height-40); }
				}
			}
		}
		



		public void OnKilled(string killedBy)
		{
			// Calls while already dead return at once, so the effects and the death-message
			// counter fire once per death.
			if(!IsAlive){return;}
			level.game.hideMessage();
		
			getDeathMessage();
			// The death message fades in over 0.8 s on a cubic curve while the overlay alpha rises
			// linearly to 0.6.
			level.game.interpolators.Create(0.0f, 1.0f, 0.8f, Utility.InterpolatorScales.Cubic, delegate(Interpolator a){
				level.deathMsgFade = a.Value;
			});
			level.game.interpolators.Create(0.0f, 0.6f, 0.8f, Utility.InterpolatorScales.Linear, delegate(Interpolator a){ fade = new Color(fade, a.Value);});


			// Restart is allowed 0.5 s after death.
			level.game.timers.Create(0.5f, false, delegate(Utility.Timer a) {
				level.game.enableRestart = true;
			});
			// Body parts fly up at 450–500 px/s and spread ±130 px/s around the current horizontal
			// velocity, which is read here before velocity is zeroed below.
			this.bodyParts.InitialProperties.VelocityMin = new Vector3(-130 + Velocity.X, -500.00f, 0f);
			this.bodyParts.InitialProperties.VelocityMax = new Vector3(130 + Velocity.X, -450.00f, 0f);
			this.bodyParts.Emitter.PositionData.Position = new Vector3(position.X, position.Y, -1);

			bodyParts.Emitter.BurstParticles = 8;
			
			deathBurst.Emitter.Enabled = true;
			deathBurst.Enabled = true;
			deathBurst.Explode();
			deathBurst.Emitter.PositionData.Position = new Vector3(position.X, position.Y, -1);
			blood.Emitter.PositionData.Position = new Vector3(position.X, position.Y, -1);
			blood.Emitter.BurstParticles = 220;

			isAlive = false;
			velocity = Vector2.Zero;

			level.game.playDeathSound();
		}

		/// <summary>
		/// Draw scale of the body and tank; playerCenter and the prompt height also use it.
		/// </summary>
		public float playerScale = 0.4f;

		/// <summary>
		/// Picks the message for game.deathCount: 0..17 select Died1..Died18 and anything else
		/// Died19. The count then advances and wraps, so a count of 18 uses Died19 and becomes 19,
		/// which resets to 0.
		/// </summary>
		private void getDeathMessage(){
			switch(level.game.deathCount){
				case 0: level.game.Died=Died1; break;
				case 1: level.game.Died=Died2; break;
				case 2: level.game.Died=Died3; break;
				case 3: level.game.Died=Died4; break;
				case 4: level.game.Died=Died5; break;
				case 5: level.game.Died=Died6; break;
				case 6: level.game.Died=Died7; break;
				case 7: level.game.Died=Died8; break;
				case 8: level.game.Died=Died9; break;
				case 9: level.game.Died=Died10; break;
				case 10: level.game.Died=Died11; break;
				case 11: level.game.Died=Died12; break;
				case 12: level.game.Died=Died13; break;
				case 13: level.game.Died=Died14; break;
				case 14: level.game.Died=Died15; break;
				case 15: level.game.Died=Died16; break;
				case 16: level.game.Died=Died17; break;
				case 17: level.game.Died=Died18; break;
				default: level.game.Died=Died19; break;
			}
			level.game.deathCount+=1;
			if(level.game.deathCount > 18){
				level.game.deathCount = 0;
			}
		}

		/// <summary>
		/// The overlay fades to opaque black over 2 s, and then the win overlay is shown. On level
		/// 0, or when continuing a game, continueGame is also cleared.
		/// </summary>
		public void OnReachedExit()
		{
			if(!startExitProceedings)
				level.game.interpolators.Create(0.0f, 1.0f, 2.0f,
					delegate(Utility.Interpolator interp) { fade=new Color(0f,0f,0f,interp.Value); },
                delegate(Utility.Interpolator end)
                {

					if(level.game.levelIndex==0 || level.game.continueGame)
                    {
						level.game.continueGame=false;
						level.showWinOverlay = true;
					}else{
						level.showWinOverlay = true;
					}
                });
			startExitProceedings=true;
		}

		/// <summary>
		/// Draws the animated player.
		/// </summary>
		public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
		{
			// Recomputed here as in ApplyPhysics, so the drawn reticle follows the mouse position
			// at draw time.
			if(!level.game.usingKeyboard){
				reticlePosition = position + playerCenter + reticleRelativePosition;
			}
			else if(level.game.usingKeyboard){
				if(level.game.normalMouseMode){

					reticlePosition = new Vector2(	Mouse.GetState().X + level.cameraPosition, Mouse.GetState().Y + level.cameraPositionYAxis);
				}
				else{
					reticlePosition = new Vector2(	position.X + reticleRelativePositionMouse.X,position.Y - 30.5f + reticleRelativePositionMouse.Y);
				}
			}

			// Flip the sprite to face the reticle.
			if (reticleAngle != Math.PI/2 && reticleAngle != -Math.PI/2){
				// The facing follows which side the reticle is on: right leaves the sprite
				// unflipped (directionFacing -1), left flips it (1).
				if(Math.Cos(reticleAngle) > 0){
					flip = SpriteEffects.None;
					directionFacing = -1;
				}else{
					directionFacing = 1;
					flip = SpriteEffects.FlipHorizontally;
				}
			}
			if((startExitProceedings || !level.levelDoneLoading)){

				// The overlay reaches 2560 px to each side of the player, 1440 px above and 720 px
				// below.
				spriteBatch.Draw(level.fadeTexture, new Rectangle((int)this.position.X - 2560, (int)this.position.Y-1440, 5120, 2160), null, fade, 0, new Vector2(0, 0), SpriteEffects.None, 0.91f);
			}

			// Must run before the tank draw, since it also sets tank.
			Texture2D bodyPosition = getBodyPosition();
			
			if(IsAlive){

				// Legs are drawn by the animation player. Body, tank and reticle use layer depths
				// 0.89, 0.88 and 0.9, and body and tank share the same offset and origin so they
				// line up.
				sprite.Draw(gameTime, spriteBatch, Position, flip, level, 1);	

				spriteBatch.Draw(bodyPosition, Position-new Vector2(5,7), null, Color.White, 0.0f, sprite.Origin, playerScale, flip, 0.89f);
				spriteBatch.Draw(tank, Position-new Vector2(5,7), null, Color.White, 0.0f, sprite.Origin, playerScale, flip, 0.88f);

				spriteBatch.Draw(reticle, reticlePosition, null, Color.White, 0.0f, reticleOrigin, reticleScale, SpriteEffects.None, 0.9f);
			}
		}


		/// <summary>
		/// Chooses the body sprite and sets tank from the aim. The angle is folded into -90..90 so
		/// left-side aims mirror right-side ones, then negated when facing left. For example,
		/// aiming at 135° folds to -45°, facing left makes it 45°, and that selects the up-diagonal
		/// pair.
		/// </summary>
		private Texture2D getBodyPosition()
		{
			float angle = MathHelper.ToDegrees(MathHelper.WrapAngle((float)reticleAngle));
			if(angle > 90){
				angle -= 180;
			}
			else if(angle < -90){
				angle +=180;
			}
			if(directionFacing==1){
				angle*=-1;
			}

			Texture2D returnVal;

			// Bands in degrees: above 55 up, above 19 up-diagonal, above -17 middle, above -78
			// down-diagonal, otherwise down.
			if(angle > 55){

				if(!packLightOn){returnVal =BodyUpCanJump;}
				else{returnVal = BodyUpNoJump;}
				tank =TankUp;

			}else if(angle > 19){

				if(!packLightOn){returnVal =BodyUpDiagCanJump;}
				else{returnVal = BodyUpDiagNoJump;}
				tank =TankUpDiag;

			}else if(angle > -17){

				if(!packLightOn){returnVal =BodyMiddleCanJump;}
				else{returnVal = BodyMiddleNoJump;}
				tank =TankMiddle;

			}else if(angle > -78){

				if(!packLightOn){returnVal =BodyDownDiagCanJump;}
				else{returnVal = BodyDownDiagNoJump;}
				tank =TankDownDiag;

			}else{

				if(!packLightOn){returnVal =BodyDownCanJump;}
				else{returnVal = BodyDownNoJump;}
				tank =TankDown;

			}

			// Two edge cases force a sprite: facing right with the raw wrapped angle below -90
			// uses the straight-down pair, and facing left with the folded angle exactly -90 uses
			// the straight-up pair.
			if(directionFacing == -1){
				if(-90 > MathHelper.ToDegrees(MathHelper.WrapAngle((float)reticleAngle))){


					if(!packLightOn){returnVal =BodyDownCanJump;}
					else{returnVal = BodyDownNoJump;}
					tank =TankDown;

				}
			}else{
				if(angle == -90){

					if(!packLightOn){returnVal =BodyUpCanJump;}
					else{returnVal = BodyUpNoJump;}
					tank =TankUp;

				}
			}
			return(returnVal);
		}

		/// <summary>
		/// Draws the current prompt 60 px above the scaled sprite height over the player. As
		/// interpolationState goes from 0 to 1, the icon makes one full turn and grows to
		/// maxButtonScale.
		/// </summary>
		private void drawButtons(GameTime gameTime,SpriteBatch spriteBatch){
			if(buttonShowing=="A"){
				spriteBatch.Draw(
					AButton,
					position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
					null,
					Color.White,
					interpolationState * MathHelper.Pi * 2,
					new Vector2(AButton.Width / 2f, AButton.Height / 2f),
					interpolationState * maxButtonScale,
					SpriteEffects.None,
					0.9f);
			}	
			if(buttonShowing=="X"){
				spriteBatch.Draw(
					XButton,
					position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
					null,
					Color.White,
					interpolationState * MathHelper.Pi * 2,
					new Vector2(XButton.Width / 2f, XButton.Height / 2f),
					interpolationState * maxButtonScale,
					SpriteEffects.None,
					0.9f);
			}	
			if(buttonShowing=="RBumper"){
				spriteBatch.Draw(
					RBumper,
					position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
					null,
					Color.White,
					interpolationState * MathHelper.Pi * 2,
					new Vector2(RBumper.Width / 2f, RBumper.Height / 2f),
					interpolationState * maxButtonScale,
					SpriteEffects.None,
					0.9f);
			}	
			if(buttonShowing=="RTrigger"){
				spriteBatch.Draw(
					RTrigger,
					position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
					null,
					Color.White,
					interpolationState * MathHelper.Pi * 2,
					new Vector2(RTrigger.Width / 2f, RTrigger.Height / 2f),
					interpolationState * maxButtonScale,
					SpriteEffects.None,
					0.9f);
			}	
			if(buttonShowing=="LBumper"){
				spriteBatch.Draw(
					LBumper,
					position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
					null,
					Color.White,
					interpolationState * MathHelper.Pi * 2,
					new Vector2(LBumper.Width / 2f, LBumper.Height / 2f),
					interpolationState * maxButtonScale,
					SpriteEffects.None,
					0.9f);
			}	
			if(buttonShowing=="LTrigger"){
				spriteBatch.Draw(
					LTrigger,
					position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
					null,
					Color.White,
					interpolationState * MathHelper.Pi * 2,
					new Vector2(LTrigger.Width / 2f, LTrigger.Height / 2f),
					interpolationState * maxButtonScale,
					SpriteEffects.None,
					0.9f);
			}	
			if(buttonShowing=="LThumb"){
				// All three stick images use the plain stick's size as their origin.
				if(LStickState == "Summon" || LStickState =="unSummon"){
					spriteBatch.Draw(
						LThumb,
						position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
						null,
						Color.White,
						interpolationState * MathHelper.Pi * 2,
						new Vector2(LThumb.Width / 2f, LThumb.Height / 2f),
						interpolationState * maxButtonScale,
						SpriteEffects.None,
						0.9f);
				}else if(LStickState == "AnimateL"){
												spriteBatch.Draw(
						LThumbL,
						position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
						null,
						Color.White,
						interpolationState * MathHelper.Pi * 2,
						new Vector2(LThumb.Width / 2f, LThumb.Height / 2f),
						interpolationState * maxButtonScale,
						SpriteEffects.None,
						0.9f);
				}else if(LStickState == "AnimateR"){
												spriteBatch.Draw(
						LThumbR,
						position - new Vector2(0f, this.sprite.Animation.FrameHeight * playerScale + 60),
						null,
						Color.White,
						interpolationState * MathHelper.Pi * 2,
						new Vector2(LThumb.Width / 2f, LThumb.Height / 2f),
						interpolationState * maxButtonScale,
						SpriteEffects.None,
						0.9f);
				}
			}
		}
		/// <summary>
		/// Grows the stick prompt in. After a further 0.4 s, a repeating 0.4 s timer alternates the
		/// left and right stick images.
		/// </summary>
		public void showLThumb(float length){
			LStickState = "Summon";
			int count = 1;
			level.game.interpolators.Create(0f,1f,delegate(Interpolator i){interpolationState = i.Value;},delegate(Interpolator end){
				level.game.timers.Create(0.4f,false,delegate(Utility.Timer a){stickTimer = level.game.timers.Create(0.4f, true, delegate(Utility.Timer z){
							// count starts at 1, so the first tick makes it 2 and shows
							// "AnimateR", the next shows "AnimateL", and so on.
							count+=1; if((count & 1) == 0){LStickState = "AnimateR";}else{LStickState = "AnimateL";}
				});
				// A non-zero length schedules hideLThumb that many seconds after the alternation
				// starts; zero keeps the prompt up.
				if(length !=0){
					level.game.timers.Create(length,false,delegate(Utility.Timer c){hideLThumb();});
				}});
			});
		}

		/// <summary>
		/// Stops the alternation and shows the plain stick. After 0.4 s it shrinks the prompt and
		/// then clears buttonShowing.
		/// </summary>
		public void hideLThumb(){
			stickTimer.Stop();
			LStickState = "unSummon";
			level.game.timers.Create(0.4f,false,delegate(Utility.Timer a){level.game.interpolators.Create(1f,0f,delegate(Interpolator i){interpolationState = i.Value;},delegate(Interpolator end){buttonShowing = "none";});});
		}

		/// <summary>
		/// Names the prompt and grows it in; "LThumb" also starts the stick animation. A non-zero
		/// length hides the prompt that many seconds after it is fully shown.
		/// </summary>
		public void showButton(string showButton, float length)
		{
			buttonShowing = showButton;
			if(buttonShowing == "LThumb"){
				showLThumb(length);
			}
			level.game.interpolators.Create(0f,1f,delegate(Interpolator i){interpolationState = i.Value;},delegate(Interpolator end){
				if(length !=0){
					level.game.timers.Create(length,false,delegate(Utility.Timer a){hideButton();});
				}
				});
		}
		/// <summary>
		/// Shrinks the prompt to nothing, then clears buttonShowing so drawButtons stops drawing
		/// it.
		/// </summary>
		public void hideButton()
		{
			level.game.interpolators.Create(1f,0f,delegate(Interpolator i){interpolationState = i.Value;},delegate(Interpolator end){
				buttonShowing = "none";
				});
		}
	}
}
