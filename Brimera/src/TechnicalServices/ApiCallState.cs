namespace Brimera.TechnicalServices
{
    /// <summary>
    /// Represents the state of an API call for UI reactivity.
    /// </summary>
    public record ApiCallState
    {
        /// <summary>
        /// Gets or sets a value indicating whether the API call is in progress.
        /// </summary>
        public bool IsLoading { get; init; }

        /// <summary>
        /// Gets or sets a value indicating whether the API call has encountered an error.
        /// </summary>
        public bool IsError { get; init; }

        /// <summary>
        /// Gets or sets the error message if the API call failed.
        /// </summary>
        public string? ErrorMessage { get; init; }

        /// <summary>
        /// Gets or sets the retry count for the API call.
        /// </summary>
        public int RetryCount { get; init; }

        /// <summary>
        /// Gets a value indicating whether the API call completed successfully.
        /// </summary>
        public bool IsSuccess => !IsLoading && !IsError;

        /// <summary>
        /// Creates an initial state (not loading, no error).
        /// </summary>
        public static ApiCallState Initial => new() { IsLoading = false, IsError = false };

        /// <summary>
        /// Creates a loading state.
        /// </summary>
        /// <param name="retryCount">The current retry attempt number.</param>
        public static ApiCallState Loading(int retryCount = 0) => new() { IsLoading = true, IsError = false, RetryCount = retryCount };

        /// <summary>
        /// Creates an error state with a message.
        /// </summary>
        /// <param name="message">The error message to display.</param>
        /// <param name="retryCount">The current retry attempt number.</param>
        public static ApiCallState Error(string message, int retryCount = 0) => new() { IsLoading = false, IsError = true, ErrorMessage = message, RetryCount = retryCount };

        /// <summary>
        /// Creates a success state (not loading, no error).
        /// </summary>
        public static ApiCallState Success => new() { IsLoading = false, IsError = false };
    }
}
