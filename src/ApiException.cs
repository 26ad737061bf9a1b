using System;

namespace Fennorio.AdobeSign
{
        /// <summary>
        /// API Exception
        /// </summary>
        public class ApiException : Exception
        {
            /// <summary>
            /// Gets or sets the error code (HTTP status code)
            /// </summary>
            /// <value>The error code (HTTP status code).</value>
            public int ErrorCode { get; set; }

            /// <summary>
            /// Gets or sets the error content (body json object)
            /// </summary>
            /// <value>The error content (Http response body).</value>
            public object ErrorContent { get; private set; }

            /// <summary>
            /// Used to create API Exception
            /// </summary>
            public ApiException() { }

            /// <summary>
            /// Add a new constructor for HttpStatus
            /// </summary>
            /// <param name="errorCode">errorCode</param>
            /// <param name="message">message</param>
            public ApiException(int errorCode, string message) :
                base(message)
            {
                // ErrorContent stays null with this constructor.
                this.ErrorCode = errorCode;
            }

            /// <summary>
            /// Add a new constructor for HttpStatus
            /// </summary>
            /// <param name="errorCode">errorCode</param>
            /// <param name="message">message</param>
            /// <param name="errorContent">ErrorContent</param>
            public ApiException(int errorCode, string message, object errorContent = null) :
                base(message)
            {
                // A call with two arguments binds to the constructor above, so this one runs only
                // when errorContent is passed.
                this.ErrorCode = errorCode;
                this.ErrorContent = errorContent;
            }
        }
}
