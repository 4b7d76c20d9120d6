/*
 * Wraps an error code with its message, so callers can branch on ErrorCode while the base
 * Exception reports the same text.
 */
namespace SelroLix.SPS
{
    [System.ComponentModel.Description("FTSPSControl exception class")]
    public class FTSPSException : System.Exception
    {
        private FTSPSErrorCode FErrorCode;
        private string FErrorMessage;

        /// <summary>
        /// The message goes to the base constructor and is also kept for ErrorMessage.
        /// </summary>
        public FTSPSException(FTSPSErrorCode FTErrorCode, string FTErrorMessage)
            : base(FTErrorMessage)
        {
            FErrorCode = FTErrorCode;
            FErrorMessage = FTErrorMessage;
        }

        public FTSPSErrorCode ErrorCode { get { return FErrorCode; } }
        public string ErrorMessage { get { return FErrorMessage; } }
    }
}
