/*
 * A named field of a ConcertV3Message whose Value setter keeps the owning message's ValuedTags in
 * step: a non-empty value adds the tag once, and a null or empty one removes it. With no Message
 * set, the value is only stored. TagIndex holds the position where parsing found the tag and is
 * used to sort ValuedTags.
 */
using System;
using System.Collections.Generic;

namespace Brimera.Peripherics.Tpe
{
    public class ConvertV3Tag
    {
        public ConcertV3Message Message { get; set; }

        public string TagName { get; set; } = string.Empty;

        public int? TagIndex { get; set; }

        private string _Value = string.Empty;
        public string Value
        {
            get => _Value;
            set
            {
                _Value = value;

                //Signal it is sendable
                if (this.Message != null)
                {
                    if (string.IsNullOrEmpty(_Value))
                    {
                        if (this.Message.ValuedTags.Contains(this))
                        {
                            this.Message.ValuedTags.Remove(this);
                        }
                    }
                    else
                    {
                        if (this.Message.ValuedTags.Contains(this) == false)
                        {
                            this.Message.ValuedTags.Add(this);
                        }
                    }
                }
            }
        }
    }
}
