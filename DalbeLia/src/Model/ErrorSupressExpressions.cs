using System.Collections.ObjectModel;

namespace DalbeLia.Model
{
    /// <summary>
    /// Texts that hide, in the error log view, the entries containing them. Kept in
    /// ErrorLogExceptions.json.
    /// </summary>
    public class ErrorSupressExpressions
    {
        public ObservableCollection<string> expressions { get; set; } = new ObservableCollection<string>();
    }
}
