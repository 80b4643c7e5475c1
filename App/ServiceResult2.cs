/*
 * Extends ServiceResult with a settable typed Value so a service can return a payload; the second
 * constructor hands an existing IServiceReturn to the base.
 */
#region using

using GARDEZO.Core.Common.Return;

#endregion

namespace App
{
    public class ServiceResult2<T> : ServiceResult, IServiceReturn<T>
    {
        #region constructors

        public ServiceResult2()
        {
        }

        public ServiceResult2(IServiceReturn serviceReturn)
            : base(serviceReturn)
        {
        }

        #endregion

        #region properties

        public T Value { get; set; }

        #endregion
    }
}
