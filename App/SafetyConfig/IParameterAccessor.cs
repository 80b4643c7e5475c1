/*
 * Exposes the IProjectContainer Parameter and three TryGetAccessLevel overloads that look up an
 * AccessLevel by name and index, by path, or by id and index; Reset takes no arguments.
 */
using Safe.Core;
namespace App.SafetyConfig
{
    public interface IParameterAccessor
    {
        IProjectContainer Parameter
        {
            get;
        }

        void Reset();

        bool TryGetAccessLevel(string name, int index, out AccessLevel accessLevel);

        bool TryGetAccessLevel(string path, out AccessLevel accessLevel);

        bool TryGetAccessLevel(int id, int index, out AccessLevel accessLevel);
    }
}
