/*
 * Holds a fixed set of six PostAction slots, Post1 to Post6, each stored as a data member and
 * raising a change notice when replaced by a different instance. The constructor fills every slot
 * with a PostAction whose Id runs from "1" to "6", and Deserialize falls back to that default
 * object when the JSON string is null or empty. HasActiveAction reports whether any slot is
 * active, and Items exposes the slots as a list built on its first read. ToString returns the JSON
 * text from Serialize.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Brimera.Objects
{
    /// <summary>
    /// 6 post actions
    /// </summary>
    [DataContract]
    public class PostActions : BaseObject
    {
        /// <summary>
        /// Cache behind Items; it stays null until Items is first read, and unlike the six slots it
        /// carries no DataMember attribute.
        /// </summary>
        private List<PostAction> _Items;
        #region Deserialization / Deserialization
        /// <summary>
        /// Json From -> Object
        /// </summary>
        /// <param name="dataInJson"></param>
        /// <returns></returns>
        public static PostActions Deserialize(string dataInJson)
        {
            if (string.IsNullOrEmpty(dataInJson))
            {
                return new PostActions();
            }
            else
            {
                // Calls the one-argument overload, while PlanificationConfig.Deserialize passes
                // true as a second argument.
                return ObjectHelper.DeserializeObject<PostActions>(dataInJson);
            }
        }
        /// <summary>
        /// Object -> Json string
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        public static string Serialize(PostActions data)
        {
            return ObjectHelper.SerializeObject(data);
        }
        #endregion
        public override string ToString()
        {
            return Serialize(this);
        }
        /// <summary>
        /// The check stops at the first active slot, so later slots are not read once one is
        /// active; the result is false only when all six are inactive.
        /// </summary>
        public bool HasActiveAction
        {
            // Throws NullReferenceException if deserialized JSON set one of the Post slots to
            // null.
            get { return Post1.IsActive || Post2.IsActive || Post3.IsActive || Post4.IsActive || Post5.IsActive || Post6.IsActive; }
        }
        /// <summary>
        /// The list order is Post1 through Post6. Callers can add or remove entries, but that
        /// changes only the cached list, never the six slots.
        /// </summary>
        public List<PostAction> Items
        {
            get
            {
                // The list is built once from the slots as they are then. Setting Post1 to Post6
                // to new objects later leaves it holding the old ones.
                if (_Items == null)
                {
                    // The list holds the same instances as the slots, so changes made to an item's
                    // own properties show up through both Items and the matching PostN property.
                    _Items = new List<PostAction>(new PostAction[] { Post1, Post2, Post3, Post4, Post5, Post6 });
                }
                return _Items;
            }
        }
        #region Post1
        private PostAction _Post1;
        [DataMember]
        public PostAction Post1
        {
            get
            {
                return _Post1;
            }
            set
            {
                // Compares references, so assigning the same instance raises no change notice.
                if (_Post1 != value)
                {
                    _Post1 = value;
                    NotifyPropertyChanged(nameof(Post1));
                }
            }
        }
        #endregion
        #region Post2
        private PostAction _Post2;
        [DataMember]
        public PostAction Post2
        {
            get
            {
                return _Post2;
            }
            set
            {
                if (_Post2 != value)
                {
                    _Post2 = value;
                    NotifyPropertyChanged(nameof(Post2));
                }
            }
        }
        #endregion
        #region Post3
        private PostAction _Post3;
        [DataMember]
       public PostAction Post3
        {
            get
            {
                return _Post3;
            }
            set
            {
                if (_Post3 != value)
                {
                    _Post3 = value;
                    NotifyPropertyChanged(nameof(Post3));
                }
            }
        }
        #endregion
        #region Post4
        private PostAction _Post4;
        [DataMember]
        public PostAction Post4
        {
            get
            {
                return _Post4;
            }
            set
            {
                if (_Post4 != value)
                {
                    _Post4 = value;
                    NotifyPropertyChanged(nameof(Post4));
                }
            }
        }
        #endregion
        #region Post5
        private PostAction _Post5;
        [DataMember]
        public PostAction Post5
        {
            get
            {
                return _Post5;
            }
            set
            {
                if (_Post5 != value)
                {
                    _Post5 = value;
                    NotifyPropertyChanged(nameof(Post5));
                }
            }
        }
        #endregion
        #region Post6
        private PostAction _Post6;
        [DataMember]
        public PostAction Post6
        {
            get
            {
                return _Post6;
            }
            set
            {
                if (_Post6 != value)
                {
                    _Post6 = value;
                    NotifyPropertyChanged(nameof(Post6));
                }
            }
        }
        #endregion

        /// <summary>
        /// Each slot starts with its own Id from "1" to "6". Deserialization may replace these
        /// objects.
        /// </summary>
        public PostActions()
        {
            // The slots are set through their fields, not their properties, so building the object
            // raises no change notices.
            _Post1 = new PostAction { Id = "1" };
            _Post2 = new PostAction { Id = "2" };
            _Post3 = new PostAction { Id = "3" };
            _Post4 = new PostAction { Id = "4" };
            _Post5 = new PostAction { Id = "5" };
            _Post6 = new PostAction { Id = "6" };
        }
    }
}
