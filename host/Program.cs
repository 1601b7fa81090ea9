// SimplHost: the start. Plays the SIMPL program (see README).
namespace SimplHost
{
    public static class Program
    {
        public static int Main(string[] args) { return 0; }
    }
}
