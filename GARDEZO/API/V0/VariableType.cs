/*
 * Names the three variable kinds: Firmware, Application and IVariable.
 */
namespace GARDEZO.API.V0 
{
    public enum VariableType
    {
        Firmware,
        Application,
        IVariable
    }
}
