/*
 * Holds a memory board layout: distinct card names, columns, and cell and sprite sizes. TotalCards
 * doubles the names, so 6 names give 12 cards.
 */
namespace WelreNia
{
    public class MemoryBoardConfig : BoardConfig
    {
        public string[] CardNames;

        public int Columns = 1;

        public int CardWidth = 1;
        public int CardHeight = 1;

        public int CardGraphicWidth = 1;
        public int CardGraphicHeight = 1;

        public int TotalCards
        {
            get { return 2 * CardNames.Length; }
        }
    }
}
