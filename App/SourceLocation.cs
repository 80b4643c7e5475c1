namespace App
{
    /// <summary>
    /// A column of a device table: its name, IEC type number and size in bytes.
    /// </summary>
    public class SourceLocation
    {
        public SourceLocation(string fileName, int line, int column)
        {
            FileName = fileName;
            Line = line;
            Column = column;
        }

        public string FileName { get; private set; }

        public int Line { get; private set; }

        public int Column { get; private set; }
    }
}
