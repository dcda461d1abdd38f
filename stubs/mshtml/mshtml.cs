// Stand-in for Internet Explorer's COM interop assembly (Microsoft.mshtml), which is not served
// here: a compile stand-in with only the members PlayerForm calls. No browser implements it on
// this machine, so PlayerForm's Ctrl+C copy path only compiles against it.
namespace mshtml
{
    public interface IHTMLDocument2
    {
        IHTMLSelectionObject selection { get; }
    }

    public interface IHTMLSelectionObject
    {
        object createRange();
    }

    public interface IHTMLTxtRange
    {
        string text { get; set; }
    }
}
