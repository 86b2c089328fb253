// The host's part of the start (being written; see issue "Start").
public static class Program
{
    public static int Main(string[] args)
    {
        return 0;
    }
}
