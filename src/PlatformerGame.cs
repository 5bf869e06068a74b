/*
 * Runs the game's top-level loop: it reads startup switches, sets up the graphics device and a
 * 16:9 letterboxed viewport, loads shared content, and then moves between a splash screen, a
 * typed-out start screen, story ("plot") screens and level play. Update handles input, timers,
 * interpolators and particles and passes play to the current Level; Draw picks which screen to
 * render from the playingLevel, showingStartupScreen and showingPlot flags. Progress (level index,
 * farthest level, hard mode flags, mouse mode) is written to and read from an XML file through
 * Global.SaveDevice. Many transitions are timer or interpolator callbacks that flip these shared
 * flags, so killing those collections on restart or level load cancels any pending transition.
 * SFXManager keeps the sound instances it starts so they can be stopped or re-volumed together.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
using System.Xml.Serialization;
using Utility;
using System.Collections.Generic;
using DPSF;
using System.Text;
using System.Runtime.InteropServices;

namespace PriraRia
{
    /// <summary>
    /// The framework calls LoadContent once and then Update and Draw every frame. Most state sits
    /// in public fields, and the Level built in LoadNextLevel receives this instance, which this
    /// class also reaches through level.game.
    /// </summary>
    public class PlatformerGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Returns a native handle; IntPtr.Zero is treated as failure and makes the constructor
        /// request Exit.
        /// </summary>
        [DllImport("steamInterop.dll")]
        private static extern IntPtr initializeSteam();


        /// <summary>
        /// The name is passed as a StringBuilder, which the interop layer marshals as a native
        /// character buffer, together with the handle returned by initializeSteam.
        /// </summary>
        [DllImport("steamInterop.dll")]
        public static extern void unlockAchievement(StringBuilder AchievementName, IntPtr instance);

        /// <summary>
        /// Called only from the finalizer, with the handle stored in SteamAccess.
        /// </summary>
        [DllImport("steamInterop.dll")]
        public static extern void shutDownProgram(IntPtr instance);

        /// <summary>
        /// Pumped from Update on every frame in which the window is active.
        /// </summary>
        [DllImport("steamInterop.dll")]
        public static extern void SteamCallBacks();

        /// <summary>
        /// xOffSet and yOffset are the origin of the control-hint HUD; every icon in drawNoobHud is
        /// placed relative to them, so changing these two values moves the whole strip.
        /// </summary>
        public float xOffSet = 100;
        public float yOffset = 40;

        /// <summary>
        /// When true, drawNoobHud is skipped and the out-of-Grav-Wells message uses its three-well
        /// wording; the value is saved and loaded.
        /// </summary>
        public bool hardMode;
        /// <summary>
        /// Only copied to and from the save data in this class.
        /// </summary>
        public bool hardModeEnabled;
        /// <summary>
        /// Raised by LoadNextLevel whenever a higher existing level is loaded, except for index
        /// 999.
        /// </summary>
        public int farthestLevel;

        // Game Stats
        public bool showLevelTime = false;
        /// <summary>
        /// Seconds spent in the current level while it is unpaused; reset to 0 when the next level
        /// loads and shown by drawTimeHud when showLevelTime is set.
        /// </summary>
        public float levelTime = 0;
        public int deathCount;
        /// <summary>
        /// Set to 0 when the start screen is left and whenever a level is won.
        /// </summary>
        public int savePoint;

        /// <summary>
        /// Feeds TargetElapsedTime: 10,000,000 ticks per second / 60 = 166,666 ticks, about 16.67
        /// ms per fixed step.
        /// </summary>
        private const int TargetFrameRate = 60;

        // Resolution:
        public const int BackBufferWidth = 1280;
        /// <summary>
        /// 1280x720 is the reference layout. HUD coordinates and the center field assume it, and
        /// InitializeGame and altTabGame cap larger letterbox viewports to this size.
        /// </summary>
        public const int BackBufferHeight = 720;
        /// <summary>
        /// Gates both the hint HUD drawing and the per-frame button tinting in HandleInput.
        /// </summary>
        public bool showHud;
        /// <summary>
        /// Set by -window or -720window. When false, the constructor requests fullscreen and
        /// preDraw clears two viewports.
        /// </summary>
        public bool windowedMode = false;
        /// <summary>
        /// Set when the start screen is left with a key or mouse button. It selects keyboard and
        /// mouse icons in the HUD and stops gamepad Start and A from pausing or continuing in
        /// HandleInput.
        /// </summary>
        public bool usingKeyboard;

        // Rendering:
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;
        /// <summary>
        /// The 9f makes this a float division; 16 / 9 in integers would give 1.
        /// </summary>
        private const float targetAspectRatio = 16 / 9f;

        // Player Saving/Loading
        public string fileName;

        // Game states
        bool wasContinuePressed;
        /// <summary>
        /// LoadNextLevel sets this; Draw reaches the splash, plot and start-screen branches only
        /// while it is false, and finalPlotUpdate sets it back to true after a plot fades out.
        /// </summary>
        public bool playingLevel = false;
        /// <summary>
        /// gameIsPaused and gameJustPaused are set together; Update shows the pause screen and
        /// pauses timers once when both are true, then clears gameJustPaused so this happens only
        /// once per pause.
        /// </summary>
        public bool gameIsPaused = false;
        public bool gameJustPaused = false;
        /// <summary>
        /// The previous frame's IsActive. A change from false to true runs altTabGame to rebuild
        /// the fullscreen viewport after focus returns.
        /// </summary>
        private bool wasActive = true;
        /// <summary>
        /// Restored by both LoadSettings and LoadGame and written by SerializeSaveData.
        /// </summary>
        public bool normalMouseMode = true;
        /// <summary>
        /// Latch for the pause input: while the pause button or key stays held, it keeps
        /// HandleInput from pausing again on every frame.
        /// </summary>
        public bool isPausing = false;
        /// <summary>
        /// DrawSplashScreen and DrawStartScreen run InitializeGame on their first call and set
        /// this. RestartGame clears it so the viewport and the typed title are rebuilt.
        /// </summary>
        public bool gameIsInitialized = false;
        /// <summary>
        /// hideAntiCtrls, hideGravCtrls and hideSuitCtrls each suppress one group of hint icons in
        /// drawNoobHud.
        /// </summary>
        public bool hideAntiCtrls;
        public bool hideGravCtrls;
        public bool hideSuitCtrls;

        // Level Reset
        public bool loadNextLevel = false;
        public bool continueGame = false;
        /// <summary>
        /// Must be true, together with a dead player, for the continue input to start a new life;
        /// it is cleared when used.
        /// </summary>
        public bool enableRestart = false;

        // Global text
        string Text = "";
        /// <summary>
        /// InitializeStartGameScreen reveals this one character at a time, so the embedded newlines
        /// count toward its length.
        /// </summary>
        public string title = "Defy Gravity Extended\nHarbor Lane Studio\nA Sam Rivers Game\nPress any key to continue";
        /// <summary>
        /// exitText, exitText2 and exitText3 appear on the level-16 plot screen. Each has its own
        /// fade colour, which setupFinalPlotDraw raises and RestartGame resets to alpha 0.
        /// </summary>
        public string exitText = "Only the twelve Master Gravitymancers have ever descended this deep into the gauntlet.";
        Color exitTextFade = new Color(Color.White, 0);
        public string exitText2 = "Beyond this point things get much more difficult.";
        Color exitTextFade2 = new Color(Color.White, 0);
        public string exitText3 = "Prepare yourself for the challenge ahead.";
        Color exitTextFade3 = new Color(Color.White, 0);
        string text1 = "Press";
        /// <summary>
        /// Drawn under the plot image on the level-0 plot screen at alpha plotTextFade.
        /// </summary>
        public string plotText = "The Gauntlet.  Where Gravitymancers come to test their mettle and prove themselves.";

        // Player name
        public string playerName = "Jordan";

        // Save & Load
        public readonly XmlSerializer serializer = new XmlSerializer(typeof(SaveGameData));

        /// <summary>
        /// Set back to true on restart and whenever a level is won.
        /// </summary>
        public bool firstTimePlayingLevel = true;
        /// <summary>
        /// The performance level to load at the beginning of the game.
        /// -1 indicates no level is being played.
        /// </summary>
        public int levelIndex = -1;

        /// <summary>
        /// These seven tints are drawn over the matching hint icons; noobHudColors sets each to
        /// orange while its gamepad button is held and to white otherwise.
        /// </summary>
        public Color createGravColor = Color.White;
        public Color destroyGravColor = Color.White;
        public Color createAntiColor = Color.White;
        public Color destroyAntiColor = Color.White;
        public Color jumpColor = Color.White;
        public Color antiGravSuitTapColor = Color.White;
        public Color antiGravSuitToggleColor = Color.White;

        // Resolution settings
        public float spriteScale = 1;
        /// <summary>
        /// Passed to SpriteBatch.Begin whenever otherResolution is set, so all 1280x720 layout
        /// coordinates are scaled to the actual viewport.
        /// </summary>
        public Matrix SpriteScale = Matrix.CreateScale(1, 1, 1); // Scale everything
        /// <summary>
        /// otherResolution is set when the display is narrower than 1280 or the letterbox comes out
        /// at exactly 1920x1080; otherResolution2 marks only the 1920x1080 case.
        /// </summary>
        public bool otherResolution;
        public bool otherResolution2;
        /// <summary>
        /// Background music playlist. songIndex moves forward after each new track and wraps to 0
        /// once it passes the last entry.
        /// </summary>
        public List<Song> songs = new List<Song>();
        public int songIndex;

        // World-specific variables:
        public Color levelColor = Color.White;

        // Message Variables:
        public Vector2 MessagePosition = Vector2.Zero;

        // Plot Vars:
        private float plotTextFade = 0;
        /// <summary>
        /// showingPlot selects the plot branch of Draw. startShowingPlot is a one-shot request that
        /// updatePlot consumes to schedule that plot's sounds and fades. showingStartupScreen
        /// selects the splash branch.
        /// </summary>
        public bool showingPlot = false;
        public bool startShowingPlot = false;
        public bool showingStartupScreen = false;
        private Random random = new Random();

        // Textures:
        public SpriteFont hudFont;
        public SpriteFont plotFont;
        public SpriteFont bigHudFont;
        public SpriteFont menuFont;
        Texture2D winOverlay;
        Texture2D status;
        /// <summary>
        /// A 1x1 texture filled with a half-transparent magenta pixel in LoadContent.
        /// </summary>
        public Texture2D rectTex;
        public Rectangle gravRect, antiRect;
        public Texture2D gravHud, antiHud;
        /// <summary>
        /// Plot-skip state. 0 means armed, any value above 1.1 ends the plot, and -20 marks that
        /// the end has already been triggered so further input is ignored.
        /// </summary>
        float timeHeldEndPlot = 0;

        // Textures for hud:
        public Texture2D Move, Aim, Jump, AntisuitTap, AntisuitToggle;
        public Texture2D CreateGrav, DestroyGrav, CreateAnti, DestroyAnti;
        public Texture2D Abutton, Bbutton, Xbutton, R2, R1, L2, L1, LStick, RStick, mouse, leftClick, rightClick;
        public Texture2D Ekey, Qkey, Akey, Dkey, Skey, Shiftkey, Spacekey, Wkey;

        //Splash Screen
        public Texture2D splashTexture;
        /// <summary>
        /// Splash alpha, driven from 0 to 1 and back to 0 by the interpolators set up in
        /// initializeSplash.
        /// </summary>
        float splashFade = 0;

        // Sound:
        public SoundEffect dblJump1, Jump1, Bounce, gravGunFire, gravGunEmpty, gravGunReload, useDoor1, openDoor;
        public SoundEffect activateAnti, deactivateAnti;
        public SoundEffect introSound, finalSound;
        /// <summary>
        /// Seconds since the last track was started. Once it passes 120, the next level win starts
        /// a new song.
        /// </summary>
        private float musicTimer = 0;

        public SoundEffect clank1, clank2, clank3, clank4;
        private SoundEffect death1, death2, death3, death4;
        public SoundEffect formWell;
        private SoundEffect Fire;
        /// <summary>
        /// firstSong plays the intro sound on the level-0 plot and finalSong plays the heartbeat on
        /// the level-16 plot; keeping them in SFXManager lets RestartGame and the music code stop
        /// them.
        /// </summary>
        SFXManager firstSong;
        SFXManager finalSong;

        // Level
        private Level level;

        public GamePadState oldGamePadState;
        public KeyboardState oldKeyboardState;
        public MouseState oldMouseState;
        /// <summary>
        /// gamepadState, keyboardState and mouseState are refreshed by HandleInput and getPlotInput
        /// before they are read.
        /// </summary>
        public GamePadState gamepadState;
        public KeyboardState keyboardState;
        public MouseState mouseState;
        /// <summary>
        /// Background number, rerolled to 0-6 by setBackground before each level load.
        /// </summary>
        public int currentBG;

        public bool isSteam;

        //Achievements
        public String Died;
        /// <summary>
        /// Text drawn by drawMessage; set through showMessage.
        /// </summary>
        public string Message;


        //Controller
        public PlayerIndex controllingPlayer;

        //Reset
        bool justReset = false;
        /// <summary>
        /// Assigned only when a level-0 plot starts; updatePlot forces it to tick when the plot end
        /// is triggered.
        /// </summary>
        Timer plotTimer;


        /// <summary>
        /// These three collections are advanced once per frame in Update in every game state.
        /// Splash, title typing, plot fades and message fades are all chains of callbacks held in
        /// them.
        /// </summary>
        public TimerCollection timers = new TimerCollection();
        public InterpolatorCollection interpolators = new InterpolatorCollection();
        public ParticleSystemManager particleSystemManager = new ParticleSystemManager();

        //Controller Buttons
        private const Buttons ContinueButton = Buttons.A;

        /// <summary>
        /// Set by the plot timeouts or by skip input; updatePlot consumes it to start the fade out
        /// of the plot.
        /// </summary>
        public bool triggerPlotEnd = false;

        // View Port vars
        public Vector2 center;
        /// <summary>
        /// viewport1 covers the whole fullscreen back buffer and viewport2 is the centered 16:9
        /// area; preDraw clears both and leaves viewport2 active.
        /// </summary>
        public Viewport viewport1, viewport2;
        /// <summary>
        /// Handle from initializeSteam, passed to the native calls.
        /// </summary>
        public IntPtr SteamAccess;

        // Version Vars
        public bool window720 = false;

        // Args
        public string[] startupArgs;

        /// <summary>
        /// Set when LoadSettings loads a save file without an exception.
        /// </summary>
        public bool saveGameExists = false;

        /// <summary>
        /// Field initializers, including saveGameAccess and musicAccess = true, run before this
        /// body, so the switches parsed here override them.
        /// </summary>
        public PlatformerGame(string[] args)
        {
            startupArgs = args;
            // Each argument is compared exactly and case-sensitively; unknown arguments are
            // ignored. -720window turns on windowed mode as well as the 1280x720 size.
            foreach(string a in startupArgs)
            {
                if (a == "-window")
                {
                    windowedMode = true;
                }
                if (a == "-nomusic")
                {
                    musicAccess = false;
                }
                if (a == "-nosave")
                {
                    saveGameAccess = false;
                }
                if (a == "-720window")
                {
                    window720 = true;
                    windowedMode = true;
                }
            }
            // On a zero handle Exit only requests shutdown; the rest of the constructor still
            // runs.
            SteamAccess = initializeSteam();

            if (SteamAccess == IntPtr.Zero)
            {
                this.Exit();
            }
            if (windowedMode)
            {
                if (window720)
                {
                    // A 1280x720 window.
                    graphics = new GraphicsDeviceManager(this)
                    {
                        PreferredBackBufferWidth = BackBufferWidth,
                        PreferredBackBufferHeight = BackBufferHeight,
                        IsFullScreen = false
                    };

                }
                else
                {
                    // A window the size of the current desktop mode.
                    graphics = new GraphicsDeviceManager(this)
                    {
                        PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width,
                        PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height,
                        IsFullScreen = false
                    };

                }
            }
            else
            {
                // Fullscreen at the current desktop resolution. The viewport is letterboxed later
                // in InitializeGame.
                graphics = new GraphicsDeviceManager(this)
                {
                    PreferredBackBufferWidth = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width,
                    PreferredBackBufferHeight = GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Height,
                    IsFullScreen = true
                };
            }


            // All Content.Load paths below are relative to this folder.
            Content.RootDirectory = "Content";

            // Reset mouse state to center of viewport
            Mouse.WindowHandle = Window.Handle;

            // 60 fps - stops speed from accelerating
            TargetElapsedTime = TimeSpan.FromTicks(10 * 1000 * 1000 / TargetFrameRate);

            // Particle System setup:
            particleSystemManager.UpdatesPerSecondIsEnabled = true;
            // Matches the particle update rate to the 60 fps fixed step.
            particleSystemManager.UpdatesPerSecond = 60;

        }

        /// <summary>
        /// Writes into the "gravity" container under fileName, with SerializeSaveData filling the
        /// stream. It does nothing under -nosave, and any exception is discarded so level loading
        /// carries on.
        /// </summary>
        private void SaveGame()
        {
            if (!saveGameAccess)
                return;
            try
            {
                Global.SaveDevice.Save("gravity", fileName, SerializeSaveData);
            }
            catch
            {

            }
        }

        /// <summary>
        /// The five persisted fields are copied into Global.saveData before serializing, so the
        /// file holds the values current at save time.
        /// </summary>
        void SerializeSaveData(Stream stream)
        {
            if (!saveGameAccess)
                return;
            Global.saveData.levelIndex = levelIndex;
            Global.saveData.hardMode = hardMode;
            Global.saveData.normalMouseMode = normalMouseMode;
            Global.saveData.farthestLevel = farthestLevel;
            Global.saveData.hardModeEnabled = hardModeEnabled;
            serializer.Serialize(stream, Global.saveData);
        }

        /// <summary>
        /// Reads the save file only to restore normalMouseMode; StartScreenInput calls it after
        /// LoadSaveSystem, which must already have set fileName and SaveDevice. On a load exception
        /// it restarts only when a level exists, because RestartGame uses the level.
        /// </summary>
        public void LoadSettings()
        {
            if (!saveGameAccess)
                return;
            if (Global.SaveDevice != null && Global.SaveDevice.FileExists("gravity", fileName))
            {
                try
                {
                    Global.SaveDevice.Load("gravity", fileName, DeserializeSaveData);
                    saveGameExists = true;
                }
                catch
                {
                    if (level != null)
                        RestartGame();
                }

                normalMouseMode = Global.loadData.normalMouseMode;
            }
        }

        /// <summary>
        /// Restores all five saved fields. The restored levelIndex is the level being loaded when
        /// the save was written, and LoadNextLevel increments before loading, so a saved 5 leads
        /// next to Levels/6.txt.
        /// </summary>
        public void LoadGame()
        {
            if (!saveGameAccess)
                return;
            if (Global.SaveDevice != null && Global.SaveDevice.FileExists("gravity", fileName))
            {
                try
                {
                    Global.SaveDevice.Load("gravity", fileName, DeserializeSaveData);
                }
                catch
                {
                    RestartGame();
                }

                // load all values.
                levelIndex = Global.loadData.levelIndex;
                hardMode = Global.loadData.hardMode;
                normalMouseMode = Global.loadData.normalMouseMode;
                farthestLevel = Global.loadData.farthestLevel;
                hardModeEnabled = Global.loadData.hardModeEnabled;
            }
        }

        /// <summary>
        /// Replaces Global.loadData with the deserialized object; the callers read their fields
        /// from there.
        /// </summary>
        private void DeserializeSaveData(Stream stream)
        {
            if (!saveGameAccess)
                return;
            Global.loadData = (SaveGameData)serializer.Deserialize(stream);
        }

        /// <summary>
        /// Runs when the window regains focus. In fullscreen it toggles fullscreen off and on to
        /// restore the device, then recomputes the centered 16:9 viewport. Example: on a 1280x1024
        /// buffer the height is 720, the width stays 1280 and the viewport sits at X 0, Y 512 - 360
        /// = 152.
        /// </summary>
        public void altTabGame()
        {

            if (!windowedMode)
            {
                graphics.ToggleFullScreen();
                graphics.ToggleFullScreen();

                int backBufferWidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
                // Adding 0.5 before the int cast rounds to the nearest pixel: 1920 / 1.7778 + 0.5
                // gives 1080.
                int backBufferHeight = (int)(backBufferWidth / targetAspectRatio + 0.5f);

                // For screens wider than 16:9 the height is kept and the width is derived instead:
                // a 2560x1080 buffer gives a 1920x1080 viewport.
                if (backBufferHeight > GraphicsDevice.PresentationParameters.BackBufferHeight)
                {
                    backBufferHeight = GraphicsDevice.PresentationParameters.BackBufferHeight;
                    backBufferWidth = (int)(backBufferHeight * targetAspectRatio + 0.5f);
                }
                // When both sides exceed the reference size, the viewport is capped at 1280x720
                // and centered, leaving a black border.
                if (backBufferWidth > BackBufferWidth && backBufferHeight > BackBufferHeight)
                {
                    backBufferWidth = BackBufferWidth;
                    backBufferHeight = BackBufferHeight;
                }
                //Converts back to integers, for pixel sizes and various other things.
                GraphicsDevice.Viewport = new Viewport
                {
                    X = GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - backBufferWidth / 2,
                    Y = GraphicsDevice.PresentationParameters.BackBufferHeight / 2 - backBufferHeight / 2,
                    Width = backBufferWidth,
                    Height = backBufferHeight,
                    MinDepth = 0,
                    MaxDepth = 1
                };
                // Clear to black to remove any border changes
                GraphicsDevice.Clear(Color.Black);
            }
        }

        /// <summary>
        /// Runs from the first splash or start-screen draw, once the back buffer size is known. It
        /// sets the sprite scale flags and builds viewport1 and viewport2. Because LoadContent runs
        /// before the first Draw, the font choice there sees these flags before this method sets
        /// them.
        /// </summary>
        private void InitializeGame()
        {

            // Displays narrower than 1280 shrink all sprites: a viewport 1024 wide gives
            // spriteScale 1024 / 1280 = 0.8.
            if (GraphicsAdapter.DefaultAdapter.CurrentDisplayMode.Width < BackBufferWidth)
            {
                otherResolution = true;
                spriteScale = GraphicsDevice.Viewport.Width / (float)BackBufferWidth;
                SpriteScale = Matrix.CreateScale(spriteScale, spriteScale, 0);

            }
            // Work out how much we need to scale our graphics to fill the screen:
            if (!windowedMode)
            {
                // In fullscreen, viewport1 first spans the entire back buffer so preDraw can clear
                // the border area outside the letterbox.
                GraphicsDevice.Viewport = new Viewport
                {
                    X = 0,
                    Y = 0,
                    Width = GraphicsDevice.PresentationParameters.BackBufferWidth,
                    Height = GraphicsDevice.PresentationParameters.BackBufferHeight,
                    MinDepth = 0,
                    MaxDepth = 1
                };
                viewport1 = GraphicsDevice.Viewport;
                // Clear to black to remove any border changes
                GraphicsDevice.Clear(Color.Black);
            }
            // Same 16:9 fit as in altTabGame: the width is kept and the height derived, unless
            // that height does not fit.
            int backBufferWidth = GraphicsDevice.PresentationParameters.BackBufferWidth;
            int backBufferHeight = (int)(backBufferWidth / targetAspectRatio + 0.5f);
            if (backBufferHeight > GraphicsDevice.PresentationParameters.BackBufferHeight)
            {
                backBufferHeight = GraphicsDevice.PresentationParameters.BackBufferHeight;
                backBufferWidth = (int)(backBufferHeight * targetAspectRatio + 0.5f);
            }
            // An exact 1920x1080 fit keeps the full area and scales sprites by the current
            // viewport width / 1280, which is 1.5 when that viewport is the full 1920-wide buffer.
            if (backBufferWidth == 1920 && backBufferHeight == 1080)
            {
                otherResolution = true;
                otherResolution2 = true;
                spriteScale = GraphicsDevice.Viewport.Width / (float)BackBufferWidth;
                SpriteScale = Matrix.CreateScale(spriteScale, spriteScale, 0);
            }
            else if (backBufferWidth > BackBufferWidth && backBufferHeight > BackBufferHeight)
            {
                backBufferWidth = BackBufferWidth;
                backBufferHeight = BackBufferHeight;
            }

            //Converts back to integers, for pixel sizes and various other things.
            GraphicsDevice.Viewport = new Viewport
            {
                X = GraphicsDevice.PresentationParameters.BackBufferWidth / 2 - backBufferWidth / 2,
                Y = GraphicsDevice.PresentationParameters.BackBufferHeight / 2 - backBufferHeight / 2,
                Width = backBufferWidth,
                Height = backBufferHeight,
                MinDepth = 0,
                MaxDepth = 1
            };
            // Saved so preDraw can switch back to this letterbox after clearing the full buffer.
            viewport2 = GraphicsDevice.Viewport;
            // Clear to black to remove any border changes
            GraphicsDevice.Clear(Color.Black);
        }

        /// <summary>
        /// Starts two timer chains that both write Text. One blinks a trailing underscore every
        /// 0.25 s and stops after more than 100 ticks, about 25 s. The other starts after 0.01 s
        /// and reveals one more character of title every 0.1 s.
        /// </summary>
        private void InitializeStartGameScreen()
        {
            Text = "";
            int ticks = 0;
            timers.Create(.25f, true, timer =>
            {
                if (!Text.EndsWith("_"))
                {
                    Text += "_";
                }
                else
                {
                    Text = Text.TrimEnd('_');
                }

                ticks++;
                if (ticks > 100)
                {
                    timer.Stop();
                }
            });
            timers.Create(.01f, false, timer3 =>
            {
                timers.Create(.1f, true, timer2 =>
                {
                    // The cursor is stripped before measuring, so progress is counted in title
                    // characters and each Substring drops any cursor until the blink timer adds it
                    // again.
                    int realLength = Text.TrimEnd('_').Length;
                    // Length 12 here includes any trailing cursor. At that point typing pauses,
                    // and a one-shot timer 1.3 s later rewrites the same prefix and resumes the
                    // repeating timer.
                    if (Text.Length == 12)
                    {
                        timer2.Pause();
                        timers.Create(1.3f, false, a =>
                        {
                            Text = title.Substring(0, realLength + 1);
                            timer2.Resume();
                        });
                    }
                    // Once the whole title is shown, the typing timer stops and Text stays fixed
                    // apart from the blinking cursor.
                    if (realLength != title.Length)
                    {
                        Text = title.Substring(0, realLength + 1);
                    }
                    else
                    {
                        timer2.Stop();
                    }
                });
            });
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Load Sprites:
            spriteBatch = new SpriteBatch(GraphicsDevice);
            // Needs GraphicsDevice, which exists by the time LoadContent is called.
            rectTex = new Texture2D(GraphicsDevice, 1, 1);
            Color[] data = { new Color(1f, 0f, 1f, .5f) };
            rectTex.SetData(data);
            //huds
            gravHud = Content.Load<Texture2D>("hud/grav");
            antiHud = Content.Load<Texture2D>("hud/anti");

            // Load Sounds:
            dblJump1 = Content.Load<SoundEffect>("Sounds/doublejump/jetpack");
            Bounce = Content.Load<SoundEffect>("Sounds/stomp");
            Fire = Content.Load<SoundEffect>("Sounds/cannon/Fire");
            Jump1 = Content.Load<SoundEffect>("Sounds/jump/jump1");

            useDoor1 = Content.Load<SoundEffect>("Sounds/useDoor/end");

            openDoor = Content.Load<SoundEffect>("Sounds/useDoor/open");

            clank1 = Content.Load<SoundEffect>("Sounds/clank/clank1");
            clank2 = Content.Load<SoundEffect>("Sounds/clank/clank2");
            clank3 = Content.Load<SoundEffect>("Sounds/clank/clank3");
            clank4 = Content.Load<SoundEffect>("Sounds/clank/clank4");

            activateAnti = Content.Load<SoundEffect>("Sounds/antiGravSuit/antiUp");
            deactivateAnti = Content.Load<SoundEffect>("Sounds/antiGravSuit/de-anti");

            formWell = Content.Load<SoundEffect>("Sounds/gravwell/well");

            gravGunFire = Content.Load<SoundEffect>("Sounds/gravgun/fire");
            gravGunEmpty = Content.Load<SoundEffect>("Sounds/gravgun/click");

            death1 = Content.Load<SoundEffect>("Sounds/death/Die5");

            // Load Fonts:
            winOverlay = Content.Load<Texture2D>("Overlays/you_win");
            // The smaller HUD font is chosen only when otherResolution is set and otherResolution2
            // is not; every other case uses the full Hud font.
            if (otherResolution)
            {
                if (otherResolution2)
                {
                    hudFont = Content.Load<SpriteFont>("Fonts/Hud");
                }
                else
                {
                    hudFont = Content.Load<SpriteFont>("Fonts/HudSmall");
                }
            }
            else
            {
                hudFont = Content.Load<SpriteFont>("Fonts/Hud");
            }
            bigHudFont = Content.Load<SpriteFont>("Fonts/Hud");
            plotFont = Content.Load<SpriteFont>("Fonts/Plot");

            // Menu Font
            menuFont = Content.Load<SpriteFont>("Menus/Trajan");

            // Splash Screen
            splashTexture = Content.Load<Texture2D>("Plot/plotfinal");

            //Hud's feedback stuff
            Move = Content.Load<Texture2D>("hud/Move");
            Aim = Content.Load<Texture2D>("hud/Aim");
            Jump = Content.Load<Texture2D>("hud/Jump");
            AntisuitTap = Content.Load<Texture2D>("hud/TapAntiGrav");
            AntisuitToggle = Content.Load<Texture2D>("hud/ToggleAntiGrav");
            CreateGrav = Content.Load<Texture2D>("hud/createGrav");
            DestroyGrav = Content.Load<Texture2D>("hud/destroyGrav");
            CreateAnti = Content.Load<Texture2D>("hud/CreateAnti");
            DestroyAnti = Content.Load<Texture2D>("hud/destroyAnti");
            Abutton = Content.Load<Texture2D>("Sprites/Buttons/Abutton");
            Bbutton = Content.Load<Texture2D>("Sprites/Buttons/Bbutton");
            Xbutton = Content.Load<Texture2D>("Sprites/Buttons/Xbutton");
            R2 = Content.Load<Texture2D>("Sprites/Buttons/Rtrigger");
            R1 = Content.Load<Texture2D>("Sprites/Buttons/Rbumper");
            L1 = Content.Load<Texture2D>("Sprites/Buttons/Lbumper");
            L2 = Content.Load<Texture2D>("Sprites/Buttons/Ltrigger");
            RStick = Content.Load<Texture2D>("Sprites/Buttons/Rstick");

            // mouse
            mouse = Content.Load<Texture2D>("Sprites/Mouse/mouse");
            leftClick = Content.Load<Texture2D>("Sprites/Mouse/leftClick");
            rightClick = Content.Load<Texture2D>("Sprites/Mouse/rightClick");

            // keyboard
            Ekey = Content.Load<Texture2D>("Sprites/Keyboard/E");
            Qkey = Content.Load<Texture2D>("Sprites/Keyboard/Q");
            Wkey = Content.Load<Texture2D>("Sprites/Keyboard/W");

            Skey = Content.Load<Texture2D>("Sprites/Keyboard/S");
            Akey = Content.Load<Texture2D>("Sprites/Keyboard/A");
            Dkey = Content.Load<Texture2D>("Sprites/Keyboard/D");

            Shiftkey = Content.Load<Texture2D>("Sprites/Keyboard/Shift");
            Spacekey = Content.Load<Texture2D>("Sprites/Keyboard/Space");

            firstSong = new SFXManager();
            finalSong = new SFXManager();
            introSound = Content.Load<SoundEffect>("Sounds/Songs/introSong");
            finalSound = Content.Load<SoundEffect>("Sounds/plot/heartbeat");
            // Playlist order matters: HandleInput and finalPlotUpdate index into songs by
            // songIndex, and index 1 is played at a lower volume.
            songs.Add(Content.Load<Song>("Sounds/Songs/Silenos-Let_Go"));
            songs.Add(Content.Load<Song>("Sounds/Songs/Techno/jayceeloopfee"));
            songs.Add(Content.Load<Song>("Sounds/Songs/Menion"));
            songs.Add(Content.Load<Song>("Sounds/Songs/Techno/Teaser"));
            songs.Add(Content.Load<Song>("Sounds/Songs/Techno/Yellow"));
            songs.Add(Content.Load<Song>("Sounds/Songs/Techno/Broken"));
            // Each track loops until another Play or Stop call.
            MediaPlayer.IsRepeating = true;
            MediaPlayer.Volume = .7f;

            // Center of the 1280x720 layout (640, 360), not of the physical screen; the scaling
            // matrix maps it when otherResolution is set.
            center = new Vector2(BackBufferWidth / 2, BackBufferHeight / 2);
            // Intro and heartbeat sounds play at 0.4 volume; playSound applies the stored value to
            // each new instance.
            firstSong.setVolume(.4f);
            finalSong.setVolume(.4f);
        }

        /// <summary>
        /// Start a new player
        /// </summary>
        public void RestartGame()
        {
            // Stop all timers.
            timers.killAllTimers();
            // Timers and interpolators are killed first so pending plot, message or fade callbacks
            // cannot fire on the level disposed below. This method reads level before disposing
            // it, so it must only run while a level exists.
            interpolators.killAllInterpolators();

            plotTextFade = 0;
            showingPlot = false;
            level.levelIsReady = true;
            level.levelDoneLoading = true;
            this.playingLevel = true;
            this.startShowingPlot = false;
            this.level.Dispose();
            playingLevel = false;
            // With -1 the next LoadNextLevel increments to 0, so a restart begins again from the
            // first level.
            levelIndex = -1;
            gameIsPaused = false;
            gameJustPaused = false;
            // Clearing this makes the next start-screen draw rebuild the viewport and restart the
            // title typing.
            gameIsInitialized = false;
            // Update then waits about a second before reading start-screen input again.
            justReset = true;
            antiGravSuitTutorial = false;
            firstTimePlayingLevel = true;
            // Intro and playlist music are stopped only when music is enabled; the heartbeat
            // instance is always stopped.
            if (musicAccess)
            {
                firstSong.StopSounds();
                MediaPlayer.Stop();
            }
            musicTimer = 0;
            finalSong.StopSounds();
            triggerPlotEnd = false;
            // Hides the three level-16 lines again so a later visit fades them in from zero.
            exitTextFade = new Color(Color.White, 0);
            exitTextFade2 = new Color(Color.White, 0);
            exitTextFade3 = new Color(Color.White, 0);

        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            // Native callbacks are pumped only while the window has focus.
            if (IsActive)
            {
                SteamCallBacks();
            }
            // Must run before wasActive is updated below, otherwise the regained-focus edge would
            // never be seen.
            if (IsActive && !wasActive) altTabGame();
            wasActive = IsActive;
            // Counts in every state, including menus and plots, so time spent there also counts
            // toward the 120 s music rotation.
            musicTimer += (float)gameTime.ElapsedGameTime.TotalSeconds;
            particleSystemManager.UpdateAllParticleSystems((float)gameTime.ElapsedGameTime.TotalSeconds);
            if (this.playingLevel)
            {

                // Input comes first so a pause or level change requested this frame takes effect
                // in the steps below.
                HandleInput();
                // is the game paused
                if (gameIsPaused && gameJustPaused)
                {
                    level.menu.showPauseScreen(true);
                    gameJustPaused = false;
                    timers.pauseAllTimers();
                }
                else if (!gameIsPaused)
                {

                    levelTime += (float)gameTime.ElapsedGameTime.TotalSeconds;
                    level.Update(gameTime);
                }
                //menu update
                level.menu.Update();

                // The menu signals a restart through this flag.
                if (level.menu.restartGame)
                {
                    level.game.RestartGame();
                }
                // Another path to the next level, used when something sets loadNextLevel rather
                // than through the win overlay in HandleInput.
                if (loadNextLevel)
                {
                    // Reset Level Time
                    levelTime = 0;
                    loadNextLevel = false;
                    setBackground();
                    LoadNextLevel();
                }
            }
            else if (justReset)
            {
                // While justReset stays true, each frame schedules another one-second timer. The
                // first to fire clears it, so start-screen input is ignored for about a second
                // after a restart.
                timers.Create(1, false, test => justReset = false);
            }
            else if (!showingPlot)
            {
                // Start-Screen code goes here.
                StartScreenInput();
            }

            // Advanced after all state changes for the frame, so timers created above get their
            // first tick on this same frame.
            timers.Update(gameTime);
            interpolators.Update(gameTime);
            base.Update(gameTime);
        }
        /// <summary>
        /// saveGameAccess is cleared by -nosave and makes every save and load method return at
        /// once; musicAccess is cleared by -nomusic and guards the playlist calls.
        /// </summary>
        public bool saveGameAccess = true;
        public bool musicAccess = true;
        /// <summary>
        /// Checks pads 0-3 in order. Start or A on a pad picks that pad; otherwise any key or mouse
        /// button picks the current index, which is always 0 because the keyboard check runs on the
        /// first pass. Example: only pad 2 pressing A gives PlayerIndex.Three.
        /// </summary>
        void StartScreenInput()
        {

            for (int i = 0; i <= 3; i++)
            {
                GamePadState gamepad = GamePad.GetState((PlayerIndex)i);
                if (gamepad.Buttons.Start == ButtonState.Pressed || GamePad.GetState((PlayerIndex)i).Buttons.A == ButtonState.Pressed)
                {
                    // Player has pressed start.
                    this.controllingPlayer = (PlayerIndex)i;

                    savePoint = 0;

                    // Order matters: the name sets fileName, LoadSaveSystem creates the save
                    // device, LoadSettings reads through both, and LoadNextLevel then loads level
                    // 0 because levelIndex is -1.
                    PlayerLoggedIn();
                    LoadSaveSystem();
                    LoadSettings();
                    setBackground();
                    LoadNextLevel();
                    break;
                }
                else if (Keyboard.GetState((PlayerIndex)i).GetPressedKeys().Length > 0 || Mouse.GetState().RightButton == ButtonState.Pressed
                    || Mouse.GetState().LeftButton == ButtonState.Pressed)
                {

                    this.controllingPlayer = (PlayerIndex)i;
                    usingKeyboard = true;
                    savePoint = 0;

                    PlayerLoggedIn();
                    LoadSaveSystem();
                    LoadSettings();
                    setBackground();
                    LoadNextLevel();
                    break;
                }
            }
        }

        private void LoadSaveSystem()
        {
            // The file name is built from playerName, so a fixed name always gives the same save
            // file.
            fileName = "Gravity_" + playerName + ".xml";
            // use any one of these devices:
            Global.SaveDevice = new EasyStorage.PCSaveDevice("Gravity");

        }

        /// <summary>
        /// Sets the fixed default player name that LoadSaveSystem puts into the file name.
        /// </summary>
        private void PlayerLoggedIn()
        {
            playerName = "Jordan";
        }




        /// <summary>
        /// Nested chain: wait 0.5 s, fade in over 0.5 s, wait 0.5 s, fade out over 0.5 s, then
        /// leave the splash and start the title typing, about 2 s in total. Called once from the
        /// first splash draw.
        /// </summary>
        void initializeSplash()
        {
            timers.Create(.5f, false, a =>
            {
                interpolators.Create(0, 1, .5f, b =>
                {
                    splashFade = b.Value;
                },
                f =>
                {
                    timers.Create(.5f, false, c =>
                    {
                        interpolators.Create(1, 0, .5f, d =>
                        {
                            splashFade = d.Value;
                        },
                        f2 =>
                        {
                            showingStartupScreen = false;
                            InitializeStartGameScreen();
                        });
                    });
                });
            });
        }

        public void playFireSound()
        {
            // Plays at volume 0.07 with no pitch or pan change.
            Fire.Play(0.07f, 0f, 0f);
        }

        /// <summary>
        /// Level 0 and the -1 no-level state always get white. Otherwise random.Next(5) picks one
        /// of five cases, 0 to 4, with white as case 4.
        /// </summary>
        public void randomLevelColor()
        {
            if (levelIndex < 1)
            {
                levelColor = Color.White;
                return;
            }
            int i = random.Next(5);
            switch (i)
            {
                case 0:
                    levelColor = Color.LightSteelBlue;
                    break;
                case 1:
                    levelColor = Color.LightBlue;
                    break;
                case 2:
                    levelColor = new Color(248, 255, 199, 255); // #f8ffc7
                    break;
                case 3:
                    levelColor = new Color(199, 255, 233, 255); // 199, 255, 233  "#c7ffe9"
                    break;
                case 4:
                    levelColor = Color.White;
                    break;
                default:
                    levelColor = Color.White;
                    break;
            }
        }

        /// <summary>
        /// Called before each level load so the new level gets a fresh tint and a background number
        /// from 0 to 6.
        /// </summary>
        void setBackground()
        {
            randomLevelColor();
            currentBG = random.Next(7);
        }

        float hudFade = 0;

        /// <summary>
        /// Cleared by RestartGame.
        /// </summary>
        public bool antiGravSuitTutorial;
        /// <summary>
        /// Gets the gameplay going for the next level.
        /// </summary>
        private void LoadNextLevel()
        {

            // Set before loading, so Update takes the play branch from the next frame.
            playingLevel = true;
            string levelPath;
            // Advances levelIndex to the next existing Content/Levels/{n}.txt. A missing file
            // wraps the index to -1 so the next pass tries 0, and a missing level 0 throws.
            // Example: with files 0-16 and index 16, 17 is missing, so the index wraps and level 0
            // loads. A gap such as a missing 5 also wraps to 0.
            while (true)
            {
                //Loads the XML for the levels and switches to the next index
                levelPath = string.Format("Levels/{0}.txt", ++levelIndex);
                levelPath = Path.Combine(StorageContainer.TitleLocation, "Content/" + levelPath);


                if (File.Exists(levelPath))
                {
                    // Index 999 never becomes the farthest level.
                    if (levelIndex > farthestLevel && levelIndex != 999)
                    {
                        farthestLevel = levelIndex;
                    }
                    break;

                }

                if (levelIndex == 0)
                    throw new Exception("No levels found.");

                levelIndex = -1;
            }

            // Unloads the content for the current level before loading the next one.
            if (level != null)
            {
                level.Dispose();
                // Stop all timers.
                timers.killAllTimers();
                interpolators.killAllInterpolators();
                timers = new TimerCollection();
            }
            // Saved after levelIndex has advanced, so the file records the level now loading; the
            // first level is never saved.
            if (levelIndex > 0)
                SaveGame();

            // The new Level gets the current hudFont and this game, then LoadSpecificLevel and
            // loadLevelSpecificContent run in that order.
            level = new Level(Services, levelPath, hudFont, this);
            LoadSpecificLevel.LoadLevel(levelIndex, level);

            level.loadLevelSpecificContent();
            hudFade = 0;

        }

        /// <summary>
        /// Reload's the current level, very fast debugging function.
        /// </summary>
        public void ReloadCurrentLevel()
        {
            --levelIndex;
            LoadNextLevel();
        }

        /// <summary>
        /// Before drawing, each sprite-type system gets the level's current camera transform so
        /// particles move with the camera, and gravWellParticles effects get a colour blend amount
        /// of 0.7.
        /// </summary>
        public void DrawParticleSystems()
        {
            foreach (DPSF.IDPSFParticleSystem p in particleSystemManager.ParticleSystems)
            {
                if (p.ParticleType == DPSF.ParticleTypes.Sprite)
                {
                    p.SpriteBatchSettings.TransformationMatrix = level.cameraTransform;
                }
                if (p.GetType() == typeof(gravWellParticles))
                {
                    p.Effect.Parameters["xColorBlendAmount"].SetValue(.7f);
                }
            }
            this.particleSystemManager.DrawAllParticleSystems();

        }

        /// <summary>
        /// Skip input is read only once the plot text has fully faded in and the end has not been
        /// triggered. A press sets the value to 2, which is already above 1.1, so one press ends
        /// the plot; -20 then blocks repeats.
        /// </summary>
        void getPlotInput(GameTime gametime)
        {
            keyboardState = Keyboard.GetState();
            gamepadState = GamePad.GetState(controllingPlayer);
            mouseState = Mouse.GetState();
            if (plotTextFade == 1 && timeHeldEndPlot != -20)
            {
                if (gamepadState.IsButtonDown(ContinueButton) || gamepadState.IsButtonDown(Buttons.Start) || keyboardState.IsKeyDown(Keys.Escape) || keyboardState.IsKeyDown(Keys.Space)
                    || keyboardState.IsKeyDown(Keys.Enter) || keyboardState.IsKeyDown(Keys.W) ||
                    mouseState.LeftButton == ButtonState.Pressed)
                {
                    timeHeldEndPlot = 2;
                }
            }
            if (timeHeldEndPlot > 1.1)
            {
                triggerPlotEnd = true;
                timeHeldEndPlot = -20;
            }


        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Level play clears the screen, lets the level draw itself, and opens an overlay batch
            // only when a death fade, message, out-of-wells notice or menu needs drawing.
            if (this.playingLevel)
            {
                // Draws the levels!

                preDraw();
                level.Draw(gameTime, spriteBatch);
                if (level.Player.IsAlive == false || level.showMessage || level.Player.clickMessageGrav
                    || level.Player.clickMessageAnti || level.menu.menuIsUp)
                {
                    if (otherResolution)
                    {
                        // The scaling matrix maps 1280x720 layout coordinates onto the real
                        // viewport; FrontToBack sorting makes the layer depths order the sprites.
                        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None, SpriteScale);
                    }
                    else
                    {
                        spriteBatch.Begin();
                    }

                    if (!level.Player.IsAlive)
                    {
                        // A black rectangle twice the layout size, from (-640, -360) to (1920,
                        // 1080), covers the whole view at any scale; its alpha comes from
                        // level.Player.fade.
                        spriteBatch.Draw(level.fadeTexture, new Rectangle(-640, -360, 2560, 1440),
                              null, level.Player.fade, 0, new Vector2(0, 0), SpriteEffects.None, .91f);
                    }
                    DrawHud(gameTime);
                    level.menu.Draw(spriteBatch);
                    spriteBatch.End();
                }
            }
            else
            {
                // Splash, plot and start screen are drawn only while no level is playing, in that
                // order of priority.
                if (showingStartupScreen)
                {
                    if (otherResolution)
                    {
                        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None, SpriteScale);
                    }
                    else
                    {
                        spriteBatch.Begin();
                    }
                    DrawSplashScreen();
                    spriteBatch.End();
                }
                else if (showingPlot)
                {
                    preDraw();
                    // Plot is ticking - draw plot stuff here
                    if (otherResolution)
                    {
                        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None, SpriteScale);
                    }
                    else
                    {
                        spriteBatch.Begin();
                    }
                    //End Can Be Interrupted
                    getPlotInput(gameTime);
                    updatePlot(gameTime);
                    drawPlot();
                    spriteBatch.End();
                }
                else
                {
                    if (otherResolution)
                    {
                        spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None, SpriteScale);
                    }
                    else
                    {
                        spriteBatch.Begin();
                    }
                    // Start screen or smth.
                    DrawStartScreen();
                    spriteBatch.End();
                }
            }

            
            base.Draw(gameTime);
        }

        /// <summary>
        /// In fullscreen it clears the whole buffer through viewport1, then switches to viewport2
        /// and clears again; the order leaves viewport2 active for all drawing that follows.
        /// </summary>
        void preDraw()
        {
            // Necessary to draw the black around the image
            if (!windowedMode)
            {
                GraphicsDevice.Viewport = viewport1;                // Have to keep Viewport sizes separated, allows for easier cleanup later.
                GraphicsDevice.Clear(Color.Black);
                GraphicsDevice.Viewport = viewport2;
                GraphicsDevice.Clear(Color.Black);
            }
            else
            {
                GraphicsDevice.Clear(Color.Black);
            }
        }

        void drawPlot()
        {
            // Level 0: the plot image at the origin, then plotText centered at (640, 680), 320
            // below the layout center, at 1.2 scale and alpha plotTextFade; the origin is half the
            // measured text size, which centers it.
            if (levelIndex == 0)
            {
                if (otherResolution)
                {
                    spriteBatch.Draw(level.plotTexture, Vector2.Zero, null, Color.White, 0.0f,
                        Vector2.Zero, 1, SpriteEffects.None, .9f);
                }
                else
                {
                    spriteBatch.Draw(level.plotTexture, Vector2.Zero, null, Color.White, 0.0f,
                        Vector2.Zero, 1, SpriteEffects.None, .9f);
                }
                Vector2 center = hudFont.MeasureString(text1) / 2;
                Vector2 pos = new Vector2(this.center.X, this.center.Y);

                //pos
                center = plotFont.MeasureString(plotText) / 2;

                spriteBatch.DrawString(plotFont, plotText, new Vector2((float)Math.Round(pos.X), (float)Math.Round(pos.Y + 320.0f)),
                new Color(Color.White, plotTextFade), 0.0f, center, 1.2f, SpriteEffects.None, .9f);
            }
            else if (levelIndex == 16)
            {
                // The three level-16 lines sit at fixed positions 100 pixels apart, each with its
                // own fading colour.
                spriteBatch.DrawString(plotFont, exitText, new Vector2(300f, 200f), exitTextFade);
                spriteBatch.DrawString(plotFont, exitText2, new Vector2(300f, 300f), exitTextFade2);
                spriteBatch.DrawString(plotFont, exitText3, new Vector2(300f, 400f), exitTextFade3);
            }


            // Drawn on every plot screen so finalPlotUpdate can fade the plot to black and back
            // through level.Player.fade.
            spriteBatch.Draw(level.fadeTexture, new Rectangle(-640, -360, 2560, 1440),
                          null, level.Player.fade, 0, new Vector2(0, 0), SpriteEffects.None, .91f);
        }

        /// <summary>
        /// Staggers the three level-16 lines: each fades in over 1 s, starting at 1 s, 3 s and 5.1
        /// s.
        /// </summary>
        void setupFinalPlotDraw()
        {
            timers.Create(1, false, timer =>
            {
                interpolators.Create(0, 1, 1, step => { exitTextFade = new Color(Color.White, step.Value); }, null);
            });
            timers.Create(3, false, timer =>
            {
                interpolators.Create(0, 1, 1, step => { exitTextFade2 = new Color(Color.White, step.Value); }, null);
            });
            timers.Create(5.1f, false, timer =>
            {
                interpolators.Create(0, 1, 1, step => { exitTextFade3 = new Color(Color.White, step.Value); }, null);
            });
        }


        /// <summary>
        /// On the first call after startShowingPlot, it schedules the plot's sounds, text fade and
        /// auto-end timeout: 13.5 s for level 0 and 40 s for level 16. On a later call with
        /// triggerPlotEnd set, it starts finalPlotUpdate once and clears the flag.
        /// </summary>
        void updatePlot(GameTime gameTime)
        {
            if (startShowingPlot)
            {
                if (levelIndex == 0)
                {
                    firstSong.playSound(introSound);
                    plotTimer = timers.Create(13.5f, false, test =>
                    {
                        // The timeout sets triggerPlotEnd only if the plot has not already ended
                        // and the player is still on that level.
                        if (!triggerPlotEnd && levelIndex == 0)
                        {
                            triggerPlotEnd = true;
                        }
                    });
                }
                // Re-arms skip input, undoing the -20 mark left by any earlier plot.
                timeHeldEndPlot = 0;
                startShowingPlot = false;
                // The plot text waits 1.5 s, then fades in quadratically over 0.7 s.
                timers.Create(1.5f, false, test =>
                {
                    interpolators.Create(0, 1, 0.7f, InterpolatorScales.Quadratic,
                        interp =>
                        {
                            plotTextFade = interp.Value;
                        }, end2 =>
                        {
                        });
                });
                // Level 16 replaces the playlist with the heartbeat sound and adds the staggered
                // exit lines.
                if (levelIndex == 16)
                {
                    if (musicAccess)
                    {
                        MediaPlayer.Stop();
                        firstSong.StopSounds();
                    }
                    finalSong.playSound(finalSound);
                    timers.Create(40, false, test =>
                    {
                        if (!triggerPlotEnd && levelIndex == 16)
                        {
                            triggerPlotEnd = true;
                        }
                    });
                    interpolators.Create(0, 1, .7f, InterpolatorScales.Quadratic,
                    interp =>
                    {
                        finalTextFade = new Color(Color.White, interp.Value);
                    }, end2 =>
                    {
                    });
                    setupFinalPlotDraw();
                }
            }
            else if (triggerPlotEnd)
            {
                plotTimer.ForceTick();
                finalPlotUpdate();
                triggerPlotEnd = false;
            }
        }

        /// <summary>
        /// Raised from alpha 0 to 1 over 0.7 s when the level-16 plot starts.
        /// </summary>
        Color finalTextFade = new Color(Color.White, 0);

        /// <summary>
        /// Fades to black over 0.7 s, waits 1.5 s, gives control back to the level, restarts
        /// playlist music after level 16, and fades the black and the plot text out over 1 s.
        /// showingPlot and levelDoneLoading change only at the very end.
        /// </summary>
        void finalPlotUpdate()
        {
            interpolators.Create(0, 1, 0.7f, InterpolatorScales.Quadratic,
            interp =>
            {
                level.Player.fade = new Color(0f, 0f, 0f, interp.Value);
            },
            end =>
            {
                timers.Create(1.5f, false, test =>
               {
                   playingLevel = true;
                   if (levelIndex == 16 && musicAccess)
                   {
                       finalSong.StopSounds();
                       // Wraps the playlist: with 6 songs a songIndex of 6 gives 5 < 6, so it
                       // resets to 0.
                       if (songs.Count - 1 < songIndex)
                           songIndex = 0;
                       MediaPlayer.Play(songs[songIndex]);
                   }
                   interpolators.Create(1, 0, 1, InterpolatorScales.Quadratic,
                    interp =>
                    {
                        level.Player.fade = new Color(0f, 0f, 0f, interp.Value);
                        plotTextFade = interp.Value;
                        // Set on every interpolation step, so the level counts as ready from the
                        // first frame of the fade back.
                        level.levelIsReady = true;
                    }, end2 =>
                    {
                        showingPlot = false;
                        level.levelDoneLoading = true;
                    });

               });
            });
        }

        /// <summary>
        /// Draws the overlay items in order: death message, status image, level message, the two
        /// out-of-wells notices, the hint HUD unless in hard mode, and the timer.
        /// </summary>
        private void DrawHud(GameTime gameTime)
        {
            status = null;
            // The death text shows only when the player is dead and the win overlay is not
            // showing.
            if (level.showWinOverlay == false && level.Player.IsAlive == false) // case where you were waiting for the level to load, but you died.
            {
                DrawDeathMessage(center);

            }
            if (status != null)
            {
                Vector2 itemSize = new Vector2(status.Width, status.Height);
                spriteBatch.Draw(status, center - (itemSize / 2), Color.White);
            }

            if (level.showMessage == true)
            {
                drawMessage(spriteBatch);
            }


            if (level.Player.clickMessageGrav == true)
            {
                showOneTimeClickMessageGrav(spriteBatch);
            }

            if (level.Player.clickMessageAnti == true)
            {
                showOneTimeClickMessageAnti(spriteBatch);
            }


            if (showHud)
            {
                if (!hardMode)
                {
                    drawNoobHud(spriteBatch);
                }
            }
            if (showLevelTime)
            {
                drawTimeHud(spriteBatch);
            }
        }

        /// <summary>
        /// Runs only while level.oneTimeClick is false and then sets it; the same flag guards the
        /// anti notice, so whichever shows first blocks the other until the flag is cleared. The
        /// message hides itself after 3 s.
        /// </summary>
        void showOneTimeClickMessageGrav(SpriteBatch spriteBatch)
        {
            if (level.oneTimeClick == true)
            {
                return;
            }
            else
            {
                level.oneTimeClick = true;
            }
            if(level.game.hardMode == true)
                showMessage("You are out of Grav-Wells.\nYou can fire three Grav-Wells in the air.\nTouch the ground to reload.", new Vector2(-200, 0));
            else
                showMessage("You are out of Grav-Wells.\nYou can fire two of each type in the air.\nTouch the ground to reload.", new Vector2(-200, 0));
            timers.Create(3, false, a => hideMessage());
        }

        /// <summary>
        /// Same once-only pattern as the Grav notice, sharing level.oneTimeClick; this text does
        /// not change with hard mode.
        /// </summary>
        void showOneTimeClickMessageAnti(SpriteBatch spriteBatch)
        {
            if (level.oneTimeClick == true)
            {
                return;
            }
            else
            {
                level.oneTimeClick = true;
            }
            showMessage("You are out of Anti-Wells.\nYou can fire two of each type in the air.\nTouch the ground to reload.", new Vector2(-200, 0));
            timers.Create(3, false, a => hideMessage());
        }


        /// <summary>
        /// Drawn at layout center + (0, -200) + MessagePosition, so the -200 offset used by the
        /// notices gives (440, 160); skipped while its alpha is 0.
        /// </summary>
        void drawMessage(SpriteBatch spriteBatch)
        {
            // lower alpha message
            if (level.messageFade > 0)
            {
                spriteBatch.DrawString(menuFont, Message, new Vector2(center.X, center.Y - 200) + MessagePosition, new Color(Color.White, level.messageFade));
            }
        }

        /// <summary>
        /// Always fades in from 0 over 0.5 s, whatever the current alpha.
        /// </summary>
        public void showMessage(string message, Vector2 position)
        {
            Message = message;
            MessagePosition = position;
            interpolators.Create(0, 1, 0.5f, a =>
             {
                 level.messageFade = a.Value;
             }, null);

        }
        /// <summary>
        /// Fades out over 0.5 s, only if the message is at least partly visible.
        /// </summary>
        public void hideMessage()
        {
            if (level.messageFade > 0)
            {
                interpolators.Create(1, 0, 0.5f, a =>
                {
                    level.messageFade = a.Value;
                }, null);
            }
        }

        private void drawTimeHud(SpriteBatch spriteBatch)
        {
            // Rounded to one decimal with midpoint away from zero: 7.25 s shows as "7.3".
            string text = "Time: " + Math.Round(levelTime, 1, MidpointRounding.AwayFromZero).ToString("0.0");
            spriteBatch.DrawString(hudFont, text, new Vector2(50f, 680f), Color.AntiqueWhite, 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.92f);
        }

        /// <summary>
        /// The strip is laid out in columns from xOffSet: anti controls at +10 to +209, grav at
        /// +280 to +484, aim and jump at +562, move and jump keys at +630 to +755, suit at +820 to
        /// +1065. With the defaults, the create-anti icon lands at (110, 67). Alphas come from the
        /// level's fades and tints from noobHudColors.
        /// </summary>
        void drawNoobHud(SpriteBatch spriteBatch)
        {
            //The feedback stuff
            if (!hideAntiCtrls)
            {
                spriteBatch.Draw(
                  CreateAnti, //texture
                  new Vector2(xOffSet + 10, yOffset + 27), //position
                  null, //source rectangle
                  new Color(createAntiColor, level.antiFade), //color
                  0, //rotation
                  Vector2.Zero, //origin
                  1.0f, //scale
                  SpriteEffects.None, //effects
                  1.0f); //layer depth

                // Keyboard play shows mouse-button and letter-key icons; otherwise trigger and
                // bumper icons at the same column.
                if (usingKeyboard)
                {
                    spriteBatch.Draw(
                           rightClick, //texture 
                           new Vector2(xOffSet + 204, yOffset), //position
                           null, new Color(Color.White, level.antiFade), 0.0f,
                           new Vector2(0, 0), 0.75f, SpriteEffects.None, 1.0f);
                    spriteBatch.Draw(
                        Ekey, //texture
                        new Vector2(xOffSet + 209, yOffset + 65), //position
                        null, //source rectangle
                        new Color(Color.White, level.antiFade), //color
                        0, //rotation
                        Vector2.Zero, //origin
                        0.75f, //scale
                        SpriteEffects.None, //effects
                        1.0f); //layer depth
                }
                else
                {
                    spriteBatch.Draw(
                      L2, //texture
                      new Vector2(xOffSet + 209, yOffset + 19), //position
                      null, //source rectangle
                      new Color(Color.White, level.antiFade), //color
                      0, //rotation
                      Vector2.Zero, //origin
                      .75f, //scale
                      SpriteEffects.None, //effects
                      1.0f); //layer depth
                    spriteBatch.Draw(
                        L1, //texture
                        new Vector2(xOffSet + 209, yOffset + 72), //position
                        null, //source rectangle
                        new Color(Color.White, level.antiFade), //color
                        0, //rotation
                        Vector2.Zero, //origin
                        0.75f, //scale
                        SpriteEffects.None, //effects
                        1.0f); //layer depth
                }
                spriteBatch.Draw(
                    DestroyAnti, //texture
                    new Vector2(xOffSet + 12, yOffset + 70), //position
                    null, //source rectangle
                    new Color(destroyAntiColor, level.antiFade), //color
                    0, //rotation
                    Vector2.Zero, //origin
                    1.0f, //scale
                    SpriteEffects.None, //effects
                    1.0f); //layer depth
            }
            if (!hideGravCtrls)
            {
                spriteBatch.Draw(
                  CreateGrav, //texture
                  new Vector2(xOffSet + 280, yOffset + 27), //position
                  null, //source rectangle
                  new Color(createGravColor, level.gravFade), //color
                  0, //rotation
                  Vector2.Zero, //origin
                  1.0f, //scale
                  SpriteEffects.None, //effects
                  1.0f); //layer depth

                if (usingKeyboard)
                {
                    spriteBatch.Draw(
                           leftClick, //texture 
                           new Vector2(xOffSet + 480, yOffset), //position
                           null, new Color(Color.White, level.gravFade), 0.0f,
                           new Vector2(0, 0), 0.75f, SpriteEffects.None, 1.0f);
                    spriteBatch.Draw(
                        Qkey, //texture
                        new Vector2(xOffSet + 484, yOffset + 65), //position
                        null, //source rectangle
                        new Color(Color.White, level.gravFade), //color
                        0, //rotation
                        Vector2.Zero, //origin
                        0.75f, //scale
                        SpriteEffects.None, //effects
                        1.0f); //layer depth
                }
                else
                {
                    spriteBatch.Draw(
                          R2, //texture
                          new Vector2(xOffSet + 484, yOffset + 19), //position
                          null, //source rectangle
                          new Color(Color.White, level.gravFade), //color
                          0, //rotation
                          Vector2.Zero, //origin
                          .75f, //scale
                          SpriteEffects.None, //effects
                          1.0f); //layer depth
                    spriteBatch.Draw(
                        R1, //texture
                        new Vector2(xOffSet + 484, yOffset + 70), //position
                        null, //source rectangle
                        new Color(Color.White, level.gravFade), //color
                        0, //rotation
                        Vector2.Zero, //origin
                        0.75f, //scale
                        SpriteEffects.None, //effects
                        1.0f); //layer depth
                }
                spriteBatch.Draw(
                    DestroyGrav, //texture
                    new Vector2(xOffSet + 282, yOffset + 70), //position
                    null, //source rectangle
                    new Color(destroyGravColor, level.gravFade), //color
                    0, //rotation
                    Vector2.Zero, //origin
                    1f, //scale
                    SpriteEffects.None, //effects
                    1.0f); //layer depth
            }

                spriteBatch.Draw(
                    Aim, //texture
                    new Vector2(xOffSet + 562, yOffset + 28), //position
                    null, //source rectangle
                    Color.White, //color
                    0, //rotation
                    Vector2.Zero, //origin
                    1f, //scale
                    SpriteEffects.None, //effects
                    1.0f); //layer depth
            // Move and aim icons: mouse, W and Space for keyboard play, right stick and A for
            // gamepads.
            if (usingKeyboard)
            {
                spriteBatch.Draw(
                       mouse, //texture 
                       new Vector2(xOffSet + 755, yOffset), //position
                       null, Color.White, 0.0f,
                       new Vector2(0, 0), 0.75f, SpriteEffects.None, 1.0f);
                spriteBatch.Draw(
                    Wkey, //texture
                    new Vector2(xOffSet + 630, yOffset + 65), //position
                    null, //source rectangle
                    Color.White, //color
                    0, //rotation
                    Vector2.Zero, //origin
                    0.75f, //scale
                    SpriteEffects.None, //effects
                    1.0f); //layer depth
                // Space is placed after the W icon's full width, 630 in the scaled layout and 640
                // otherwise.
                if (otherResolution)
                {
                    spriteBatch.Draw(
                        Spacekey, //texture
                        new Vector2(xOffSet + Wkey.Width + 630, yOffset + 65), //position
                        null, //source rectangle
                        Color.White, //color
                        0, //rotation
                        Vector2.Zero, //origin
                        0.75f, //scale
                        SpriteEffects.None, //effects
                        1.0f); //layer depth
                }
                else
                {
                    spriteBatch.Draw(
                       Spacekey, //texture
                       new Vector2(xOffSet + Wkey.Width + 640, yOffset + 65), //position
                       null, //source rectangle
                       Color.White, //color
                       0, //rotation
                       Vector2.Zero, //origin
                       0.75f, //scale
                       SpriteEffects.None, //effects
                       1.0f); //layer depth
                }
            }
            else
            {
                spriteBatch.Draw(
                   RStick, //texture
                   new Vector2(xOffSet + 746, yOffset + 17), //position
                   null, //source rectangle
                   Color.White, //color
                   0, //rotation
                   Vector2.Zero, //origin
                   .75f, //scale
                   SpriteEffects.None, //effects
                   1.0f); //layer depth

                spriteBatch.Draw(
                    Abutton, //texture
                    new Vector2(xOffSet + 630, yOffset + 65), //position
                    null, //source rectangle
                    Color.White, //color
                    0, //rotation
                    Vector2.Zero, //origin
                    0.75f, //scale
                    SpriteEffects.None, //effects
                    1.0f); //layer depth
            }
            spriteBatch.Draw(
                    Jump, //texture
                    new Vector2(xOffSet + 562, yOffset + 68), //position
                    null, //source rectangle
                    jumpColor, //color
                    0, //rotation
                    Vector2.Zero, //origin
                    1f, //scale
                    SpriteEffects.None, //effects
                    1.0f); //layer depth
            // Suit controls: Shift and S for keyboard play, X and B for gamepads, each paired with
            // its tap and toggle label.
            if (!hideSuitCtrls) 
            {
                if (usingKeyboard)
                {
                    spriteBatch.Draw(
                        Shiftkey, //texture
                        new Vector2(xOffSet + 1035, yOffset + 15), //position
                        null, //source rectangle
                        new Color(Color.White, level.suitFade), //color
                        0, //rotation
                        Vector2.Zero, //origin
                        0.75f, //scale
                        SpriteEffects.None, //effects
                        1.0f); //layer depth
                    spriteBatch.Draw(
                       Skey, //texture
                       new Vector2(xOffSet + 1065, yOffset + 64), //position
                       null, //source rectangle
                       new Color(Color.White, level.suitFade), //color
                       0, //rotation
                       Vector2.Zero, //origin
                       0.75f, //scale
                       SpriteEffects.None, //effects
                       1.0f); //layer depth
                }
                else
                {
                    spriteBatch.Draw(
                      Xbutton, //texture
                      new Vector2(xOffSet + 1035, yOffset + 22), //position
                      null, //source rectangle
                      new Color(Color.White, level.suitFade), //color
                      0, //rotation
                      Vector2.Zero, //origin
                      0.75f, //scale
                      SpriteEffects.None, //effects
                      1.0f); //layer depth
                    spriteBatch.Draw(
                       Bbutton, //texture
                       new Vector2(xOffSet + 1065, yOffset + 64), //position
                       null, //source rectangle
                       new Color(Color.White, level.suitFade), //color
                       0, //rotation
                       Vector2.Zero, //origin
                       0.75f, //scale
                       SpriteEffects.None, //effects
                       1.0f); //layer depth
                }
                spriteBatch.Draw(
                   AntisuitTap, //texture
                   new Vector2(xOffSet + 820, yOffset + 28), //position
                   null, //source rectangle
                   new Color(antiGravSuitTapColor, level.suitFade), //color
                   0, //rotation
                   Vector2.Zero, //origin
                   1f, //scale
                   SpriteEffects.None, //effects
                   1.0f); //layer depth
                spriteBatch.Draw(
                   AntisuitToggle, //texture
                   new Vector2(xOffSet + 820, yOffset + 68), //position
                   null, //source rectangle
                   new Color(antiGravSuitToggleColor, level.suitFade), //color
                   0, //rotation
                   Vector2.Zero, //origin
                   1f, //scale
                   SpriteEffects.None, //effects
                   1.0f); //layer depth
            }
        }

        /// <summary>
        /// Maps A to jump, X to suit tap, B to suit toggle, LB and LT to destroy and create anti,
        /// and RB and RT to destroy and create grav. Each tint is orange while the button is held
        /// and white otherwise; only the pad state is read, so keyboard play leaves every tint
        /// white.
        /// </summary>
        void noobHudColors(GamePadState gamepadState)
        {
            Color color = Color.Orange;
            if (gamepadState.IsButtonDown(Buttons.A))
            {
                jumpColor = color;
            }
            else
            {
                jumpColor = Color.White;
            }
            if (gamepadState.IsButtonDown(Buttons.X))
            {
                antiGravSuitTapColor = color;
            }
            else
            {
                antiGravSuitTapColor = Color.White;
            }
            if (gamepadState.IsButtonDown(Buttons.B))
            {
                antiGravSuitToggleColor = color;
            }
            else
            {
                antiGravSuitToggleColor = Color.White;
            }
            if (gamepadState.IsButtonDown(Buttons.LeftShoulder))
            {
                destroyAntiColor = color;
            }
            else
            {
                destroyAntiColor = Color.White;
            }
            if (gamepadState.IsButtonDown(Buttons.LeftTrigger))
            {
                createAntiColor = color;
            }
            else
            {
                createAntiColor = Color.White;
            }
            if (gamepadState.IsButtonDown(Buttons.RightShoulder))
            {
                destroyGravColor = color;
            }
            else
            {
                destroyGravColor = Color.White;
            }
            if (gamepadState.IsButtonDown(Buttons.RightTrigger))
            {
                createGravColor = color;
            }
            else
            {
                createGravColor = Color.White;
            }
        }

        private void DrawDeathMessage(Vector2 center)
        {
            // Centers the Died text horizontally by subtracting half its measured width, 200 above
            // the given center, with alpha level.deathMsgFade.
            spriteBatch.DrawString(menuFont, Died, new Vector2(center.X - menuFont.MeasureString(Died).X / 2, center.Y - 200f), new Color(Color.White, level.deathMsgFade), 0.0f, Vector2.Zero, 1, SpriteEffects.None, 0.92f);
        }

        /// <summary>
        /// The first call builds the viewport and starts the title typing; later calls clear the
        /// screen first. The typed text is drawn at (90, 210).
        /// </summary>
        private void DrawStartScreen()
        {
            // Have to call it here so that all resolutions get drawn correctly
            if (!gameIsInitialized)
            {
                InitializeGame();
                InitializeStartGameScreen();
                gameIsInitialized = true;
            }
            else
            {
                preDraw();
            }
            spriteBatch.DrawString(hudFont, Text, new Vector2(90, 210), Color.White);
        }

        /// <summary>
        /// Same lazy setup as the start screen, but it also starts the splash fade chain; the
        /// splash image is drawn at alpha splashFade.
        /// </summary>
        private void DrawSplashScreen()
        {
            // Have to call it here so that all resolutions get drawn correctly
            if (!gameIsInitialized)
            {
                InitializeGame();
                gameIsInitialized = true;
                initializeSplash();
            }
            else
            {
                preDraw();
            }
            spriteBatch.Draw(splashTexture, Vector2.Zero, null, new Color(Color.White, splashFade), 0.0f,
                Vector2.Zero, 1, SpriteEffects.None, .9f);
        }
        /// <summary>
        /// Handles input for quitting the game.
        /// </summary>
        private void HandleInput()
        {
            if (showingStartupScreen)
            {
                return;
            }
            if (level.Player.pausePlayerMovement || level.Player.pausingDisabled)
            {
                return;
            }
            keyboardState = Keyboard.GetState();
            gamepadState = GamePad.GetState(controllingPlayer);
            mouseState = Mouse.GetState();
            // Losing focus pauses play, except while a plot is showing.
            if (!IsActive && !showingPlot && playingLevel)
            {
                gameIsPaused = true;
                gameJustPaused = true;
            }
            // if paused don't do other input
            if (gameIsPaused)
            {
                // While paused, only the menu reads input, and the continue state below is not
                // updated.
                level.menu.GetInput();
                return;
            }
            if (showHud)
            {
                noobHudColors(gamepadState);
            }
            // Gamepad Start pauses only outside plots and only for gamepad play; Escape and Enter
            // always pause, and the same keys also count as continue below.
            if ((!showingPlot && gamepadState.IsButtonDown(Buttons.Start) && !usingKeyboard) || keyboardState.IsKeyDown(Keys.Escape) || keyboardState.IsKeyDown(Keys.Enter))
            {
                if (!isPausing && !gameIsPaused)
                {
                    gameIsPaused = true;
                    gameJustPaused = true;
                }
                isPausing = true;
            }
            else if (gamepadState.IsButtonUp(Buttons.Start))
            {
                isPausing = false;
            }
            
            bool continuePressed =
                keyboardState.IsKeyDown(Keys.Space) ||
                keyboardState.IsKeyDown(Keys.Escape) ||
                keyboardState.IsKeyDown(Keys.W) ||
                keyboardState.IsKeyDown(Keys.Enter) ||
                (gamepadState.IsButtonDown(ContinueButton) && !usingKeyboard);

            // Perform the appropriate action to advance the game and
            // to get the player back to playing.
            if (!wasContinuePressed)
            {
                if (continuePressed)
                {
                    // Respawns only when the level has enabled restart; the flag is cleared so one
                    // press gives one respawn.
                    if (!level.Player.IsAlive && enableRestart)
                    {
                        enableRestart = false;
                        level.StartNewLife();
                    }
                    else if (level.showWinOverlay == true)
                    {
                        firstTimePlayingLevel = true;

                        savePoint = 0;
                        setBackground();
                        LoadNextLevel();
                        if (musicTimer > 120 || MediaPlayer.State == MediaState.Stopped)
                        {
                            if (musicAccess)
                            {
                                firstSong.StopSounds();
                            }
                            musicTimer = 0;
                            if (songs.Count - 1 < songIndex)
                                songIndex = 0;
                            if (songIndex == 1)
                                MediaPlayer.Volume = .65f;
                            else
                                MediaPlayer.Volume = .7f;
                            if (musicAccess)
                            {
                                MediaPlayer.Play(songs[songIndex]);
                            }
                            songIndex++;
                        }
                    }
                }
            }

            // This path does not check the continue input: while the win overlay shows and status
            // is null, it resets the level state, rotates music under the same 120 s rule and
            // loads the next level.
            if (level.showWinOverlay == true && status == null)
            {
                firstTimePlayingLevel = true;
                savePoint = 0;
                setBackground();
                levelTime = 0;
                if (musicTimer > 120 || MediaPlayer.State == MediaState.Stopped)
                {
                    if (musicAccess)
                    {
                        firstSong.StopSounds();
                    }
                    musicTimer = 0;
                    if (songs.Count - 1 < songIndex)
                        songIndex = 0;
                    if (musicAccess)
                    {
                        MediaPlayer.Play(songs[songIndex]);
                    }
                    songIndex++;
                }
                LoadNextLevel();
            }
            // Stored for the edge check on the next frame; the early returns above leave the old
            // value in place.
            wasContinuePressed = continuePressed;
        }


        public void playOpenDoorSound()
        {
            // Plays at volume 0.5.
            level.game.openDoor.Play(.5f, 0.0f, 0.0f);
        }

        public void playAntiSuitSound(bool activate)
        {
            // A true argument plays deactivateAnti and a false one plays activateAnti, both at
            // volume 0.1.
            if (activate)
            {
                level.game.deactivateAnti.Play(.1f, 0.0f, 0.0f);
            }
            else
                level.game.activateAnti.Play(.1f, 0.0f, 0.0f);
        }

        public void playDeathSound()
        {
            // Plays at volume 0.4.
            death1.Play(.4f, 0.0f, 0.0f);
        }

        /// <summary>
        /// Runs when the finalizer thread collects this object, at a time the runtime chooses, and
        /// passes the stored handle to the native shutdown call.
        /// </summary>
        ~PlatformerGame()
        {
            shutDownProgram(SteamAccess);
        }


    }
        /// <summary>
        /// Keeps every SoundEffectInstance it starts so the group can be paused, stopped or
        /// re-volumed together. The list only shrinks through cleanupSounds, which removes stopped
        /// instances.
        /// </summary>
        public class SFXManager
    {
        List<SoundEffectInstance> activeSounds;
        float volume = 1f;

        public SFXManager()
        {
            activeSounds = new List<SoundEffectInstance>();
        }

        public void playSound(SoundEffect sound)
        {
            // Each call creates a new instance at the stored volume, so one sound can play several
            // times over itself.
            SoundEffectInstance temp = sound.CreateInstance();
            temp.Volume = volume;
            temp.Play();
            activeSounds.Add(temp);
        }

        /// <summary>
        /// Pauses only instances that are playing at that moment; stopped or already-paused ones
        /// are left as they are.
        /// </summary>
        public void pauseSounds()
        {
            foreach (SoundEffectInstance sound in activeSounds)
            {
                if (sound.State == SoundState.Playing)
                    sound.Pause();
            }
        }

        /// <summary>
        /// Stores the volume for later instances and applies it to every tracked one, including
        /// stopped ones.
        /// </summary>
        public void setVolume(float vol)
        {
            volume = vol;
            foreach (SoundEffectInstance sound in activeSounds)
            {
                sound.Volume = vol;
            }
        }

        public void cleanupSounds()
        {
            // Stopped instances are gathered first and removed in a second loop, because changing
            // a List during foreach throws InvalidOperationException.
            List<SoundEffectInstance> removeSounds = new List<SoundEffectInstance>();
            foreach (SoundEffectInstance sound in activeSounds)
            {
                if (sound.State == SoundState.Stopped)
                    removeSounds.Add(sound);
            }
            foreach (SoundEffectInstance sound in removeSounds)
            {
                activeSounds.Remove(sound);
            }
        }

        public void StopSounds()
        {
            // Stops every tracked instance but keeps them in the list until cleanupSounds runs.
            foreach (SoundEffectInstance instance in activeSounds)
            {
                instance.Stop();
            }
        }
    }

}
