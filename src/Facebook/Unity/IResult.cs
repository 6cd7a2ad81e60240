using System.Collections.Generic;

namespace Facebook.Unity
{
    /// <summary>
    /// Interface to define results of Facebook requests.
    /// </summary>
    public interface IResult
    {
        /// <summary>
        /// Error message if an error occured.  If this is null, no error occured. <br /> 
        /// <code>return (this.Error == null);</code>
        /// </summary>
        string Error { get; }

        /// <summary>
        /// Dictionary of strings to objects.
        /// </summary>
        IDictionary<string, object> ResultDictionary { get; }

        /// <summary>
        /// Raw result from the request.
        /// </summary>
        string RawResult { get; }

        /// <summary>
        /// If the call was cancelled by the person using the App.
        /// </summary>
        bool Cancelled { get; }
    }
}
