/*
 * Message to post to one POS: an action, its content, a start time and an optional expiration.
 */
using System;

namespace Brimera.Objects.api.DTO
{
    public class PostMessageRequest
    {
        /// <summary>
        /// Defaults to the local time at which the object is constructed, not to a UTC time and not
        /// to the time it is sent.
        /// </summary>
        public DateTime ApplyTime { get; set; } = DateTime.Now;
        public DateTime? ExpirationTime { get; set; }
        public string PosId { get; set; }
        public string MessageAction { get; set; }
        public string MessageContent { get; set; }
    }
}
