/*
 * Pairs a drive's ConditionFlags status with its speed as a double. Both keep their default values
 * until set.
 */
namespace App.SafetyConfig
{
    public class DriveState
    {
        ConditionFlags _status;
        double _speed;

        public DriveState()
        {
        }

        public ConditionFlags Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public double Speed
        {
            get { return _speed; }
            set { _speed = value; }
        }
    }
}
