/*
 * Holds the per-cell data of the map: texture, collision type, rotation, opacity and an optional
 * topping texture drawn over the edge. The constructors differ only in which fields they take; the
 * defaults are no topping, rotation 0, full opacity and toppers on. setTopping later loads the
 * topping from a content path built from tileType. Because Tile is a struct, setTopping only
 * changes the copy it is called on, so it must run on the stored element for the result to last.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;


namespace PriraRia
{
    /// <summary>
    /// Controls the collision detection and response behavior of a tile.
    /// </summary>
    struct Tile
    {
        /// <summary>
        /// The standard width of a tile.
        /// </summary>
        public const int Width = 64; //tile dimensions - used a variety of times around the game code

        /// <summary>
        /// The standard height of a tile.
        /// </summary>
        public const int Height = 48;


        /// <summary>
        /// Tile size in pixels, (64, 48), as a vector.
        /// </summary>
        public static readonly Vector2 Size = new Vector2(Width, Height); // tile object

        /// <summary>
        /// The tile's texture.
        /// </summary>
        public Texture2D Texture; // tile texture

        /// <summary>
        /// The texture of a topping.
        /// </summary>
        public Texture2D Topping;

        /// <summary>
        /// The tile's collision type.
        /// </summary>
        public TileCollision Collision; // tile type - back, notback etc

        /// <summary>
        /// The tile's rotation..
        /// </summary>
        public float Rotation; // tile rotation

        /// <summary>
        /// The tile's transparency.
        /// </summary>
        public float Transparency; // tile opacity

        /// <summary>
        /// Also used as the folder name under Tiles/ when a topping is loaded.
        /// </summary>
        public string tileType; //tile type with additional information - (specifies the texture to load for the topping as well)

        public bool useCustomTopper;
        public bool useToppers; // if this tile should not feature any toppings - color, crawler tile, backgrounds

        /// <summary>
        /// Constructors that take a list store it by reference rather than copying it; the others
        /// create a new empty list.
        /// </summary>
        public List<string> TileCollisionToppingList;
        /// <summary>
        /// Constructs a tile.
        /// </summary>

        public Tile(Texture2D texture, TileCollision collision)
        {
            // A struct constructor must assign every field, so each overload sets all of them.
            tileType = "none";
            Texture = texture;
            Collision = collision;
            Topping = null;
            Rotation = 0f;
            Transparency = 1f;
            useCustomTopper = false;
            TileCollisionToppingList = new List<string>();
            useToppers = true;
        }

        public Tile(Texture2D texture, TileCollision collision, string Type)
        {
            tileType = Type;
            Texture = texture;
            Collision = collision;
            Topping = null;
            Rotation = 0f;
            Transparency = 1f;
            useCustomTopper = false;
            TileCollisionToppingList = new List<string>();
            useToppers = true;
        }
        public Tile(Texture2D texture, TileCollision collision, string Type, List<string> TileList, bool customTopper)
        {
            tileType = Type;
            Texture = texture;
            Collision = collision;
            Topping = null;
            Rotation = 0f;
            Transparency = 1f;
            TileCollisionToppingList = TileList;
            useCustomTopper = customTopper;
            useToppers = true;
        }

        public Tile(Texture2D texture, TileCollision collision, string Type, float transparency, bool customTopper, bool useToppers)
        {
            tileType = Type;
            Texture = texture;
            Collision = collision;
            Topping = null;
            Rotation = 0f;
            Transparency = transparency;
            useCustomTopper = customTopper;
            TileCollisionToppingList = new List<string>();
            this.useToppers = useToppers;
        }
        public Tile(Texture2D texture, TileCollision collision, string Type, float transparency, List<string> TileList, bool customTopper)
        {
            tileType = Type;
            Texture = texture;
            Collision = collision;
            Topping = null;
            Rotation = 0f;
            Transparency = transparency;
            TileCollisionToppingList = TileList;
            useCustomTopper = customTopper;
            useToppers = true;
        }
        public Tile(Texture2D texture, TileCollision collision, string Type, float transparency, List<string> TileList, bool customTopper, bool useToppers)
        {
            tileType = Type;
            Texture = texture;
            Collision = collision;
            Topping = null;
            Rotation = 0f;
            Transparency = transparency;
            TileCollisionToppingList = TileList;
            useCustomTopper = customTopper;
            this.useToppers = useToppers;
        }
        public void setTopping(string toppingType, ContentManager Content, float rotation)
        {
            // Rotation is set even when the topping is "none", which leaves Topping unchanged.
            Rotation = rotation;
            if (toppingType == "none")
            {
                return;
            }
            // Without a custom topper, tileType is overwritten with "Metal3", which also changes
            // the tile's stored tileType. For example, topping "top" then loads Tiles/Metal3/top.
            if (!useCustomTopper)
            {
                tileType = "Metal3";
            }
            Topping = Content.Load<Texture2D>("Tiles/" + tileType + "/" + toppingType); // custom topper is for maing them load the specific one 
        }
        public void setTopping(string toppingType, ContentManager Content, float rotation, bool touchingOtherTile)
        {
            Rotation = rotation;
            if (toppingType == "none")
            {
                return;
            }
            // This overload always uses the tile's own tileType, whatever useCustomTopper is.
            Topping = Content.Load<Texture2D>("Tiles/" + tileType + "/" + toppingType);
        }
    }
}
