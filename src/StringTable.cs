// Stand-in for the program's string table. The real one decodes strings that the program hides from
// a reader, and the owner forbids decoding them here, so each id gets a placeholder instead: the id's
// digits alone, different for each id, with nothing that a format string, a pattern or a path reads
// as special. Nothing maps an id to its text.
namespace App
{
    using System.Globalization;

    internal static class StringTable
    {
        public static string ReadString(int id)
        {
            return id.ToString(CultureInfo.InvariantCulture);
        }
    }
}
