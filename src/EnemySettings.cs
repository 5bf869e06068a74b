/*
 * Holds enemyWellLimit, which starts at 1 and reset restores to 1.
 */
namespace PriraRia
{
    class EnemySettings
    {
        public int enemyWellLimit = 1;

        public EnemySettings()
        {

        }
        public void reset()
        {
            enemyWellLimit = 1;
        }
    }
}
