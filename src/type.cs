/*
 * Lists five item kinds numbered one to five, so the default value 0 matches no named kind.
 */
namespace GTOMP
{
    internal enum type
    {
        folder = 1,
        image = 2,
        document = 3,
        font = 4,
        package = 5
    }
}
