/*
 * Plain class holding only an empty public constructor and nothing else.
 */
namespace LORDELIX.Weltanix.Objects.Database.Interfaces
{
    public class IPlanningLocker
    {
        public IPlanningLocker()
        {

        }
    }
}
