/*
 * Collects named errors and an optional exception, and derives validity, a title, a message and a
 * response from them. Data is valid only with no errors and no exception, and an exception takes
 * priority over errors in the title and message. Response is built on first read and then cached,
 * so errors added afterwards do not change it.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Utopia.Validation
{
    public class ValidatorBase : IValidator
    {
        public ValidatorBase()
        {
            Errors = new Dictionary<string, string>();
        }

        public virtual object Data { get; set; }
        public Dictionary<string, string> Errors { get; set; }
        public virtual Exception Exception { get; set; }

        public virtual string ErrorTitle { get { return IsException ? "Error" : "Warning"; } }
        public virtual string ErrorMessage
        {
            get
            {
                if (IsException) return "An unexpected error has occurred.\r\n\r\nPlease try again.";

                var buffer = new StringBuilder();
                buffer.Append("Please correct the following errors, and try again:\r\n\r\n");
                foreach (var error in Errors) buffer.AppendFormat("•{0}: {1}\r\n", error.Key, error.Value);
                return buffer.ToString();
            }
        }

        public virtual bool IsValid { get { return Errors.Count == 0 && !IsException; } }
        public virtual bool IsException { get { return Exception != null; } }

        private IValidatorResponse _response;
        public virtual IValidatorResponse Response
        {
            // When invalid, the response's Data holds the error message text, not the original
            // data.
            get { return _response ?? (_response = new ValidatorResponseBase {Data = (IsValid) ? Data : (object) ErrorMessage, IsValid = IsValid}); }
        }

        public virtual IValidator AddError(string name, string message)
        {
            // Dictionary.Add throws on a duplicate name, so each name carries one error; returning
            // this allows chained calls.
            Errors.Add(name, message);
            return this;
        }
    }
}
