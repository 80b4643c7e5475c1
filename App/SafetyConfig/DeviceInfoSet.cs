/*
 * Holds device information both as a raw byte array and as a dictionary keyed by DriveInfoId. The
 * two properties are set independently, so nothing here keeps them in step.
 */
using System.Collections.Generic;
using Safe.Core;

namespace App.SafetyConfig
{
    public class DeviceInfoSet
    {
        byte[] _infos;
        Dictionary<DriveInfoId, string> _infosAsDictionary;

        public DeviceInfoSet()
        {
        }

        public byte[] DeviceInfos
        {
            get { return _infos; }
            set { _infos = value; }
        }

        public Dictionary<DriveInfoId, string> DeviceInfosAsDictionary
        {
            get { return _infosAsDictionary; }
            set { _infosAsDictionary = value; }
        }
    }
}
