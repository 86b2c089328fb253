// Stand-in for the shop's web API (being written; see issue "Server stand-in").
namespace TileServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            return 0;
        }
    }
}
