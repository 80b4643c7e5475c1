/*
 * Mutable value type of seven long readings, copied whole on assignment.
 */
namespace App
{
    public struct MeasurementSet
    {
        public long Reading1;
        public long Reading2;
        public long Reading3;
        public long Reading4;
        public long Reading5;
        public long Reading6;
        public long Reading7;
    }
}
