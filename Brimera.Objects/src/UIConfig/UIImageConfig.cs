/*
 * Holds the display settings for one image: its size, stretch mode, background colour, source and
 * fallback source, and raises property-change notifications through ConfigBase when a value
 * changes. OverrideWith merges another config's non-empty values in. Scale and ApplyTheme resize
 * Height and Width. The Height and Width setters remember the first value they receive as a
 * default, so ResetHeight and ResetWidth can restore it later. ActualSource picks the source to
 * show, and IsVideo reads that choice to decide whether the media is a video. UIImageKey builds a
 * category/key pair for stored images.
 */
using Brimera.Objects.Config;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;

namespace Brimera.Objects.UIConfig
{
    public class UIImageConfig : ConfigBase
    {
        /// <summary>
        /// Extensions that mark a source as video, matched without regard to case, so ".MP4" counts
        /// the same as ".mp4".
        /// </summary>
        private static readonly HashSet<string> _VideoExtensions = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            ".mp4", ".webm", ".mov", ".avi"
        };

        /// <summary>
        /// The paired flags let a default of null be told apart from "no default recorded yet".
        /// </summary>
        private int? _Height;
        private int? _defaultHeight;
        private bool _defaultHeightSet;
        private int? _Width;
        private int? _defaultWidth;
        private bool _defaultWidthSet;
        private EStretchMode? _StretchMode;
        private string _BackColor;
        private string _Source;
        private string _FallbackSource;
        private UIImageCapacity _Capacity = UIImageCapacity.Default_Normal;

        public UIImageConfig()
        {
        }

        #region public proprties
        public UIImageCapacity Capacity
        {
            get => _Capacity;
            set
            {
                if (_Capacity != value)
                {
                    _Capacity = value;
                    NotifyPropertyChanged(nameof(Capacity));
                }
            }
        }

        /// <summary>
        /// Copies each value the other config has set. A string counts as set when it is non-empty
        /// and a nullable when it has a value. The method returns true if any value was copied,
        /// even when the copied value equals the current one. Values go through the public setters,
        /// so they raise notifications and can record the first-seen default sizes. A null argument
        /// changes nothing and returns false.
        /// </summary>
        public bool OverrideWith(UIImageConfig uiImageConfig)
        {
            if (uiImageConfig == null)
                return false;

            bool isChanged = false;

            if (string.IsNullOrEmpty(uiImageConfig.BackColor) == false)
            {
                BackColor = uiImageConfig.BackColor;
                isChanged = true;
            }

            if (string.IsNullOrEmpty(uiImageConfig.Source) == false)
            {
                Source = uiImageConfig.Source;
                isChanged = true;
            }

            if (uiImageConfig.Height.HasValue)
            {
                Height = uiImageConfig.Height;
                isChanged = true;
            }
            if (uiImageConfig.Width.HasValue)
            {
                Width = uiImageConfig.Width;
                isChanged = true;
            }
            if (uiImageConfig.StretchMode.HasValue)
            {
                StretchMode = uiImageConfig.StretchMode;
                isChanged = true;
            }
            return isChanged;
        }

        internal void ApplyPalette(ColorPalette palette)
        {
        }

        /// <summary>
        /// Resizes through the setters and has no lower bound. Math.Round uses banker's rounding,
        /// so Height 5 with factor 0.5 gives 2.5 and becomes 2, while Height 50 with factor 1.5
        /// gives 75.
        /// </summary>
        public void Scale(double factor)
        {
            if (Height.HasValue)
                Height = (int)System.Math.Round(Height.Value * factor);
            if (Width.HasValue)
                Width = (int)System.Math.Round(Width.Value * factor);
        }

        /// <summary>
        /// Writes the backing fields directly, so the first-seen default used by ResetHeight and
        /// ResetWidth is neither recorded nor changed here. A later reset therefore drops the theme
        /// scaling. Results are clamped to at least 4: Height 6 with sizeFactor 0.5 rounds to 3 and
        /// is raised to 4.
        /// </summary>
        internal void ApplyTheme(double sizeFactor)
        {
            if (_Height.HasValue)
            {
                _Height = (int)Math.Max(4, Math.Round(_Height.Value * sizeFactor));
                NotifyPropertyChanged(nameof(Height));
                NotifyPropertyChanged(nameof(HeightOrDefault));
            }
            if (_Width.HasValue)
            {
                _Width = (int)Math.Max(4, Math.Round(_Width.Value * sizeFactor));
                NotifyPropertyChanged(nameof(Width));
                NotifyPropertyChanged(nameof(WidthOrDefault));
            }
        }

        [DataMember]
        public int? Height
        {
            get => _Height;
            set
            {
                // The first assignment ever made, even a null, becomes the value that ResetHeight
                // restores. Later assignments never change it.
                if (_defaultHeightSet == false)
                {
                    _defaultHeight = value;
                    _defaultHeightSet = true;
                }

                if (_Height != value)
                {
                    _Height = value;
                    NotifyPropertyChanged(nameof(Height));
                    NotifyPropertyChanged(nameof(HeightOrDefault));
                }
            }
        }

        /// <summary>
        /// If Height has never been assigned, _defaultHeight is still null, and this first call
        /// records null as the default.
        /// </summary>
        public void ResetHeight()
        {
            Height = _defaultHeight;
        }

        /// <summary>
        /// Gives -1 in place of a null Height, so binders get a plain double.
        /// </summary>
        public double HeightOrDefault => Height ?? -1;

        [DataMember]
        public int? Width
        {
            get => _Width;
            set
            {
                if (_defaultWidthSet == false)
                {
                    _defaultWidth = value;
                    _defaultWidthSet = true;
                }
                if (_Width != value)
                {
                    _Width = value;
                    NotifyPropertyChanged(nameof(Width));
                    NotifyPropertyChanged(nameof(WidthOrDefault));
                }
            }
        }

        public void ResetWidth()
        {
            Width = _defaultWidth;
        }

        public double WidthOrDefault => Width ?? -1;

        [DataMember]
        public EStretchMode? StretchMode
        {
            get => _StretchMode;
            set
            {
                if (_StretchMode != value)
                {
                    _StretchMode = value;
                    NotifyPropertyChanged(nameof(StretchMode));
                }
            }
        }

        [DataMember]
        public string BackColor
        {
            get => _BackColor;
            set
            {
                if (_BackColor != value)
                {
                    _BackColor = value;
                    NotifyPropertyChanged(nameof(BackColor));
                }
            }
        }

        [DataMember]
        public string Source
        {
            get => _Source;
            set
            {
                if (_Source != value)
                {
                    _Source = value;
                }

                // Both notifications fire on every assignment, even when the value is unchanged,
                // so listeners re-read ActualSource each time.
                NotifyPropertyChanged(nameof(Source));
                NotifyPropertyChanged(nameof(ActualSource));
            }
        }

        public string FallbackSource
        {
            get => _FallbackSource;
            set
            {
                // ActualSource depends on this value, so a change notifies it as well.
                if (_FallbackSource != value)
                {
                    _FallbackSource = value;
                    NotifyPropertyChanged(nameof(FallbackSource));
                    NotifyPropertyChanged(nameof(ActualSource));
                }
            }
        }
        public bool IsSourceFixed { get; set; }

        /// <summary>
        /// FallbackSource is used only when Source is null, empty or whitespace and the fallback is
        /// not. For example, Source "  " with FallbackSource "a.png" gives "a.png". If both are
        /// blank, Source is returned as it is.
        /// </summary>
        public string ActualSource
        {
            get
            {
                if (string.IsNullOrWhiteSpace(Source) && !string.IsNullOrWhiteSpace(FallbackSource))
                {
                    return FallbackSource;
                }
                return Source;
            }
        }

        public UIImageKey ImageKey { get; set; }

        /// <summary>
        /// Checks run in order. A "data:video/" prefix wins first. If the path has any extension,
        /// only the video-extension set decides, so "video:x.png" is false. Only a source with no
        /// extension falls through to the "video:" prefix test.
        /// </summary>
        public bool IsVideo
        {
            get
            {
                string actualSource = ActualSource;
                if (string.IsNullOrWhiteSpace(actualSource))
                    return false;

                if (actualSource.StartsWith("data:video/", StringComparison.OrdinalIgnoreCase))
                    return true;

                string extension = Path.GetExtension(actualSource);
                if (!string.IsNullOrEmpty(extension))
                    return _VideoExtensions.Contains(extension);

                return actualSource.StartsWith("video:", StringComparison.OrdinalIgnoreCase);
            }
        }
        #endregion
    }

    /// <summary>
    /// Names an image by category and key. The constructor sets the category from its argument,
    /// which replaces the property's initial value.
    /// </summary>
    public class UIImageKey
    {
        public UIImageKey(string blobCategory, string key)
        {
            BlobCategory = blobCategory;
            Key = key;
        }

        public string BlobCategory { get; private set; } = "Images";
        public string Key { get; private set; }
        /// <summary>
        /// Joins the two parts with a slash, for example ("Images", "logo") gives "Images/logo".
        /// </summary>
        public string BlobKey => $"{BlobCategory}/{Key}";
    }
}
