/*
 * Picks the event script for a level. Given a numeric level index, a static switch builds the
 * matching LevelEvents subclass and hands it the Level it will drive, so callers get
 * level-specific behavior without naming the concrete class.
 */
namespace PriraRia
{
    class LevelManager
    {
       /// <summary>
       /// Each call constructs a new instance, so any state a script keeps, such as its triggers,
       /// timers and lists, starts fresh every time a level is fetched.
       /// </summary>
       public static LevelEvents getLevel(int levelIndex, Level level) //This ties the current level index to the proper code file
        {
            switch(levelIndex)
            {
                case 0:
                    return new LevelZero(level);
                case 1:
                    return new LevelOne(level);
                case 2:
                    return new LevelTwo(level);
                case 3:
                    return new LevelThree(level);
                case 4:
                    return new LevelFour(level);
                case 5:
                    return new LevelFive(level);
                case 6:
                    return new LevelSix(level);
                case 7:
                    return new LevelSeven(level);
                case 8:
                    return new LevelEight(level);
                case 9:
                    return new LevelNine(level);
                case 10:
                    return new LevelTen(level);
                case 11:
                    return new LevelEleven(level);
                case 12:
                    return new LevelTwelve(level);
                case 13:
                    return new LevelThirteen(level);
                case 14:
                    return new LevelFourteen(level);
                case 15:
                    return new LevelFifteen(level);
                case 16:
                    return new LevelSixteen(level);
                case 17:
                    return new LevelSeventeen(level);
                case 18:
                    return new LevelEighteen(level);
				case 19:
					return new LevelNineteen(level);
				case 21:
					return new LevelTwentyOne(level);
                case 22:
                    return new LevelTwentyTwo(level);
				case 23:
					return new LevelTwentyFour(level);
				// Index 999 sits outside the numbered run and yields the level-select script
				// instead of a playable stage.
				case 999:
                    return new LevelSelectLevel(level);
                // Any index with no case, such as 20, 24 or a negative number, falls here and gets
                // LevelZero instead of an error.
                default:
                    return new LevelZero(level);
            }
        }
    }
}
