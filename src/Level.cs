using System;
using System.Collections.Generic;
using System.IO;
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
    /// A uniform grid of tiles with collections of obstacles, items and enemies.
    /// The level owns the player and controls the game's win and lose
    /// conditions.
    /// </summary>
    class Level : IDisposable
    {
        #region Variables

        // Number of extra vertical tiles needed for drawing tiles.
        private const int EntityLayer = 2;

        private static readonly Point InvalidPosition = new Point(-1, -1);
        private const int PointsPerSecond = 5;

        public int ScreenHeight;
        public int ScreenWidth;

        public Tile[,] tiles; // Physical structure of the level.
        private Layer[] layers; // The layers that comprise the parallaxed background.

        public int left = 0;
        public int right = 0;
        public int top = 0;
        public int bottom = 0; 

        public Texture2D fadeTexture;
        // Entities in the level.
        private Player player;
        public Player Player
        {
            get { return player; }
        }

        public Menus menu;
        public SpriteFont font;

        public int whichGravRocket;
        public int whichAntiRocket;
        public int whichGravWell;
        public int whichAntiWell;
        public float antiFade;
        public float gravFade;
        public float suitFade;

        public EnemySettings enemySettings = new EnemySettings();
        private GunEnemy gun;

        public LevelEvents levelEvents;
        public StarParticleSystem starParticleSystem;

        public List<SoundEffect> voiceSounds = new List<SoundEffect>();
        public List<string> SFXStrings = new List<string>();

        public List<Rocket> levelGravRockets = new List<Rocket>();
        public List<Rocket> levelAntiRockets = new List<Rocket>();
        public List<GravWell> levelGravWells = new List<GravWell>();
        public List<GravWell> levelAntiWells = new List<GravWell>();

        public float levelOneMessageFade = 1f;
        public float levelZeroMessageFade = 1f;

        public List<Rocket> gravRockets = new List<Rocket>();
        public List<Rocket> antiRockets = new List<Rocket>();

        private int enemyGravGunCount;
        private int enemyBillGunCount;

        public int yColorChangeHeight = 10;

        public float levelColorAmount = 0;
        public float levelColorDelay = 0;

        //enemies
        public List<GunEnemy> enemyGuns = new List<GunEnemy>();
        public List<Rocket> enemyGravRockets = new List<Rocket>();
        public List<GravWell> enemyGravWells = new List<GravWell>();
        public List<GravWell> gravWells = new List<GravWell>();
        public List<GravWell> antiWells = new List<GravWell>();

        private int buttonCount;

        public List<StartNewGameDoor> startNewGameDoors = new List<StartNewGameDoor>();
        public List<ContinueGameDoor> continueGameDoors = new List<ContinueGameDoor>();
        public List<LevelSelectGameDoor> levelSelectGameDoors = new List<LevelSelectGameDoor>();
        
        // obstacles and items
        public List<BaseItem> items = new List<BaseItem>();
        public List<BaseObstacle> obstacles = new List<BaseObstacle>();
        public List<BaseObstacle> behindObstacles = new List<BaseObstacle>();
        public List<backgroundObjects> backObjects = new List<backgroundObjects>();
        public ObstacleHandler obstacleHandler;
        private backgroundObjects bObject;
        public List<LockedExit> lockedExits = new List<LockedExit>();

        //Obstacle actives
        private GravWell well;
        private Rocket rocket;
        private BaseObstacle obstacle;
        private BaseItem item;

        private Vector2 start;
        private Point exit = InvalidPosition;
        public Random random = new Random();
        public float cameraPosition;
        public float cameraPositionYAxis = 0;

        public float deathMsgFade = 0;
        public bool levelColorDown = false;

        private Vector2 toppingPosition;
        private Vector2 halfTile = new Vector2(Tile.Width / 2, Tile.Height / 2);
        private Vector2 tileSize = Tile.Size;
        private Texture2D tileTexture;

        // Level game state.
        public bool reachedExit;
        public bool showWinOverlay;
        public bool levelIsReady = false;
        public bool levelDoneLoading = false;

        public bool oneTimeClick = false;
        public bool showMessage = true;
        public float messageFade = 0f;
        public bool justSpawned = true;
        // Level content.        
        public Matrix cameraTransform;

        private ContentManager content;

        private SoundEffect exitReachedSound;

        public PlatformerGame game;

        public Texture2D plotTexture;
        public Vector2 plotOrigin;

        #endregion

        public int Width;
        public ContentManager Content
        {
            get { return content; }
        }
        #region Loading

        /// <summary>
        /// Constructs a new level.
        /// </summary>
        /// <param name="serviceProvider">
        /// The service provider that will be used to construct a ContentManager.
        /// </param>
        /// <param name="path">
        /// The absolute path to the level file to be loaded.
        /// </param>
        public Level(IServiceProvider serviceProvider, string path, SpriteFont hudFont, PlatformerGame platGame)
        {
            justSpawned = true;

            font = hudFont;
            game = platGame;
            enemySettings.reset();

            if (game.otherResolution)
            {
                ScreenHeight = game.GraphicsDevice.Viewport.Height / Tile.Height;
                ScreenWidth = game.GraphicsDevice.Viewport.Width / Tile.Width;
            }
            else
            {
                ScreenHeight = game.GraphicsDevice.Viewport.Height / Tile.Height;
                ScreenWidth = game.GraphicsDevice.Viewport.Width / Tile.Width;
            }

            // Added this line in to stop starParticles from remaining after death 
            game.particleSystemManager.DestroyAndRemoveAllParticleSystems();

            starParticleSystem = new StarParticleSystem(platGame);
            starParticleSystem.AutoInitialize(game.GraphicsDevice, game.Content, this);
            game.particleSystemManager.AddParticleSystem(starParticleSystem);

            // Create a new content manager to load content used just by this level.
            content = new ContentManager(serviceProvider, "Content");

            if (game.levelIndex == 0)
            {
                plotTexture = Content.Load<Texture2D>("Plot/plotfinal");
                plotOrigin = new Vector2(plotTexture.Width / 2f, plotTexture.Height / 2f);
            }

            menu = new Menus(this);
           

            //Load level from file
            LoadTiles(path);

            game.gameIsPaused = false;
            player.pausingDisabled = true;

            fadeTexture = new Texture2D(game.GraphicsDevice, 1, 1);
            Color[] color = new Color[] { new Color(0f, 0f, 0f, 1) };
            fadeTexture.SetData(color);
        }

        public void loadLevelSpecificContent()
        {
            layers = new Layer[1];
            // Load background layer textures.
            switch (game.currentBG)
            {
                case 0:
                    layers[0] = new Layer(Content, "Backgrounds/casperium", 0.4f);
                    break;
                case 1:
                    layers[0] = new Layer(Content, "Backgrounds/casperium2", 0.4f);
                    break;
                case 2:
                    layers[0] = new Layer(Content, "Backgrounds/bg4", 0.4f);
                    break;
                case 3:
                    layers[0] = new Layer(Content, "Backgrounds/casperium", 0.4f);
                    break;
                case 4:
                    layers[0] = new Layer(Content, "Backgrounds/bg4", 0.4f);
                    break;
                case 5:
                    layers[0] = new Layer(Content, "Backgrounds/removedGalaxies", 0.4f);
                    break;
                case 6:
                    layers[0] = new Layer(Content, "Backgrounds/removedGalaxies", 0.4f);
                    break;
                default:
                    layers[0] = new Layer(Content, "Backgrounds/tixolUse3", 0.5f);
                    break;
            }

            player.pausingDisabled = false;

            // setup all level events
            loadAndInitializeLevelEvents();

            showLevel();
           
        } 

        private void loadAndInitializeLevelEvents()
        {
            levelEvents = LevelManager.getLevel(game.levelIndex, this);
            levelEvents.LoadLevel();
        }

        /// <summary>
        /// Loads a tile map from a text file.  The file is assumed to be stored
        /// in the file system as a series of lines of text.
        /// Every Character has a part in the loading of a tile and the tile has to
        /// be loaded separately and specifically.
        /// </summary>
        /// <param name="path">The absolute path to the level text file.</param>
        private void LoadTiles(string path)
        {
            if (game.levelIndex == 999)
            {
                game.LoadGame();
            }

            // Load the level and ensure all of the lines are the same length.
            int width;
            List<string> lines = new List<string>();
            using (StreamReader reader = new StreamReader(path))
            {
                string line = reader.ReadLine();
                width = line.Length;
                while (line != null)
                {
                    lines.Add(line);
                    if (line.Length != width) { throw new Exception(string.Format("The length of line {0} is different from all preceeding lines.", lines.Count)); }
                    line = reader.ReadLine();
                }
            }
            // Allocate the tile grid.
            tiles = new Tile[width, lines.Count];

            // Loop over every tile position
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < tiles.GetLength(0); ++x)
                {
                      // Load each tile.
                    char tileType = lines[y][x];
                      tiles[x, y] = LoadTile(tileType, x, y);
                }
            }
            // Horizontal lenght of tile map.
            Width = tiles.GetLength(0);

            // check for tiles that can have Toppings if they are not surrounded on all sided by tiles
            LoadTileToppings();

            // Verify that the level has a player start point.
            if (Player == null) { throw new NotSupportedException("A level must have a starting point."); }
        }

        /// <summary>
        /// Check a certain tile to the right, left, top, or bottom to determine if the tile it is applied to can have
        /// toppings. If it can then set that particular topping to its texture for render time.
        /// </summary>
        private void LoadTileToppings()
        {
            bool useMainLogic = false;
            for (int y = 0; y < Height; ++y)
            {
                for (int x = 0; x < Width; ++x)
                {
                    //check for overall Tile that has toppings
                    useMainLogic = false;
                    if (tiles[x, y].useToppers && GetCollisionToppings(x, y) == TileCollision.Impassable)
                    {
                        //Set right hand tile topping tile if it is impassible and check to see if the 
                        //TileCollisionToppingList contains the type of tile.
                        if (GetCollisionToppingsForLevelInitialization(x + 1, y) == TileCollision.Impassable
                            && checkCollisionToppingType(tiles[x,y], tiles[x + 1, y]))
                        {
                            tiles[x, y].setTopping("RightTouching", Content, 0f, true);
                            useMainLogic = true;
                        }
                        //check for left hand side
                        else if (GetCollisionToppingsForLevelInitialization(x - 1, y) == TileCollision.Impassable)
                            {
                                if (checkCollisionToppingType(tiles[x,y], tiles[x - 1, y]))
                                {
                                    tiles[x, y].setTopping("LeftTouching", Content, 0f, true);
                                    useMainLogic = true;
                                }
                            }
                        //check for bottom side
                        else if (GetCollisionToppingsForLevelInitialization(x, y - 1) == TileCollision.Impassable
                                 && checkCollisionToppingType(tiles[x,y], tiles[x, y - 1])) 
                            {
                                tiles[x, y].setTopping("BottomTouching", Content, 0f, true);
                                useMainLogic = true;
                            }
                        //check for top side
                        else if (GetCollisionToppingsForLevelInitialization(x, y + 1) == TileCollision.Impassable
                                 && checkCollisionToppingType(tiles[x,y], tiles[x, y + 1])) 
                            {
                                tiles[x, y].setTopping("TopTouching", Content, 0f, true);
                                useMainLogic = true;
                            }
                        
                        //check for angles now that left, right, top, and bottom have been set
                        if (GetCollisionToppings(x + 1, y) != TileCollision.Impassable)
                        {
                            if (GetCollisionToppings(x, y + 1) != TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("BottomRight", Content, 0f);
                            }
                            else if (GetCollisionToppings(x, y - 1) != TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("TopRight", Content, 0f);
                            }
                            else if (!useMainLogic)
                            {
                                tiles[x, y].setTopping("Right", Content, 0f);
                            }
                        }
                        else if (GetCollisionToppings(x - 1, y) != TileCollision.Impassable)
                        {
                            if (GetCollisionToppings(x, y + 1) != TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("BottomLeft", Content, 0f);
                            }
                            else if (GetCollisionToppings(x, y - 1) != TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("TopLeft", Content, 0f);
                            }
                            else if (!useMainLogic)
                            {
                                tiles[x, y].setTopping("Left", Content, 0f);
                            }
                        }
                        else if (GetCollisionToppings(x, y + 1) != TileCollision.Impassable)
                        {
                            // tile is touching the left or right, but is also touching the bottom
                            if (!useMainLogic)
                            {
                                tiles[x, y].setTopping("Bottom", Content, 0f);
                            }
                            // check to see if it also has the need for an inner angle
                            if (GetCollisionToppings(x + 1, y + 1) == TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("InnerBottomRightLeft", Content, 0f);
                            }
                            else if (GetCollisionToppings(x - 1, y + 1) == TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("InnerBottomLeftRight", Content, 0f);
                            }
                        }
                        else if (GetCollisionToppings(x, y - 1) != TileCollision.Impassable)
                        {
                            // tile is touching the left or right, but is also touching the top
                            if (!useMainLogic)
                            {
                                tiles[x, y].setTopping("Top", Content, 0f);
                            }
                            // check to see if it also has the need for an inner angle
                            if (GetCollisionToppings(x + 1, y - 1) == TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("InnerTopRightLeft", Content, 0f);
                            }
                            else if (GetCollisionToppings(x - 1, y - 1) == TileCollision.Impassable)
                            {
                                tiles[x, y].setTopping("InnerTopLeftRight", Content, 0f);
                            }
                        }
                        //only inner angles left for tiles without and sides already set
                        else if (GetCollisionToppings(x + 1, y - 1) != TileCollision.Impassable)
                        {
                            tiles[x, y].setTopping("InnerTopLeft", Content, 0f);
                        }
                        else if (GetCollisionToppings(x + 1, y + 1) != TileCollision.Impassable)
                        {
                            tiles[x, y].setTopping("InnerBottomLeft", Content, 0f);
                        }
                        else if (GetCollisionToppings(x - 1, y - 1) != TileCollision.Impassable)
                        {
                            tiles[x, y].setTopping("InnerTopRight", Content, 0f);
                        }
                        else if (GetCollisionToppings(x - 1, y + 1) != TileCollision.Impassable)
                        {
                            tiles[x, y].setTopping("InnerBottomRight", Content, 0f);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Tile has toppings that can only appear on certain types of tiles not all tiles that are impassable.
        /// This check it to see if the tile is using the settable toppings on the proper Tile types.
        /// </summary>
        /// <param name="main">the main tile that the check in LoadTileToppings needs to use against</param>
        /// <param name="other">the other tile that needs to be checked to see if it has the tile type in the main tile's
        /// TileCollisionToppingList</param>
        /// <returns></returns>
        private bool checkCollisionToppingType(Tile main, Tile other)
        {
            foreach (string s in main.TileCollisionToppingList)
            {
                if (s == other.tileType)
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Loads an individual tile based on the character used for it in the level file.
        /// </summary>
        private Tile LoadTile(char tileType, int x, int y)
        {
            List<float> transparencys;
            switch (tileType)
            {
                // Blank space
                case '.':
                    return new Tile(null, TileCollision.Passable);

                    //startNewGameDoor spawnpoint
                case 'N':
                    return LoadNewGameTile(x, y);

                // Continue Game Door spawnpoint
                case 'C':
                    return LoadContinueGameTile(x, y);

                // Exit
                case 'X':
                    return LoadExitTile(x, y);

                case '+':
                   // gravWellHelper
                    return LoadBackObject(x, y, "WellHelperGrav");

                case '?':
                    // antiWellHelper
                    return LoadBackObject(x, y, "WellHelperAnti");

                case '2':
                    // FirstSavePoint (because we already press 1 for a plaftorm)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 2, false);
                    }
                    else
                    {
                        return LoadFirstSaveTile(x, y);
                    }


                case '3':
                    // SecondSavePoint
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 3, false);
                    }
                    else
                    {
                        return LoadSecondSaveTile(x, y);
                    }

                case '4':
                    // ThirdSavePoint
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 4, false);
                    }
                    else
                    {
                        return LoadThirdSaveTile(x, y);
                    }

                case '5':
                    // FourthSavePoint
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 5, false);
                    }
                    else
                    {
                        return LoadFourthSaveTile(x, y);
                    }

                case '6':
                    // FifthSavePoint
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 6, false);
                    }
                    else
                    {
                        return LoadFifthSaveTile(x, y);
                    }

                case '7':
                    // SixthSavePoint
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 7, false);
                    }
                    else
                    {
                        return LoadSixthSaveTile(x, y);
                    }

                case '8':
                    // SeventhSavePoint
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 8, false);
                    }
                    else
                    {
                        return LoadSeventhSaveTile(x, y);
                    }

                case '9':
                    // GravGunShip Normal
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 9, false);
                    }
                    else
                    {
                        return LoadGunShip(x, y, true, 3.2f);
                    }

                case '0':
                    // BillGunShip Normal
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 10, false);
                    }
                    else
                    {
                       return LoadGunShip(x, y, false, 2.5f);
                    }

                case 't':
                    // Arrow Tiles
                    return LoadArrowTile(x, y, "left");

                case 'y':
                    // Credit Word
                    return LoadWord(x, y, WordType.WelreRel);

                case 'u':
                    // Freesound Credit Word
                    return LoadWord(x, y, WordType.Freesound);

                case 'i':
                    // Credit Word
                    return LoadWord(x, y, WordType.Bratatec);

                case 'o':
                    // Credit Word
                    return LoadWord(x, y, WordType.Seldaza);

                case '@':
                    // Level select door
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 2, true);
                    }
                    else
                    {
                        return LevelSelectDoor(x, y, 999, false);
                    }

                case 'L':
                    // lockedExit
                    return LoadLockedExitTile(x, y);

                case '^':
                    // Arrow Tiles
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 6, true);
                    }
                    else
                    {
                        return LoadArrowTile(x, y, "up");
                    }

                case '&':
                    // Double Jump Tiles
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 7, true);
                    }
                    else
                    {
                        return LoadDoubleJumpItemTile(x, y);
                    }

                case '*':
                    // Double Jump Tiles
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 8, true);
                    }
                    else
                    {
                        return LoadDoubleJumpItemTile(x, y);
                    }

                case 'G':
                    // Grav Well Tiles
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 25, true);
                    }
                    else
                    {
                        return LoadGravWellItemTile(x, y, 1);
                    }


                case 'A':
                    // Music Word
                    return LoadWord(x, y, WordType.Music);

                case 'g':
                    // Grav Well
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 25, false);
                    }
                    else
                    {
                        return LoadGravWell(x, y, 1);
                    }


                case 'a':
                    // Anti Grav Well
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 21, false);
                    }
                    else
                    {
                        return LoadGravWell(x, y, 2);
                    }


                case 'r':
                    // Arrow Tiles
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 14, false);
                    }
                    else
                    {
                        return LoadArrowTile(x, y, "right");
                    }


                case 'v':
                    // 5-10 Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadWord(x, y, WordType.FiveToTen);
                    }
                    else
                    {
                        return LoadArrowTile(x, y, "downGrav");
                    }


                case 'B':
                    // Button
                    buttonCount++;
                    return LoadButtonTile(x, y, buttonCount);

                case 'O':
                    // Grav Gun
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 19, true);
                    }
                    else
                    {
                        enemyGravGunCount++;
                        return LoadGravGun(x, y, enemyGravGunCount);
                    }
                    

                case 'b':
                    // 10-15 Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadWord(x, y, WordType.TenToFifteen);
                    }
                    else
                    {
                        enemyBillGunCount++;
                       
                        return LoadBulletBillGun(x, y, enemyBillGunCount);
                    }
                    

                case 'M':
                    // Laser Left (left normal)
                    return LoadLaser(x, y, "left", "left");

                case ':':
                    // Laser Left (none)
                    return LoadLaser(x, y, "left", "none");

                case 'Y':
                    // Laser Left (right normal)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 16, true);
                    }
                    else
                    {
                        return LoadLaser(x, y, "left", "right");
                    }

                case 'U':
                    // Laser Left (right normal)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 17, true);
                    }
                    else
                    {
                        return LoadLaser(x, y, "left", "right");
                    }

                case 's':
                     // Laser Left (left fake)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 22, false);
                    }
                    else
                    {
                        return LoadLaser(x, y, "left", "left", true);
                    }

                case 'd':
                    // Laser Left (right fake)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 23, false);
                    }
                    else
                    {
                        return LoadLaser(x, y, "left", "right", true);
                    }


                case '\'':
                    // Laser Right (right normal)
                    return LoadLaser(x, y, "right", "right");

                case '|':
                    // Laser right (none)
                    return LoadLaser(x, y, "right", "none");

                case ',':
                    // Laser Right (left normal)
                    return LoadLaser(x, y, "right", "left");

                case '[':
                    // Laser Right (right fake)
                    return LoadLaser(x, y, "right", "right", true);

                case ']':
                    // Laser Right (left fake)
                    return LoadLaser(x, y, "right", "left", true);

                case '-':
                    // Laser Bottom (none)
                    return LoadLaser(x, y, "bottom", "none");

                case '/':
                    // Laser Bottom (left normal)
                    return LoadLaser(x, y, "bottom", "left");

                case '\\':
                    // Laser Bottom (right normal)
                    return LoadLaser(x, y, "bottom", "right");

                case 'k':
                    // Laser Bottom (left fake)
                    return LoadLaser(x, y, "bottom", "left", true);

                case 'j':
                    // Laser Bottom (right fake)
                    return LoadLaser(x, y, "bottom", "right", true);

                case '~':
                    // Laser top (none)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 3, true);
                    }
                    else
                    {
                        return LoadLaser(x, y, "top", "none");
                    }
                        

                case '(':
                    // Laser top (right normal)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 9, true);
                    }
                    else
                    {
                        return LoadLaser(x, y, "top", "right");
                    }
                        

                case '{':
                    // Laser top (right fake)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 20, true);
                    }
                    else
                    {
                        return LoadLaser(x, y, "top", "right", true);
                    }
                        

                case '}':
                    // Laser top (left fake)
                    return LoadLaser(x, y, "top", "left", true);

                case ')':
                    // Laser top (left normal)
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 10, true);
                    }
                    else
                    {
                        return LoadLaser(x, y, "top", "left");
                    }



                case ';':
                    //generic metal platform
                    return LoadVarietyTile("BlockB", 2, TileCollision.Passable);

                // Player 1 start point.
                case '1':
                    // StartSpawnPoint1
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 1, false);
                    }
                    else
                    {
                        return LoadStartTile(x, y);
                    }

                case 'F':
                    // SpikeBall
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 24, true);
                    }
                    else
                    {
                        return LoadSpikeBall(x, y, "LeftRight");
                    }

                case 'I':
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 18, true);
                    }
                    else
                    {
                        return LoadSpikeBall(x, y, "UpDown");
                    }

                case 'q':
                    // SpikeBall
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 11, false);
                    }
                    else
                    {
                        return LoadSpikeBall(x, y, "LeftRightgrav");
                    }

                case 'w':
                    // SpikeBall
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 12, false);
                    }
                    else
                    {
                        return LoadSpikeBall(x, y, "UpDowngrav");
                    }

                case 'h':
                    // Hard Platform
                    return LoadHardPlatform(x, y, "falling");

                case '_':
                    // Platform
                    return LoadPlatform(x, y, "normal");

                case '!':
                    // Platform
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 1, true);
                    }
                    else
                    {
                        return LoadPlatform(x, y, "falling");
                    }

                case 'V':
                    // Platform
                    return LoadPlatform(x, y, "gravity");

                case 'Q':
                    // Credit Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 11, true);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Prinomex);
                    }
                    

                case 'e':
                    // Credit Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 13, false);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Ali);
                    }

                case 'Z':

                    // Backgrounds Word
                    return LoadWord(x, y, WordType.Backgrounds);

                case 'W':
                    // Win Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 12, true);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Win);
                    }
                    

                case 'E':
                    // 11-15 Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 13, true);
                    }
                    else
                    {
                        return new Tile(null, TileCollision.Passable);
                    }
                    

                case 'R':
                    // 15-20 Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 14, true);
                    }
                    else
                    {
                        return new Tile(null, TileCollision.Passable);
                    }
                    

                case 'T':
                    // 20-25 Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 15, true);
                    }
                    else
                    {
                        return new Tile(null, TileCollision.Passable);
                    }
                    

                case 'c':
                    // # to # Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadWord(x, y, WordType.OneToFive);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Continue);
                    }
                    

                case 'n':
                    // # to # Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadWord(x, y, WordType.FifteenToTwenty);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.newGame);
                    }
                    

                case 'P':
                    // Credit Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadStartTile(x, y);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Mibelio);
                    }
                    

                case 'f':
                    // Credit Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 24, false);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Ian);
                    }
                    

                case 'H':
                    // Credit Word
                    return LoadWord(x, y, WordType.GalroMex);

                case 'z':
                    // Normal Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadWord(x, y, WordType.Normal);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Art);
                    }

                case 'D':
                    // Design Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 23, true);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Design);
                    }
                    

                case 'm':
                    // Sound Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadWord(x, y, WordType.TwentyToTwentyFive);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Sound);
                    }
                    

                case 'p':
                    // Programming Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 20, false);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.Programming);
                    }
                    

                case 'S':
                    // DPSF Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 22, true);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.DPSF);
                    }

                case 'x':
                    // Game Word
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LoadWord(x, y, WordType.Hard);
                    }
                    else
                    {
                        return LoadWord(x, y, WordType.MibelioGame);
                    }

                // background tiles that are unique individually

                case '#':
                    //Metal2
                    return LoadBaseTile("Metal2", x, y, 4, TileCollision.Impassable, 1f, true);

                case '$':
                    // PlatWall
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 4, true);
                    }
                    else
                    {
                        return LoadPlatWall(x, y);
                    }

                   

                case '%':
                    //Metal1
                    if (game.levelIndex == 999) //If in level select mode, this will call the level select door in the bounds of the code
                    {
                        return LevelSelectDoor(x, y, 5, true);
                    }
                    else
                    {
                        return LoadBaseTile("Metal1", x, y, 6, TileCollision.Impassable);
                    }

                    

                case 'α':
                    backObjects.Add(new genericBackObject(this, new Vector2(x, y), "BotCylRip", 1f, 1f, 0f, -9f, 1f));
                    return new Tile(null, TileCollision.Passable);

                case 'γ':
                    backObjects.Add(new genericBackObject(this, new Vector2(x, y), "TopCylRip", 1f, 0f, 0f, -9f, 1f));
                    return new Tile(null, TileCollision.Passable);

                case 'δ':
                         transparencys = new List<float>();
                        transparencys.Add(.5f);
                        transparencys.Add(1f);
                        transparencys.Add(1.5f);
                        backObjects.Add(new genericBackObject(this, new Vector2(x, y), "Doom", transparencys, 0f, 2f, 0f, 0f, 1f));
                        return new Tile(null, TileCollision.Passable);

                case '=':
                    //Metal3
                    return LoadBaseTile("Metal3", x, y, 4, TileCollision.Impassable);

                
                case 'β':
                    //glass
                    return LoadBaseTile("glass1", x, y, 6, TileCollision.Impassable,.1f,false);

                default:
                    throw new NotSupportedException(String.Format("Unsupported tile type character '{0}' at position {1}, {2}.", tileType, x, y));
            }

        }
        
        //Here we will convert the data on our own. Each Tile measures 64x48
        private Tile LoadTile(string name, TileCollision collision)
        {
            return new Tile(Content.Load<Texture2D>("Tiles/" + name), collision);
        }
        //Now we introduce TileCollision into our load function. Sometimes 
        // I might have tiles defined in the map with so many variations that 
        // I don't want to name them individually. I can just omit the number 
        // and specify how many variations exist and the game will randomly pick 
        // one at load time.
        private Tile LoadVarietyTile(string baseName, int variationCount, TileCollision collision)
        {
 
            int index = random.Next(variationCount);
            return LoadTile(baseName + index, collision);
        }
        private Tile LoadBaseTile(string baseName, int x, int y, int TextureSize, TileCollision collision)
        {
            int newx = x;
            while (newx > TextureSize-1) { newx = newx - TextureSize; }
            int newy = y;
            while (newy > TextureSize - 1) { newy = newy - TextureSize; }

            string index = baseName + "/" + newx + newy;
            return new Tile(Content.Load<Texture2D>("Tiles/" + index), collision, baseName);
        }
        private Tile LoadBaseTile(string baseName, int x, int y, int TextureSize, TileCollision collision, float transparency, bool useToppers)
        {
            int newx = x;
            while (newx > TextureSize - 1) { newx = newx - TextureSize; }
            int newy = y;
            while (newy > TextureSize - 1) { newy = newy - TextureSize; }

            string index = baseName + "/" + newx + newy;
            return new Tile(Content.Load<Texture2D>("Tiles/" + index), collision, baseName, transparency, false,useToppers);
        }
        /// <summary>
        /// Instantiates a Continue Game Tile. For menu purposes. Continue is selectable in the Main Menu.
        /// </summary>
        private Tile LoadContinueGameTile(int x, int y)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            continueGameDoors.Add(new ContinueGameDoor(this, new Vector2(pos.X, pos.Y)));

            return new Tile(null, TileCollision.Passable);
        }

        private Tile LevelSelectDoor(int x, int y, int level, bool hard)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            levelSelectGameDoors.Add(new LevelSelectGameDoor(this, new Vector2(pos.X, pos.Y),level, hard));

            return new Tile(null, TileCollision.Passable);
        }

        

        /// <summary>
        /// Instantiates a Laser character.
        /// </summary>
        private Tile LoadLaser(int x, int y, string against, string end)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            obstacles.Add(new Laser(this, new Vector2(pos.X, pos.Y), against, end));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a Laser character.
        /// </summary>
        private Tile LoadLaser(int x, int y, string against, string end, bool fakeEnd)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            obstacles.Add(new Laser(this, new Vector2(pos.X, pos.Y), against, end, fakeEnd));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a Double Jump Character.
        /// </summary>
        private Tile LoadDoubleJumpItemTile(int x, int y)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            items.Add(new DoubleJump(this, new Vector2(pos.X, pos.Y)));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a well item character. Well item cannot hurt the user.
        /// </summary>
        private Tile LoadWellImmunityItemTile(int x, int y)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            items.Add(new WellImmunityItem(this, new Vector2(pos.X, pos.Y)));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates an Arrow tile. Points the direction required in the tileType
        /// </summary>
        private Tile LoadArrowTile(int x, int y, string arrowType)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            backObjects.Add(new Arrows(this, new Vector2(pos.X, pos.Y), arrowType));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a well that shoots from the item 
        /// </summary>
        private Tile LoadGravWellItemTile(int x, int y, int GravityType)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            items.Add(new GravWellItem(this, new Vector2(pos.X, pos.Y), GravityType));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a well that shoots from the object character
        /// </summary>
        private Tile LoadGravWell(int x, int y, int GravityType)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;
            Vector2 wellPosition = new Vector2(pos.X, pos.Y);
            enemyGravWells.Add(new GravWell(this, wellPosition, GravityType, true).Fire(wellPosition));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a background object. This object is only relevant for the pre game tutorial and disappears 
        /// on the hard mode versions of the level
        /// </summary>
        private Tile LoadBackObject(int x, int y, string backType)
        {
            if (game.hardMode)
            {
                return new Tile(null, TileCollision.Passable);
            }
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;
           
            switch (backType)
            {
                case "WellHelperGrav":
                    backObjects.Add(new gravWellHelper(this, new Vector2(pos.X, pos.Y), RocketType.gravity));
                    break;
                case "WellHelperAnti":
                    backObjects.Add(new gravWellHelper(this, new Vector2(pos.X, pos.Y), RocketType.antigravity));
                    break;
            }

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a button that opens a door. The door is attached to the button as it is placed within the
        /// level design. Created with the buttonCount to keep specific of each button-door combo.
        /// </summary>
        private Tile LoadButtonTile(int x, int y, int buttonCount)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            items.Add(new Button(this, new Vector2(pos.X, pos.Y), buttonCount));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates the start new game door for menu puroposes the New Game selectable in the main menu
        /// </summary>
        private Tile LoadNewGameTile(int x, int y)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            startNewGameDoors.Add(new StartNewGameDoor(this, new Vector2(pos.X, pos.Y)));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a lockedExit Tile. This exit is specific to levels 15 and on that exit only opens 
        /// when grav or antiGrav are in the rocketstorebench
        /// </summary>
        private Tile LoadLockedExitTile(int x, int y)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            lockedExits.Add(new LockedExit(this, new Vector2(pos.X, pos.Y)));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Instantiates a word that is used for tutorial and credits in the level file
        /// </summary>
        private Tile LoadWord(int x, int y, WordType word)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            obstacles.Add(new Words(this, new Vector2(pos.X, pos.Y), (int)word));
            

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Changes based on hard mode. The idea is that game.hardMode will change how the level is setup
        /// </summary>
        private Tile LoadHardPlatform(int x, int y, string type)
        {
            if (game.hardMode)
            {
                Rectangle bounds = GetBounds(x, y);

                Point pos = bounds.Center;

                obstacles.Add(new Platform(this, new Vector2(pos.X, pos.Y), type));
            }
            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// A standard platform that is used across all levels
        /// </summary>
        private Tile LoadPlatform(int x, int y, string type)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

          
            // makes all platforms on all levels falling on hard mode (except for plats that need still
            if (game.hardMode)
            {
                if (type != "gravity" && game.levelIndex != 9 && game.levelIndex != 7 && game.levelIndex != 5 && game.levelIndex != 6 && game.levelIndex != 8 && game.levelIndex != 18)
                {
                    type = "falling";
                }
            }
            

            obstacles.Add(new Platform(this, new Vector2(pos.X, pos.Y), type));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Places a bouncing spikeBall character. Could be determined to move up/down or left/right
        /// </summary>
        private Tile LoadSpikeBall(int x, int y, string type)
        {
            if (game.hardMode)
            {
                if (type == "UpDown")
                {
                    type = "UpDowngrav";
                }

                if (type == "LeftRight")
                {
                    type = "LeftRightgrav";
                }
            }

            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            obstacles.Add(new SpikeBall(this, new Vector2(pos.X, pos.Y), type));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Places a wall that is drawn behind the other obstacles.
        /// </summary>
        private Tile LoadPlatWall(int x, int y)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            behindObstacles.Add(new PlatWall(this, new Vector2(pos.X, pos.Y)));

            return new Tile(null, TileCollision.Passable);
        }

       
        /// <summary>
        /// Places a tiled ship. Grav or bill depending on type
        /// </summary>
        private Tile LoadGunShip(int x, int y, bool grav, float Seconds)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            if (game.hardMode)
            {

                obstacles.Add(new GunShip(this, new Vector2(pos.X, pos.Y), true, Seconds));
            }
            else
            {
                obstacles.Add(new GunShip(this, new Vector2(pos.X, pos.Y), grav, Seconds));
            }

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Create the start tile of the level. The player's instantiation location is determined here.
        /// </summary>
        private Tile LoadStartTile(int x, int y)
        {
            if (game.savePoint == 0)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadFirstSaveTile(int x, int y)
        {
            if (game.savePoint == 1)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadSecondSaveTile(int x, int y)
        {
            if (game.savePoint == 2)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadThirdSaveTile(int x, int y)
        {
            if (game.savePoint == 3)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadFourthSaveTile(int x, int y)
        {
            if (game.savePoint == 4)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadFifthSaveTile(int x, int y)
        {
            if (game.savePoint == 5)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadSixthSaveTile(int x, int y)
        {
            if (game.savePoint == 6)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        private Tile LoadSeventhSaveTile(int x, int y)
        {
            if (game.savePoint == 7)
            {
                if (Player != null)
                    throw new NotSupportedException("A level may only have one starting point.");

                start = RectangleExtensions.GetBottomCenter(GetBounds(x, y));
                player = new Player(this, start);
            }

            return new Tile(null, TileCollision.Passable);
        }
        /// <summary>
        /// Instantiates an exit tile. It is only a lockedExit that will always be unlocked.
        /// This prevents us from creating two separate exit types.
        /// </summary>
        private Tile LoadExitTile(int x, int y)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            lockedExits.Add(new LockedExit(this, new Vector2(pos.X, pos.Y), true));

            return new Tile(null, TileCollision.Passable);
        }

      

        /// <summary>
        /// Instantiates a billBullets gun that drops billBullets from the gun.
        /// Assigned by the count of billBullets in the level. This is only for unlocking the gun
        /// </summary>
        private Tile LoadBulletBillGun(int x, int y, int enemyBillGunCount)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            enemyGuns.Add(new BulletBillGun(this, new Vector2(pos.X, pos.Y), enemyBillGunCount));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// A gravity well spawning gun. Assigned by the grav gun count. This is only for unlocking the gun.
        /// </summary>
        private Tile LoadGravGun(int x, int y, int enemyGravGunCount)
        {
            Rectangle bounds = GetBounds(x, y);

            Point pos = bounds.Center;

            enemyGuns.Add(new StationaryGravGun(this, new Vector2(pos.X, pos.Y), enemyGravGunCount));

            return new Tile(null, TileCollision.Passable);
        }

        /// <summary>
        /// Unloads the level content.
        /// </summary>
        public void Dispose()
        {
            Content.Unload();
            fadeTexture.Dispose();
        }

        #endregion

        #region Bounds and collision

        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// This method handles tiles outside of the levels boundries by making it
        /// impossible to escape past the left or right edges, but allowing things
        /// to jump beyond the top of the level and fall off the bottom.
        /// </summary>
        public TileCollision GetCollision(int x, int y)
        {
            if (x < 0 || x >= Width)
                return TileCollision.Impassable;
            if (y < 0 || y >= Height)
                return TileCollision.Passable;
            return tiles[x, y].Collision;
        }
        /// <summary>
        /// Gets the collision mode of the tile at a particular location.
        /// This method handles tiles outside of the levels boundries by making it
        /// impossible to escape past the left right, top, or bottom edges
        /// used for toppings
        /// </summary>
        public TileCollision GetCollisionToppings(int x, int y)
        {
            if (x < 0 || x >= Width)
                return TileCollision.Impassable;
            if (y < 0 || y >= Height)
                return TileCollision.Impassable;
            return tiles[x, y].Collision;
        }

       
        public TileCollision GetCollisionToppingsForLevelInitialization(int x, int y)
        {
            if (x < 0 || x >= Width)
                return TileCollision.Other;
            if (y < 0 || y >= Height)
                return TileCollision.Other;
            return tiles[x, y].Collision;
        }

       
        /// <summary>
        /// Gets the bounding rectangle of a tile in world space.
        /// </summary>        
        public Rectangle GetBounds(int x, int y)
        {
            return new Rectangle(x * Tile.Width, y * Tile.Height, Tile.Width, Tile.Height);
        }

        public int Height
        {
            
            get
            {
                return tiles.GetLength(1);
            }
        }

        #endregion

        #region Updating

        public void updateLevelColor(GameTime gameTime)
        {
            float colorSpeed = 0.33f;

            if (levelColorDelay > 1f)
            {
                if (levelColorAmount > 0.3f)
                {
                    levelColorDelay = 0f;
                    levelColorDown = true;
                }

                else if (0f > levelColorAmount)
                {
                    levelColorDelay = 0f;
                    levelColorDown = false;
                }

                float change = 1;
                if (levelColorDown) change = -1;

                levelColorAmount += (float)gameTime.ElapsedGameTime.TotalSeconds * .5f * colorSpeed * change;
            }
            else
            {
                levelColorDelay += (float)gameTime.ElapsedGameTime.TotalSeconds;
            }
        }
        /// <summary>
        /// Updates all objects in the world and performs collision between them.
        /// </summary>
        public void Update(GameTime gameTime)
        {
            updateLevelColor(gameTime);

            game.levelColor = DPSFHelper.LerpColor(Color.White, Color.Blue, levelColorAmount);

            if (levelIsReady)
            {
                if (this.Player.IsAlive)
                {
                    UpdateLockedExits(gameTime);

                    UpdateEnemyGuns(gameTime);

                    UpdateRockets(gameTime);

                    UpdateWells(gameTime);

                    // update new Game and continue Game Doors
                    if (game.levelIndex == 0)
                    {
                        UpdateNewGameDoors(gameTime);

                        UpdateContinueGameDoors(gameTime);
                    }

                    UpdateLevelSelectGameDoors(gameTime);

                    UpdateObstacles(gameTime);

                    UpdateBackObjects(gameTime);

                    this.Player.Update(gameTime);

                    UpdateItems(gameTime);
                    
                    // Falling off the bottom of the level kills the player.
                    if (this.Player.BoundingRectangle.Top >= Height * Tile.Height)
                        OnPlayerKilled(null);

            
                    levelEvents.Update(gameTime);

                    justSpawned = false;
                }
            }
            
        }

        /// <summary>
        /// Updates enemy guns.
        /// </summary>
        private void UpdateEnemyGuns(GameTime gameTime)
        {
            for (int i = 0; i < enemyGuns.Count; ++i)
            {
                enemyGuns[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Updates the start new game door.
        /// </summary>
        private void UpdateNewGameDoors(GameTime gameTime)
        {
            for (int i = 0; i < startNewGameDoors.Count; ++i)
            {
                startNewGameDoors[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Updates the level select door.
        /// </summary>
        private void UpdateLevelSelectGameDoors(GameTime gameTime)
        {
            for (int i = 0; i < levelSelectGameDoors.Count; ++i)
            {
                levelSelectGameDoors[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Updates the continue game door.
        /// </summary>
        private void UpdateContinueGameDoors(GameTime gameTime)
        {
            for (int i = 0; i < continueGameDoors.Count; ++i)
            {
                continueGameDoors[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Updates the background objects.
        /// </summary>
        private void UpdateBackObjects(GameTime gameTime)
        {
            for (int i = 0; i < backObjects.Count; ++i)
            {
                backObjects[i].Update(gameTime);
            }
        }


        /// <summary>
        /// Updates the items getting collected rules.
        /// </summary>
        private void UpdateItems(GameTime gameTime)
        {
            for (int i = 0; i < items.Count; ++i)
            {
                item = items[i];

                item.Update(gameTime);

                if (item.BoundingCircle.Intersects(Player.BoundingRectangle))
                {
                    if (item.RemoveItem())
                    {
                        items.RemoveAt(i--);
                    }

                    item.OnItemCollected();
                }
            }
        }

        /// <summary>
        /// Updates the obstacles.
        /// </summary>
        private void UpdateObstacles(GameTime gameTime)
        {
            player.BodyHitBoxRectangle = player.bodyHitBoxRectangle;
            player.LegsHitBoxRectangle = player.legsHitBoxRectangle;

            for (int i = 0; i < obstacles.Count; ++i)
            {
                obstacles[i].Update(gameTime);
            }

            for (int i = 0; i < behindObstacles.Count; ++i)
            {
                behindObstacles[i].Update(gameTime);
            }


            //NOTE: Obstacle responce is in the obstacle classes
        }

        /// <summary>
        /// Updates the lockedExits exits.
        /// </summary>
        private void UpdateLockedExits(GameTime gameTime)
        {
            for (int i = 0; i < lockedExits.Count; ++i)
            {
                lockedExits[i].Update(gameTime);
            }
        }

        /// <summary>
        /// Updates the rockets.
        /// </summary>
        private void UpdateRockets(GameTime gameTime)
        {
            for (int i = 0; i < enemyGravRockets.Count; ++i)
            {
                rocket = enemyGravRockets[i];

                rocket.Update(gameTime);

                if (rocket.removeThisRocket)
                {
                    enemyGravRockets.RemoveAt(i--);
                }
            }

            for (int i = 0; i < gravRockets.Count; ++i)
            {
                rocket = gravRockets[i];

                rocket.Update(gameTime);

                if (rocket.removeThisRocket)
                {
                    gravRockets.RemoveAt(i--);
                }
            }

            for (int i = 0; i < antiRockets.Count; ++i)
            {
                rocket = antiRockets[i];

                rocket.Update(gameTime);

                if (rocket.removeThisRocket)
                {
                    antiRockets.RemoveAt(i--);
                }
            }
        }

        /// <summary>
        /// Updates the wells.
        /// </summary>
        private void UpdateWells(GameTime gameTime)
        {
            for (int i = 0; i < enemyGravWells.Count; ++i)
            {
                well = enemyGravWells[i];

                well.Update(gameTime);

                if (well.removeThisWell)
                {
                    enemyGravWells.RemoveAt(i--);
                }
            }

            for (int i = 0; i < gravWells.Count; ++i)
            {
                well = gravWells[i];

                well.Update(gameTime);

                if (well.removeThisWell)
                {
                    gravWells.RemoveAt(i--);
                }
            }

            for (int i = 0; i < antiWells.Count; ++i)
            {
                well = antiWells[i];

                well.Update(gameTime);

                if (well.removeThisWell)
                {
                    antiWells.RemoveAt(i--);
                }
            }
        }
        
        /// <summary>
        /// Called when the player is killed.
        /// </summary>
        /// <param name="killedBy">
        /// The enemy who killed the player. This is null if the player was not killed by an
        /// enemy, such as when a player falls into a hole.
        /// </param>
        private void OnPlayerKilled(string killedBy)
        {
            this.Player.OnKilled(killedBy);
        }

        /// <summary>
        /// Restarts the current level.
        /// </summary>
        public void StartNewLife()
        {
            game.ReloadCurrentLevel();
        }

        #endregion

        #region Draw

        /// <summary>
        /// Draw everything in the level from background to foreground.
        /// </summary>
        public void Draw(GameTime gameTime, SpriteBatch spriteBatch)
        {

            // Simple Sprite Batch without CameraPosition...
            if(game.otherResolution)
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None, game.SpriteScale);

            }
            else
            {
                spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack, SaveStateMode.None);
            }
            ScrollCamera(spriteBatch.GraphicsDevice.Viewport);
            layers[0].Draw(spriteBatch, cameraPosition);
            spriteBatch.End();


            

            if (game.otherResolution)
            {
                cameraTransform = Matrix.CreateTranslation(
                    -cameraPosition, -cameraPositionYAxis, 0);
                cameraTransform = cameraTransform * game.SpriteScale;
            }
            else
            {
                cameraTransform = Matrix.CreateTranslation(
                    -cameraPosition, -cameraPositionYAxis, 0);

            }

            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack,
                                        SaveStateMode.None,
                                        cameraTransform);
                              
            DrawTiles(spriteBatch);
            if (game.levelIndex == 0 && game.usingKeyboard)
            {
                drawLevelZeroMessages(spriteBatch);
            }
            if (game.levelIndex == 1 && !game.hardMode)
            {
                drawLevelOneMessages(spriteBatch);
            }
            if (game.levelIndex == 25 && !game.hardMode)
            {
                drawFinalLevelMessage(spriteBatch);
            }

            #region classLines
            
            for (int i = 0; i < startNewGameDoors.Count; ++i)
            {
                startNewGameDoors[i].Draw(gameTime, spriteBatch);
            }

            for (int i = 0; i < continueGameDoors.Count; ++i)
            {
                continueGameDoors[i].Draw(gameTime, spriteBatch);
            }

            for (int i = 0; i < levelSelectGameDoors.Count; ++i)
            {
                levelSelectGameDoors[i].Draw(gameTime, spriteBatch);
            }


            for (int i = 0; i < lockedExits.Count; ++i)
            {
                lockedExits[i].Draw(gameTime, spriteBatch);
            }
            
            

            for (int i = 0; i < backObjects.Count; ++i)
            {
                backObjects[i].Draw(gameTime, spriteBatch);
            }

            for (int i = 0; i < behindObstacles.Count; ++i)
            {
                behindObstacles[i].Draw(gameTime, spriteBatch);
            }
            #endregion

            spriteBatch.End();



            game.DrawParticleSystems();

            // Draw all objects which aren't particles or backgrounds...
            spriteBatch.Begin(SpriteBlendMode.AlphaBlend, SpriteSortMode.FrontToBack,
                                        SaveStateMode.None,
                                        cameraTransform);

            for (int i = 0; i < obstacles.Count; ++i)
            {
                obstacles[i].Draw(gameTime, spriteBatch);
            }

            for (int i = 0; i < items.Count; ++i)
            {
                items[i].Draw(gameTime, spriteBatch);
            }

            for (int i = 0; i < enemyGuns.Count; ++i)
            {
                enemyGuns[i].Draw(gameTime, spriteBatch);
            }

            Player.Draw(gameTime, spriteBatch);

            spriteBatch.End();
        }

        private void drawLevelZeroMessages(SpriteBatch spriteBatch)
        {
            if (player.Position.X > 46 * 16 && levelZeroMessageFade == 1f)
            {
                game.interpolators.Create(1f, 0f, 0.5f, delegate(Interpolator a)
                {
                    levelZeroMessageFade = a.Value;
                }, null);


            }
            else if (player.Position.X < 40 * 16 && levelZeroMessageFade == 0f)
            {
                game.interpolators.Create(0, 1f, 0.5f, delegate(Interpolator a)
                {
                    levelZeroMessageFade = a.Value;
                }, null);

            }

                spriteBatch.DrawString(game.bigHudFont, "Use A and D to Walk", new Vector2(518, 193), new Color(Color.Black, levelZeroMessageFade), 0, Vector2.Zero, 1.15f, SpriteEffects.None, .49f);
                spriteBatch.DrawString(game.bigHudFont, "Use A and D to Walk", new Vector2(518 - 1, 193 - 1), new Color(Color.White, levelZeroMessageFade), 0, Vector2.Zero, 1.15f, SpriteEffects.None, .50f);
                
            
        }


        private void drawFinalLevelMessage(SpriteBatch spriteBatch)
        {


            spriteBatch.DrawString(game.bigHudFont, "The true challenge is still waiting.....", new Vector2(262, 481), Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, .49f);
            spriteBatch.DrawString(game.bigHudFont, "The true challenge is still waiting.....", new Vector2(262 - 1, 481 - 1), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, .50f);


        }

        private void drawLevelOneMessages(SpriteBatch spriteBatch)
        {
            if (player.Position.X > 112 * 16 && levelOneMessageFade == 1f)
            {
                game.interpolators.Create(1f, 0f, 0.5f, delegate(Interpolator a)
                {
                    levelOneMessageFade = a.Value;
                }, null);


            }
            else if (player.Position.X < 106 * 16 && levelOneMessageFade == 0f)
            {
                game.interpolators.Create(0, 1f, 0.5f, delegate(Interpolator a)
                {
                    levelOneMessageFade = a.Value;
                }, null);

            }

            spriteBatch.DrawString(game.bigHudFont, "Fire Grav-Wells Here", new Vector2(1734, 481), new Color(Color.Black, levelOneMessageFade), 0, Vector2.Zero, 1f, SpriteEffects.None, .49f);
            spriteBatch.DrawString(game.bigHudFont, "Fire Grav-Wells Here", new Vector2(1734 - 1, 481 - 1), new Color(Color.White, levelOneMessageFade), 0, Vector2.Zero, 1f, SpriteEffects.None, .50f);

          
            spriteBatch.DrawString(game.bigHudFont, "Fire Anti-Wells Here", new Vector2(3654, 865), Color.Black, 0, Vector2.Zero, 1f, SpriteEffects.None, .99f);
            spriteBatch.DrawString(game.bigHudFont, "Fire Anti-Wells Here", new Vector2(3654 - 1, 865 - 1), Color.White, 0, Vector2.Zero, 1f, SpriteEffects.None, 1f);


        }

       

        /// <summary>
        /// Scroll the camera based on player position
        /// </summary>
        private void ScrollCamera(Viewport viewport)
        {
            float setWidth = .47f;
            float setHeightYtop = .5f;
            float setHeightYbottom = .5f;

            //The false viewport maintains the original camera position when the regular Viewport is shrunk in
            float falseViewportWidth = PlatformerGame.BackBufferWidth - viewport.Width;
            float falseViewportHeight = PlatformerGame.BackBufferHeight - viewport.Height;
            if (game.otherResolution)
            {
                if (viewport.Width < 1024)
                {
                    setWidth = .7f;
                }

                setHeightYtop = .6f;
                setHeightYbottom = 0;
                if(game.otherResolution2)
                {
                    setWidth = .3f;
                    setHeightYtop = .42f;
                    setHeightYbottom = .5f;
                    
                }
            }
            float cameraBoundsWidth = viewport.Width * setWidth;
            float heightTop = viewport.Height * setHeightYtop;
            float heightBottom = viewport.Height * setHeightYbottom;

            float centerX = this.cameraPosition + cameraBoundsWidth;
            float centerBoundsX = this.cameraPosition + viewport.Width - cameraBoundsWidth;
            float centerY = this.cameraPositionYAxis + viewport.Height * setHeightYtop;
            float centerBoundsY = this.cameraPositionYAxis + viewport.Height - viewport.Height * setHeightYbottom;

            float desiredAmountX = 0;
            if (this.Player.Position.X < centerX)
            {
                desiredAmountX = (this.Player.Position.X - centerX);
            }
            else if (this.Player.Position.X - falseViewportWidth > centerBoundsX)
            {
                desiredAmountX = (this.Player.Position.X - falseViewportWidth) - centerBoundsX;
            }

            float desiredAmountY = 0;
            if (this.Player.Position.Y < centerY)
            {
                desiredAmountY = (this.Player.Position.Y - centerY);

            }
            else if (this.Player.Position.Y > centerBoundsY)
            {
                desiredAmountY = ((this.Player.Position.Y) - centerBoundsY);
            }

            float boundsPlatformHeight = Tile.Height * Height - viewport.Height;
            float boundsPlatformWidth = Tile.Width * Width - viewport.Width;

            if (game.otherResolution && !(game.otherResolution2))
            {
                cameraPosition = MathHelper.Clamp(this.cameraPosition + desiredAmountX, 0, boundsPlatformWidth - falseViewportWidth);
                cameraPositionYAxis = MathHelper.Clamp(this.cameraPositionYAxis + desiredAmountY, 0, boundsPlatformHeight - falseViewportHeight);
    
            }
            else if (game.otherResolution2)
            {
                boundsPlatformHeight = Tile.Height * Height - viewport.Width;
                boundsPlatformWidth = Tile.Width * Width - viewport.Width;

                cameraPosition = MathHelper.Clamp(this.cameraPosition + desiredAmountX, 0, boundsPlatformWidth - falseViewportWidth);
                cameraPositionYAxis = MathHelper.Clamp(this.cameraPositionYAxis + desiredAmountY+ 100, 0, boundsPlatformHeight + 1200);
            }
            else
            {
                cameraPosition = MathHelper.Clamp(this.cameraPosition + desiredAmountX, 0, boundsPlatformWidth);
                cameraPositionYAxis = MathHelper.Clamp(this.cameraPositionYAxis + desiredAmountY, 0, boundsPlatformHeight);
            
            }
        }

        /// <summary>
        /// Draws each tile in the level.
        /// </summary>
        private void DrawTiles(SpriteBatch spriteBatch)
        {
            float transparency = 1;
                // Calculate the visible range of tiles.
                top = (int)Math.Floor(cameraPositionYAxis / Tile.Height);
                bottom = top + ScreenHeight;
                bottom = Math.Max(bottom, Height + 1);
                left = (int)Math.Floor(cameraPosition / Tile.Width);

            if (game.otherResolution)
            {
                right = left + ScreenWidth + 100;
            }
            else
            {
                right = left + ScreenWidth;
            }
            
                right = Math.Min(right, Width - 1);
                
                // For each tile position
                for (int y = 0; y < Height; ++y)
                {
                    if (top <= y && bottom >= y)
                    {
                        for (int x = 0; x < Width; ++x)
                        {
                            if (left <= x && x <= right)
                            {
                                // If there is a visible tile in that position


                                tileTexture = tiles[x, y].Texture;
                                transparency = tiles[x, y].Transparency;
                               
                                if (tileTexture != null)
                                {
                                    // Draw it in screen space.
                                    Vector2 p = new Vector2(x, y);
                                    Vector2.Multiply(ref p, ref tileSize, out p);

                                    spriteBatch.Draw(tileTexture, p,null, new Color(game.levelColor, transparency), 0f, Vector2.Zero, 1f, SpriteEffects.None, 0.2f);
                                    if (tiles[x, y].Topping != null && tiles[x, y].useToppers)
                                    {
                                        Vector2.Add(ref p, ref halfTile, out toppingPosition);
                                        spriteBatch.Draw(tiles[x, y].Topping, toppingPosition, null, game.levelColor, tiles[x, y].Rotation,
                                            halfTile, 1f, SpriteEffects.None, 0.3f);
                                    }
                                    
                                }
                            }
                        }
                    }
                }
        }

        /// <summary>
        /// A method to allow the show new game function to be called without giving a default display time
        /// </summary>
        private void showLevel()
        {

            player.fade = new Color(Color.Black, (byte)255);
            if (game.levelIndex != 0 && game.levelIndex != 16)
            {
                GC.Collect();
            }

            //when the player is ready force them to see the plot of the game.
            if ((game.levelIndex == 0 && !game.hardMode)||(game.levelIndex==16 && game.savePoint==0 &&!game.hardMode))
            {
                game.playingLevel = false;
                game.showingPlot = true;
                game.startShowingPlot = true;
            }


            game.timers.Create(.5f, false, delegate(Timer a)
            {
                //fades the level in after the delay
                game.interpolators.Create(1f, 0f, 1f, InterpolatorScales.Quadratic, delegate(Interpolator interp)
                {
                    player.fade = new Color(0f, 0f, 0f, interp.Value);

                    //allows the game to call upon certain actions regarding the level if it is not the lever zero 
                    //if it is level zero (or in this case not a level at all) these events aren't needed. This is 
                    //where the game ensures that the player sees the plot. This is required for the plot to appear first
                    //and uncuttable
                    if (game.levelIndex != 0 || game.hardMode)
                    {
                        if (game.levelIndex == 16 && game.savePoint == 0 && game.hardMode == false)
                        {
                            return;
                        }
                        levelIsReady = true;
                    }
                }, delegate(Interpolator end)
                {
                    if (game.levelIndex != 0 || game.hardMode)
                    {
                        if (game.levelIndex == 16 && game.savePoint == 0 && game.hardMode == false)
                        {
                            
                            return;
                        }
                        //notifies the draw class of the level being ready
                        levelDoneLoading = true;
                        if(game.levelIndex == 0 && !game.hardMode)
                        {
                            game.hardMode = false;
                        }
                    }
                });
            });
        }

     
      #endregion
    }


}
