using System;
using System.IO;

namespace ReadCard.Tests
{
    // Puts a card on the stand-in reader: the file that CARD_FILE names.
    static class Card
    {
        public static void Put(params string[] lines)
        {
            var path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            Environment.SetEnvironmentVariable("CARD_FILE", path);
        }

        public static void Remove()
        {
            Environment.SetEnvironmentVariable("CARD_FILE", Path.Combine(Path.GetTempPath(), "no-card.txt"));
        }
    }
}
