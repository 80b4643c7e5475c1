/*
 * Passes a name, with module and table both defaulting to zero, straight to MtnReference.
 */
using App;

namespace GARDEZO.API.Common
{
    public class DeviceReferenceWithName : MtnReference
    {
        public DeviceReferenceWithName(string name, short module = 0, short table = 0)
            : base(name, module, table)
        {
        }
    }
}
