using System;
using System.Globalization;

namespace Example
{
    /// <summary>
    /// The start: `dotnet run --project example -- SCENE`, then one command a line on standard input.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // The clinic's culture: its pages parse zh-CN long dates.
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = new CultureInfo("zh-CN");
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            if (args.Length < 1 || !Host.Scenes.ContainsKey(args[0]))
            {
                Console.Error.WriteLine("usage: dotnet run --project example -- <" + string.Join("|", Host.Scenes.Keys) + ">");
                return 2;
            }
            Host.Open(args[0]);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (!Host.Execute(line, Console.Out)) break;
            }
            Host.Close();
            return 0;
        }
    }
}
