/*
 * One bag's count; Level's player starts with one holding 2.
 */
namespace Player
{
    [System.Serializable]
    public class ThrowableBag
    {
        public int haveCount;
    }
}
