/*
 * Holds one URL string, which is null until a caller sets it.
 */
namespace App.SafetyConfig
{
    public class WebLink
    {
        string _url;

        public WebLink()
        {
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }
    }
}
