using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;


namespace TelveZa.Forms
{
    /// <summary>
    /// Language entry
    /// </summary>
    public struct LanguageStruct
    {
        /// <summary>
        /// As a struct, default(LanguageStruct) leaves both fields null. Only the constructor or
        /// the setters give them values.
        /// </summary>
        private string _id;
        private string _language;

        /// <summary>
        /// ID for the Url to find on the webserver.
        /// </summary>
        public string ID
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="language"></param>
        [SuppressMessage("Microsoft.Usage", "CA2225:OperatorOverloadsHaveNamedAlternates")]
        public LanguageStruct(string id, string language)
        {
            // A struct constructor has to assign every field before it returns, so both fields are
            // set here even if a caller passes null.
            _id = id;
            _language = language;
        }
    }
}
