/*
 * Holds five distinct int constants, numbered 0 to 4, in one static class.
 */
namespace Broadcast
{
    public static class EndLessChangeScense
    {
        public const int UP = 0;
        public const int DOWN = 1;
        public const int OPENDOOR = 2;
        public const int OPENCENG = 3;
        public const int BUILDINGSTREET = 4;
    }
}
