namespace GARDEZO.Core.Common.Collection
{

    /// <summary>
    /// Read-only contract for a named collection whose elements can be reached by position or by
    /// name. T is covariant, so a collection of a derived type can be used where one of a base type
    /// is expected.
    /// </summary>
    public interface ICollection<out T>
    {
        /// <summary>
        /// Gets the name of the collection.
        /// </summary>
        /// <remarks>
        /// The name of the collection is an immutable property.
        /// </remarks>
        string Name { get; }

        /// <summary>
        /// Gets an element from the collection via its index.
        /// </summary>
        /// <param name="index">The index of an element in the collection.</param>
        /// <returns>The element at the specified index.</returns>
        T this[int index] { get; }

        /// <summary>
        /// Gets an element from the collection via its name.
        /// </summary>
        /// <param name="name">The name of an element in the collection.</param>
        /// <returns>The element with the specified name.</returns>
        T this[string name] { get; }

        /// <summary>
        /// Gets the amount of elements in the collection.
        /// </summary>
        int Count { get; }

        /// <summary>
        /// Returns whether an element with the specified name is contained within this collection.
        /// </summary>
        /// <param name="name">The name of the element to check.</param>
        /// <returns>true, if an element with the specified name exists in the collection, otherwise false.</returns>
        bool Contains(string name);
    }
}
