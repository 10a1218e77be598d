using TelveZa.Errors;

namespace TelveZa
{
    /// <summary>
    /// Outcome of one server action: the code and the text shown to the user.
    /// </summary>
    public class actionResult
    {
        public AddinErrors Result;
        public string Text;
    }
}
