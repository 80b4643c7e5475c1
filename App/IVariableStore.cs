/*
 * Contract for a store split into sections: every query takes a section first, Load returns raw
 * bytes through an out parameter, and Source is write-only.
 */
namespace App
{
    public interface IVariableStore
    {
        bool Exists(string section, string name);
        bool Matches(string section, string pattern, bool exact);
        bool HasKey(string section, string path);
        bool ContainsValue(string section, string value);
        void Load(string section, string name, out byte[] data);
        string Source { set; }
    }
}
