// Stand-in for the IE renderer's COM interop (mshtml), which this machine does not have: only
// the members the web view calls. The real interop is a COM object of the browser control.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLWindow2 parentWindow { get; }
    }

    public interface IHTMLWindow2
    {
        object execScript(string code, string language);
    }
}
