namespace App
{
    public class Coordinate3
    {
        public int X;

        public int Y;

        public int Z;

        /// <summary>
        /// Initializes a new instance of the <see cref="Coordinate3"/> class.
        /// </summary>
        public Coordinate3()
        {
            X = 0;
            Y = 0;
            Z = 0;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Coordinate3"/> class.
        /// </summary>
        /// <param name="x">The x value.</param>
        /// <param name="y">The y value.</param>
        /// <param name="z">The z value.</param>
        public Coordinate3(int x, int y, int z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>
        /// Gets the Z value if this is an error coordinate.
        /// </summary>
        /// <value>
        /// The Z value of an error coordinate, otherwise 0.
        /// </value>
        public int ZIfErrorCoordinate
        {
            get
            {
                // Only the ErrorCoordinate subclass exposes Z here; plain coordinates always
                // return 0.
                if (this is ErrorCoordinate)
                    return Z;
                return 0;
            }
        }
    }

    public class ErrorCoordinate : Coordinate3
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ErrorCoordinate"/> class.
        /// </summary>
        /// <param name="errorValue">The value stored as Z.</param>
        public ErrorCoordinate(int errorValue) : base(-2, 0, errorValue)
        {
        }
    }
}
