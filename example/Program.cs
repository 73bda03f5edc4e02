using System;
using System.Linq;

namespace Example
{
    /// <summary>dotnet run --project example -- SCENE [--seed N] [--data DIR], then commands on
    /// standard input, one a line, until the input ends.</summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length == 0)
            {
                Console.WriteLine("usage: example SCENE [--seed N] [--data DIR]; SCENE is 0 to 5 or " + string.Join(", ", Scenes.Names));
                return 2;
            }
            int seed = -1;
            string data = null;
            for (int i = 1; i + 1 < args.Length; i += 2)
            {
                if (args[i] == "--seed")
                    seed = int.Parse(args[i + 1]);
                else if (args[i] == "--data")
                    data = args[i + 1];
            }
            var player = new Player(args[0], seed, data);
            string line;
            while (!player.Quit && (line = Console.ReadLine()) != null)
                player.Command(line);
            return 0;
        }
    }
}
