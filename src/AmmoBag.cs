/*
 * One bag's count; Level's player gets two, holding 30 and 1.
 */
namespace Player
{
    [System.Serializable]
    public class AmmoBag
    {
        public int haveCount;
    }
}
