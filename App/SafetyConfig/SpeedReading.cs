/*
 * Value type holding an encoder speed and an estimated speed, both as integers, and a fieldbus
 * status of type AccessFlags.
 */
namespace App.SafetyConfig
{
    public struct SpeedReading
    {
        int _encoderSpeed;
        int _estimatedSpeed;
        AccessFlags _fb;

        public SpeedReading(int encoderSpeed, int estimatedSpeed, AccessFlags fb)
            : this()
        {
            EncoderSpeed = encoderSpeed;
            EstimatedSpeed = estimatedSpeed;
            FieldBusStatus = fb;
        }

        public int EncoderSpeed
        {
            get { return _encoderSpeed; }
            set { _encoderSpeed = value; }
        }

        public int EstimatedSpeed
        {
            get { return _estimatedSpeed; }
            set { _estimatedSpeed = value; }
        }

        public AccessFlags FieldBusStatus
        {
            get { return _fb; }
            set { _fb = value; }
        }
    }
}
