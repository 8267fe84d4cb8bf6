/*
 * Settable holder for a validator's payload and pass flag.
 */
namespace Utopia.Validation
{
    public class ValidatorResponseBase : IValidatorResponse
    {
        public virtual object Data { get; set; }
        public virtual bool IsValid { get; set; }
    }
}
