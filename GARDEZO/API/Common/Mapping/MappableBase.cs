/*
 * Keeps the single object of type T passed to its constructor. Within this class only the
 * constructor sets it, and the internal constructor limits derived types to this assembly.
 */
namespace GARDEZO.API.Common.Mapping
{
    public abstract class MappableBase<T>
    {
        private T pOriginalObject;

        internal MappableBase(T pObj)
        {
            this.OriginalObject = pObj;
        }

        internal T OriginalObject
        {
            get
            {
                return this.pOriginalObject;
            }

            private set
            {
                this.pOriginalObject = value;
            }
        }
    }
}
