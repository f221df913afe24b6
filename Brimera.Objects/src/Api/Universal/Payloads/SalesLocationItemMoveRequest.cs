/*
 * Moves several sales location items in one request. Each placement gives an item id and its top,
 * left, width and height as whole numbers.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects.Api.Universal.Payloads
{
    [DataContract]
    public class SalesLocationItemPlacement
    {
        [DataMember]
        public Guid SalesLocationItemId { get; set; }

        [DataMember]
        public int Top { get; set; }

        [DataMember]
        public int Left { get; set; }

        [DataMember]
        public int Width { get; set; }

        [DataMember]
        public int Height { get; set; }
    }

    [DataContract]
    public class SalesLocationItemMoveRequest
    {
        /// <summary>
        /// The list starts empty when the request is built with new, so callers can Add to it right
        /// away.
        /// </summary>
        [DataMember]
        public List<SalesLocationItemPlacement> Items { get; set; } = new List<SalesLocationItemPlacement>();
    }
}
