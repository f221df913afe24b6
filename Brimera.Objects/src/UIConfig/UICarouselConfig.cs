/*
 * Describes a carousel: an enable flag, a cycle interval in seconds and three fixed image slots,
 * each raising a change notification when it is replaced. ActiveImages rebuilds the list of slots
 * on each access and filters them, in slot order, to those whose ActualSource is not empty. The
 * check runs at enumeration time, so the result may be empty.
 */
using Brimera.Objects.Config;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Brimera.Objects.UIConfig
{
    /// <summary>
    /// Configuration for an image carousel composed of 1 to 3 images cycling at a configurable interval.
    /// </summary>
    [DataContract]
    public class UICarouselConfig : ConfigBase
    {
        [DataMember]
        public bool IsEnabled
        {
            get { return _IsEnabled; }
            set
            {
                if( _IsEnabled != value )
                {
                    _IsEnabled = value;
                    NotifyPropertyChanged( $"{nameof(IsEnabled)}" );
                }
            }
        }
        bool _IsEnabled;

        /// <summary>
        /// Defaults to 5 seconds. The setter stores any value it is given.
        /// </summary>
        [DataMember]
        public int TimerSeconds
        {
            get { return _TimerSeconds; }
            set
            {
                if( _TimerSeconds != value )
                {
                    _TimerSeconds = value;
                    NotifyPropertyChanged( $"{nameof(TimerSeconds)}" );
                }
            }
        }
        int _TimerSeconds = 5;

        [DataMember]
        public UIImageConfig Image1
        {
            get { return _Image1; }
            set
            {
                if( _Image1 != value )
                {
                    _Image1 = value;
                    NotifyPropertyChanged( $"{nameof(Image1)}" );
                }
            }
        }
        /// <summary>
        /// Each slot starts as its own separate, new image config.
        /// </summary>
        UIImageConfig _Image1 = new UIImageConfig();

        [DataMember]
        public UIImageConfig Image2
        {
            get { return _Image2; }
            set
            {
                if( _Image2 != value )
                {
                    _Image2 = value;
                    NotifyPropertyChanged( $"{nameof(Image2)}" );
                }
            }
        }
        UIImageConfig _Image2 = new UIImageConfig();

        [DataMember]
        public UIImageConfig Image3
        {
            get { return _Image3; }
            set
            {
                if( _Image3 != value )
                {
                    _Image3 = value;
                    NotifyPropertyChanged( $"{nameof(Image3)}" );
                }
            }
        }
        UIImageConfig _Image3 = new UIImageConfig();

        /// <summary>
        /// Returns only images that have an actual source defined.
        /// </summary>
        public IEnumerable<UIImageConfig> ActiveImages =>
            new[] { Image1, Image2, Image3 }.Where( i => !string.IsNullOrEmpty( i.ActualSource ) );
    }
}
